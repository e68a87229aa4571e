using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Autodesk.AutoCAD.ScaleList.Tests
{
    /// <summary>
    /// Runs a command of the plug-in on the sample drawing and answers its dialogs, as a user
    /// would, with one step for each time a dialog waits on top: a dialog that opens, or one that
    /// is back on top after another closed.
    /// </summary>
    static class Dialogs
    {
        static readonly Queue<Action<Form>> steps = new Queue<Action<Form>>();
        static Exception failure;
        static readonly Dictionary<Form, int> loops = new Dictionary<Form, int>();

        static Dialogs()
        {
            Application.Idle += OnIdle;
        }

        /// <summary>Opens the sample drawing, with each pair of strings replaced in it.</summary>
        public static void Open(params string[] replace)
        {
            string text = File.ReadAllText("sample.txt");
            for (int i = 0; i < replace.Length; i += 2)
                text = text.Replace(replace[i], replace[i + 1]);
            CadHost.Program.Open(new StringReader(text));
        }

        /// <summary>The drawing and the default scale list as the host's list command prints them.</summary>
        public static string List()
        {
            StringWriter w = new StringWriter();
            CadHost.Program.List(w);
            return w.ToString().Replace("\r", "");
        }

        /// <summary>Runs the command with the lines as the user's input and the steps as the answers to its dialogs.</summary>
        public static void Run(Action command, string input, params Action<Form>[] script)
        {
            failure = null;
            steps.Clear();
            loops.Clear();
            foreach (Action<Form> step in script)
                steps.Enqueue(step);
            TextReader stdin = Console.In;
            Console.SetIn(new StringReader(input));
            try
            {
                command();
            }
            finally
            {
                Console.SetIn(stdin);
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            Assert.Empty(steps);
        }

        static void OnIdle(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible)
                    top = f;
            if (top == null)
                return;
            // A dialog's steps run in its own modal loop, the one that first idles with it on top,
            // and not in the loop of a dialog that is closing above it.
            int depth = new StackTrace().FrameCount;
            if (!loops.ContainsKey(top))
                loops[top] = depth;
            if (loops[top] != depth)
                return;
            if (failure != null || steps.Count == 0)
            {
                if (failure == null)
                    failure = new Exception("dialog left open: " + top.Text + " " + Message(top));
                top.DialogResult = DialogResult.Cancel;
                return;
            }
            try
            {
                steps.Dequeue()(top);
            }
            catch (Exception ex)
            {
                failure = ex;
            }
        }

        public static T Find<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Press(this Form form, string button)
        {
            form.Find<Button>(button).PerformClick();
        }

        /// <summary>Selects the items of that text in the list box, and only those.</summary>
        public static void Select(this Form form, string listBox, params string[] items)
        {
            ListBox box = form.Find<ListBox>(listBox);
            box.ClearSelected();
            foreach (string item in items)
                box.SetSelected(box.Items.IndexOf(item), true);
        }

        public static string[] Items(this Form form, string listBox)
        {
            ListBox box = form.Find<ListBox>(listBox);
            string[] items = new string[box.Items.Count];
            box.Items.CopyTo(items, 0);
            return items;
        }

        /// <summary>The text of a message box.</summary>
        public static string Message(Form box)
        {
            string text = "";
            foreach (FieldInfo field in box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (field.FieldType == typeof(string))
                    text += field.GetValue(box) + "\n";
            return text;
        }

        /// <summary>A step that checks a message box's text and answers it.</summary>
        public static Action<Form> Answer(string text, DialogResult answer)
        {
            return box =>
            {
                Assert.Contains(text, Message(box));
                box.DialogResult = answer;
            };
        }
    }
}
