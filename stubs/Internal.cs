// Stand-in for the host CAD program's API: its internal helpers for scales, resources and help.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal
{
    public static class ObjectContexts
    {
        /// <summary>The object's scales; the drawing has one collection, ACDB_ANNOTATIONSCALES.</summary>
        public static List<ObjectContext> GetContexts(DBObject obj, string collectionName)
        {
            return new List<ObjectContext>(obj.contexts);
        }

        public static bool HasContext(DBObject obj, ObjectContext context)
        {
            return obj.contexts.Contains(context);
        }

        public static void AddContext(DBObject obj, ObjectContext context)
        {
            obj.contexts.Add(context);
        }

        public static void RemoveContext(DBObject obj, ObjectContext context)
        {
            obj.contexts.Remove(context);
        }
    }

    public static class ScaleListHelpers
    {
        // The host's default scale lists: [0] imperial, [1] metric (MEASUREMENT), as name, paper
        // units, drawing units.
        static readonly List<AnnotationScale>[] defaults = {
            Scales("1:1", "1", "1", "1/16\" = 1'-0\"", "0.0625", "12", "1/8\" = 1'-0\"", "0.125", "12",
                "1/4\" = 1'-0\"", "0.25", "12", "1/2\" = 1'-0\"", "0.5", "12", "1\" = 1'-0\"", "1", "12"),
            Scales("1:1", "1", "1", "1:2", "1", "2", "1:5", "1", "5", "1:10", "1", "10", "1:20", "1", "20",
                "1:50", "1", "50", "1:100", "1", "100", "2:1", "2", "1") };

        static List<AnnotationScale> Scales(params string[] f)
        {
            List<AnnotationScale> list = new List<AnnotationScale>();
            for (int i = 0; i < f.Length; i += 3)
                list.Add(new AnnotationScale { Name = f[i], PaperUnits = Database.Number(f[i + 1]), DrawingUnits = Database.Number(f[i + 2]) });
            return list;
        }

        static void Fill(List<AnnotationScale> scales, List<string> names, List<double> paperUnits, List<double> drawingUnits, int[] count)
        {
            foreach (AnnotationScale s in scales)
            {
                names.Add(s.Name);
                paperUnits.Add(s.PaperUnits);
                drawingUnits.Add(s.DrawingUnits);
            }
            count[0] = scales.Count;
        }

        /// <summary>The default scale list for the measurement (0 imperial, 1 metric).</summary>
        public static void getDefaultScaleList(bool bDefault, int measurement, List<string> names, List<double> paperUnits,
            List<double> drawingUnits, int[] count)
        {
            Fill(defaults[measurement], names, paperUnits, drawingUnits, count);
        }

        /// <summary>Makes the list the default scale list for the measurement.</summary>
        public static void setDefaultScaleList(int measurement, List<string> names, List<double> paperUnits, List<double> drawingUnits)
        {
            defaults[measurement] = new List<AnnotationScale>();
            for (int i = 0; i < names.Count; i++)
                defaults[measurement].Add(new AnnotationScale { Name = names[i], PaperUnits = paperUnits[i], DrawingUnits = drawingUnits[i] });
        }

        /// <summary>The current drawing's scales, in order, and the index of its current scale.</summary>
        public static void loadScaleList(ObjectIdCollection objIds, int[] numObjectIds, List<string> names, List<double> paperUnits,
            List<double> drawingUnits, int[] currentScale)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            List<ObjectContext> scales = db.scales.contexts;
            Fill(scales.ConvertAll(c => (AnnotationScale)c), names, paperUnits, drawingUnits, numObjectIds);
            currentScale[0] = scales.IndexOf(db.currentScale);
        }

        /// <summary>True when the current drawing's scale of that name comes from an external reference.</summary>
        public static bool isXrefScale(string name)
        {
            AnnotationScale scale = Application.DocumentManager.MdiActiveDocument.Database.scales.GetContext(name) as AnnotationScale;
            return scale != null && scale.xref;
        }

        /// <summary>True when the scale of that name is the drawing's current scale or an object carries it.</summary>
        public static bool isScaleReferenced(string name)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            ObjectContext scale = db.scales.GetContext(name);
            return scale != null && (scale == db.currentScale || db.objects.Exists(o => o.contexts.Contains(scale)));
        }
    }

    public static class ResourceUtil
    {
        public static string FormatByLocale(Type resourceType, string name, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, new ResourceManager(resourceType).GetString(name), args);
        }

        public static string FormatInvariant(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}

namespace Autodesk.AutoCAD.Internal.Forms
{
    /// <summary>Shows the host's help for a dialog (Help button) and for its controls (F1).</summary>
    public class HelpProvider
    {
        public string HelpTopic { get; set; }

        public void Add(Control control, string helpId)
        {
            control.HelpRequested += delegate(object sender, HelpEventArgs e)
            {
                Application.InvokeHelp(null, HelpTopic + " " + helpId);
                e.Handled = true;
            };
        }

        public void InvokeHelp()
        {
            Application.InvokeHelp(null, HelpTopic);
        }
    }
}
