// Stand-in for the host CAD program's API: object selection, typed as handles at the prompt.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Error, Cancel }

    public class Editor
    {
        readonly Database db;
        internal SelectionSet pickFirst;

        internal Editor(Database database)
        {
            db = database;
        }

        /// <summary>The stand-in runs every command with its dialogs.</summary>
        public bool UseCommandLineInterface { get { return false; } }

        public PromptSelectionResult SelectImplied()
        {
            return Result(pickFirst);
        }

        /// <summary>
        /// Reads handles from the input ("B1.2" picks the second attribute of B1). An empty line
        /// gives Error, "cancel" or the end of the input Cancel.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options)
        {
            // Only MessageForAdding is used here: objects on locked layers or outside the current
            // space are not rejected, unlike AutoCAD, which applies those options.
            Console.Write(options.MessageForAdding);
            string line = Console.In.ReadLine();
            if (line == null || line.Trim().Equals("cancel", StringComparison.OrdinalIgnoreCase))
                return new PromptSelectionResult(PromptStatus.Cancel, null);
            return Result(Select(line));
        }

        static PromptSelectionResult Result(SelectionSet ss)
        {
            return new PromptSelectionResult(ss != null && ss.Count > 0 ? PromptStatus.OK : PromptStatus.Error, ss);
        }

        internal SelectionSet Select(string handles)
        {
            SelectionSet ss = new SelectionSet();
            foreach (string word in handles.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = word.Split('.');
                ObjectId id;
                if (!db.handles.TryGetValue(parts[0], out id))
                {
                    Console.WriteLine(parts[0] + " not found");
                    continue;
                }
                SelectedSubObject[] subs = null;
                if (parts.Length > 1)
                    subs = new SelectedSubObject[] { new SelectedSubObject(new FullSubentityPath(new ObjectId[] { id }, new SubentityId(int.Parse(parts[1])))) };
                ss.items.Add(new SelectedObject(id, subs));
            }
            return ss;
        }
    }

    public class PromptSelectionOptions
    {
        public bool AllowSubSelections { get; set; }
        public string MessageForAdding { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; private set; }
        public SelectionSet Value { get; private set; }
    }

    public class SelectionSet
    {
        internal readonly List<SelectedObject> items = new List<SelectedObject>();

        public int Count { get { return items.Count; } }
        public SelectedObject this[int index] { get { return items[index]; } }
    }

    public class SelectedObject
    {
        readonly SelectedSubObject[] subentities;

        internal SelectedObject(ObjectId id, SelectedSubObject[] subs)
        {
            ObjectId = id;
            subentities = subs;
        }

        public ObjectId ObjectId { get; private set; }

        /// <summary>Null unless a sub-object was picked.</summary>
        public SelectedSubObject[] GetSubentities()
        {
            return subentities;
        }
    }

    public class SelectedSubObject
    {
        internal SelectedSubObject(FullSubentityPath path)
        {
            FullSubentityPath = path;
        }

        public FullSubentityPath FullSubentityPath { get; private set; }
    }
}
