// Stand-in for the host CAD program's API: an in-memory drawing, its objects and annotation scales.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }
    public enum AnnotativeStates { NotApplicable, True, False }
    public enum DistanceUnitFormat { Scientific = 1, Decimal, Engineering, Architectural, Fractional }

    /// <summary>
    /// A drawing read from a text file, one item a line, fields split by '|' (see the README).
    /// </summary>
    public class Database
    {
        internal readonly List<DBObject> objects = new List<DBObject>();
        internal readonly Dictionary<string, ObjectId> handles = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, BlockTableRecord> blocks = new Dictionary<string, BlockTableRecord>();
        internal readonly ObjectContextCollection scales = new ObjectContextCollection();
        internal AnnotationScale currentScale;

        public ObjectId Clayer { get; private set; }
        public TransactionManager TransactionManager { get { return new TransactionManager(this); } }
        public ObjectContextManager ObjectContextManager { get { return new ObjectContextManager(scales); } }

        internal ObjectId Add(DBObject obj)
        {
            objects.Add(obj);
            obj.Id = new ObjectId(objects.Count);
            if (obj.handle != null)
                handles[obj.handle] = obj.Id;
            return obj.Id;
        }

        internal static Database Read(TextReader reader)
        {
            Database db = new Database();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] f = line.Split('|');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                switch (f[0])
                {
                    case "layer":
                        db.Clayer = db.Add(new LayerTableRecord { IsLocked = f[1] == "1", IsFrozen = f[2] == "1" });
                        break;
                    case "scale":
                        AnnotationScale scale = new AnnotationScale { Name = f[1], PaperUnits = Number(f[2]), DrawingUnits = Number(f[3]) };
                        scale.xref = Array.IndexOf(f, "xref") > 3;
                        if (Array.IndexOf(f, "current") > 3)
                            db.currentScale = scale;
                        db.scales.AddContext(scale);
                        break;
                    case "text":
                    case "attdef":
                    case "attrib":
                    case "insert":
                        db.ReadEntity(f);
                        break;
                    default:
                        db.variables[f[0]] = short.Parse(f[1]);
                        break;
                }
            }
            return db;
        }

        // KIND|HANDLE|OWNER|ANNOTATIVE|TEXT|SCALE…: OWNER is the block of an attdef or insert and
        // the insert of an attrib.
        void ReadEntity(string[] f)
        {
            Entity ent;
            if (f[0] == "insert")
                ent = new BlockReference { BlockTableRecord = Block(f[2]).Id };
            else
                ent = f[0] == "attdef" ? new AttributeDefinition { Constant = true } : new DBText();
            ent.kind = f[0];
            ent.handle = f[1];
            ent.owner = f[2];
            ent.Annotative = f[3] == "1" ? AnnotativeStates.True : AnnotativeStates.False;
            if (ent is DBText)
                ((DBText)ent).TextString = f[4];
            for (int i = 5; i < f.Length; i++)
                ent.contexts.Add(scales.GetContext(f[i]));
            ObjectId id = Add(ent);
            if (f[0] == "attdef")
                Block(f[2]).entities.Add(id);
            else if (f[0] == "attrib")
                ((BlockReference)objects[handles[f[2]].index - 1]).AttributeCollection.ids.Add(id);
        }

        BlockTableRecord Block(string name)
        {
            BlockTableRecord btr;
            if (!blocks.TryGetValue(name, out btr))
            {
                blocks[name] = btr = new BlockTableRecord();
                Add(btr);
            }
            return btr;
        }

        /// <summary>Writes the drawing in the form that Read takes.</summary>
        internal void Write(TextWriter w)
        {
            foreach (KeyValuePair<string, object> v in variables)
                w.WriteLine(v.Key + "|" + v.Value);
            LayerTableRecord layer = (LayerTableRecord)objects[Clayer.index - 1];
            w.WriteLine("layer|" + (layer.IsLocked ? 1 : 0) + "|" + (layer.IsFrozen ? 1 : 0));
            foreach (AnnotationScale s in scales.contexts)
                w.WriteLine("scale|" + s.Name + "|" + Text(s.PaperUnits) + "|" + Text(s.DrawingUnits)
                    + (s == currentScale ? "|current" : "") + (s.xref ? "|xref" : ""));
            foreach (DBObject obj in objects)
            {
                Entity ent = obj as Entity;
                if (ent == null)
                    continue;
                w.Write(ent.kind + "|" + ent.handle + "|" + ent.owner + "|" + (ent.Annotative == AnnotativeStates.True ? 1 : 0)
                    + "|" + (ent is DBText ? ((DBText)ent).TextString : ""));
                foreach (ObjectContext c in ent.contexts)
                    w.Write("|" + c.Name);
                w.WriteLine();
            }
        }

        internal static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public struct ObjectId
    {
        internal readonly int index;

        internal ObjectId(int index)
        {
            this.index = index;
        }

        public static ObjectId Null { get { return new ObjectId(0); } }
        public bool IsNull { get { return index == 0; } }
        public bool IsValid { get { return index != 0; } }
    }

    public class ObjectIdCollection : IEnumerable
    {
        readonly List<ObjectId> ids = new List<ObjectId>();

        public void Add(ObjectId id)
        {
            ids.Add(id);
        }

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class TransactionManager
    {
        readonly Database db;

        internal TransactionManager(Database database)
        {
            db = database;
        }

        public Transaction StartTransaction()
        {
            return new Transaction(this);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            // The mode is ignored, so an object opened ForRead can be changed here; AutoCAD throws
            // eNotOpenForWrite on such a change.
            return db.objects[id.index - 1];
        }
    }

    /// <summary>Opens the drawing's objects; changes are made in place.</summary>
    public class Transaction : IDisposable
    {
        readonly TransactionManager tm;

        internal Transaction(TransactionManager manager)
        {
            tm = manager;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return tm.GetObject(id, mode);
        }

        public void Commit()
        {
        }

        /// <summary>
        /// Ending a transaction without Commit undoes its changes in AutoCAD; here every change
        /// made stays, committed or not.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DBObject
    {
        internal string handle;
        internal readonly List<ObjectContext> contexts = new List<ObjectContext>();

        internal ObjectId Id { get; set; }
        public AnnotativeStates Annotative { get; internal set; }
    }

    public class Entity : DBObject
    {
        internal string kind;
        internal string owner;
    }

    public class DBText : Entity, IDisposable
    {
        public string TextString { get; set; }

        // Not in a drawing, it holds nothing to release here.
        public void Dispose()
        {
        }
    }

    public class AttributeDefinition : DBText
    {
        public bool Constant { get; internal set; }
    }

    public class BlockReference : Entity
    {
        readonly AttributeCollection attributes = new AttributeCollection();

        public AttributeCollection AttributeCollection { get { return attributes; } }
        public ObjectId BlockTableRecord { get; internal set; }
    }

    public class AttributeCollection : IEnumerable
    {
        internal readonly List<ObjectId> ids = new List<ObjectId>();

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class BlockTableRecord : DBObject
    {
        internal readonly List<ObjectId> entities = new List<ObjectId>();

        public BlockTableRecordEnumerator GetEnumerator()
        {
            return new BlockTableRecordEnumerator(entities.GetEnumerator());
        }
    }

    public class BlockTableRecordEnumerator : IDisposable
    {
        List<ObjectId>.Enumerator e;

        internal BlockTableRecordEnumerator(List<ObjectId>.Enumerator enumerator)
        {
            e = enumerator;
        }

        public ObjectId Current { get { return e.Current; } }

        public bool MoveNext()
        {
            return e.MoveNext();
        }

        public void Dispose()
        {
        }
    }

    public class LayerTableRecord : DBObject
    {
        public bool IsLocked { get; internal set; }
        public bool IsFrozen { get; internal set; }
    }

    public class ObjectContext
    {
        public string Name { get; set; }
    }

    public class AnnotationScale : ObjectContext
    {
        internal bool xref;

        public double PaperUnits { get; set; }
        public double DrawingUnits { get; set; }
    }

    public class ObjectContextManager
    {
        readonly ObjectContextCollection annotationScales;

        internal ObjectContextManager(ObjectContextCollection scales)
        {
            annotationScales = scales;
        }

        /// <summary>The drawing keeps one collection, ACDB_ANNOTATIONSCALES.</summary>
        public ObjectContextCollection GetContextCollection(string name)
        {
            return name == "ACDB_ANNOTATIONSCALES" ? annotationScales : null;
        }
    }

    public class ObjectContextCollection
    {
        internal readonly List<ObjectContext> contexts = new List<ObjectContext>();

        /// <summary>The context of that name, case ignored, or null.</summary>
        public ObjectContext GetContext(string name)
        {
            return contexts.Find(c => string.Compare(c.Name, name, true) == 0);
        }

        public void AddContext(ObjectContext context)
        {
            contexts.Add(context);
        }

        public void RemoveContext(string name)
        {
            contexts.Remove(GetContext(name));
        }
    }

    public struct SubentityId
    {
        internal SubentityId(int index)
        {
            IndexPtr = new IntPtr(index);
        }

        public IntPtr IndexPtr { get; private set; }
    }

    public class FullSubentityPath
    {
        readonly ObjectId[] ids;

        internal FullSubentityPath(ObjectId[] objectIds, SubentityId subentId)
        {
            ids = objectIds;
            SubentId = subentId;
        }

        public SubentityId SubentId { get; private set; }

        public ObjectId[] GetObjectIds()
        {
            return ids;
        }
    }

    public class HostApplicationServices
    {
        static readonly HostApplicationServices current = new HostApplicationServices();

        public static HostApplicationServices Current { get { return current; } }
        /// <summary>
        /// A fixed name here; AutoCAD gives the name of the running product.
        /// </summary>
        public string Product { get { return "CadHost"; } }
    }
}
