// Stand-in for the host CAD program's API: the application, its system variables, dialogs and help.
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        static readonly DocumentCollection documents = new DocumentCollection();

        public static DocumentCollection DocumentManager { get { return documents; } }

        public static object GetSystemVariable(string name)
        {
            return documents.MdiActiveDocument.Database.variables[name];
        }

        /// <summary>
        /// Any name or value is stored here; AutoCAD throws for an unknown variable or a rejected
        /// value.
        /// </summary>
        public static void SetSystemVariable(string name, object value)
        {
            documents.MdiActiveDocument.Database.variables[name] = value;
        }

        public static DialogResult ShowModalDialog(Form formToShow)
        {
            // No owner here, unlike AutoCAD, which uses its main window.
            return formToShow.ShowDialog();
        }

        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow)
        {
            return formToShow.ShowDialog(owner);
        }

        /// <summary>The host shows its help; the stand-in prints the topic.</summary>
        public static void InvokeHelp(string helpFile, string topic)
        {
            Console.WriteLine("Help: " + topic);
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }

    public class Document
    {
        internal Document(Database database)
        {
            Database = database;
            Editor = new Editor(database);
        }

        public Database Database { get; private set; }
        public Editor Editor { get; private set; }
    }
}
