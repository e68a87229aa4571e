// Stand-in for the host CAD program: opens a drawing, loads the plug-in and runs its commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CadHost
{
    /// <summary>
    /// Loads a text drawing as the active document and runs the plug-in's commands typed at a
    /// console prompt. Unlike AutoCAD, which also runs instance command methods and accepts a
    /// command's local name, this stub matches only the global name of static methods.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: CadHost.exe PLUGIN.dll DRAWING.txt");
                return 2;
            }
            using (TextReader reader = File.OpenText(args[1]))
                Open(reader);
            Run(Assembly.LoadFrom(args[0]));
            return 0;
        }

        /// <summary>Opens the drawing as the active document.</summary>
        public static void Open(TextReader drawing)
        {
            Application.DocumentManager.MdiActiveDocument = new Document(Database.Read(drawing));
        }

        /// <summary>Prints the drawing in its file format, then the default scale list for its MEASUREMENT.</summary>
        public static void List(TextWriter w)
        {
            Application.DocumentManager.MdiActiveDocument.Database.Write(w);
            List<string> names = new List<string>();
            List<double> paperUnits = new List<double>(), drawingUnits = new List<double>();
            ScaleListHelpers.getDefaultScaleList(true, (short)Application.GetSystemVariable("MEASUREMENT"), names, paperUnits, drawingUnits, new int[1]);
            for (int i = 0; i < names.Count; i++)
                w.WriteLine("default|" + names[i] + "|" + Database.Text(paperUnits[i]) + "|" + Database.Text(drawingUnits[i]));
        }

        /// <summary>The Command: prompt, reading from the console until quit or the end of input.</summary>
        static void Run(Assembly plugin)
        {
            Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            MethodInfo options = null;
            foreach (Type type in plugin.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                {
                    CommandMethodAttribute attr = (CommandMethodAttribute)Attribute.GetCustomAttribute(method, typeof(CommandMethodAttribute));
                    if (attr != null)
                        commands[attr.GlobalName] = method;
                    else if (type.Name == "Commands" && method.Name == "DefaultScaleListEditCmd")
                        options = method;
                }
            while (true)
            {
                Console.Write("Command: ");
                string line = Console.ReadLine();
                if (line == null)
                    break;
                Document doc = Application.DocumentManager.MdiActiveDocument;
                string[] words = line.Trim().Split(new char[] { ' ' }, 2);
                MethodInfo command;
                if (words[0] == "")
                    continue;
                else if (words[0] == "quit")
                    break;
                else if (words[0] == "list")
                    List(Console.Out);
                else if (words[0] == "select")
                    doc.Editor.pickFirst = doc.Editor.Select(words.Length > 1 ? words[1] : "");
                else if (words[0] == "options")
                    Invoke(options, (int)(short)Application.GetSystemVariable("MEASUREMENT"));
                else if (commands.TryGetValue(words[0], out command))
                {
                    Invoke(command);
                    doc.Editor.pickFirst = null;
                }
                else
                    Console.WriteLine("Unknown command \"" + words[0] + "\".");
            }
        }

        static void Invoke(MethodInfo method, params object[] args)
        {
            try
            {
                method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
