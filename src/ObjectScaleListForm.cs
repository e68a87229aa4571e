/*
 * Runs a modal dialog that lists the annotation scales on the annotative objects in a selection
 * set and lets the user add scales to those objects or remove scales from them. Construction scans
 * every selected item and fills two name-to-units tables. The scan turns a picked attribute
 * subentity into its attribute reference and also looks into the attributes of block references.
 * One table holds every scale seen on any object; the other starts from the first annotative
 * object's scales and is narrowed against each later selected item. The radio buttons choose which
 * table the list box shows, and Add and Delete edit the tables and queue names in addScales and
 * deleteScales without touching the drawing. Only the OK handler writes to the database: it adds
 * the queued scales first, then removes the deleted ones, with one transaction per scale name.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using AcDbVp = Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ScaleList

{
	#region Class ObjectScaleListForm
	/// <summary>
	/// Annotation Object Scale dialog
	/// </summary>
	public class ObjectScaleListForm : Form
	{
		private System.ComponentModel.IContainer components;

		// help ids for the dialog
		const string ANNOOBJSCALE_HIDC_DELETE_SCALE_BTN = "ANNOOBJSCALE_HIDC_DELETE_BTN";
        /// <summary>
        /// The constructor pairs each id with one control through helpProvider, so context help on
        /// that control opens its own entry within the dialog's help topic.
        /// </summary>
        const string ANNOOBJSCALE_HIDC_ADD_SCALE_BTN = "ANNOOBJSCALE_HIDC_ADD_BTN";
        const string ANNOOBJSCALE_HIDC_OBJECT_SCALE_LISTBOX = "ANNOOBJSCALE_HIDC_OBJECT_SCALE_LISTBOX";
        const string ANNOOBJSCALE_HIDC_SHOW_COM_RDBTN = "ANNOOBJSCALE_HIDC_SHOW_COM_RDBTN";
        const string ANNOOBJSCALE_HIDC_SHOW_ALL_RDBTN = "ANNOOBJSCALE_HIDC_SHOW_ALL_RDBTN";
        const string ANNOOBJSCALE_HIDC_CANCEL_BTN = "ANNOOBJSCALE_HIDC_CANCEL_BTN";
        const string ANNOOBJSCALE_HIDC_HELP_BTN = "ANNOOBJSCALE_HIDC_HELP_BTN";
        const string ANNOOBJSCALE_HIDC_OK_BTN = "ANNOOBJSCALE_HIDC_OK_BTN"; 

		// Hashtable for strings describing the actual & text values.
		private System.Collections.Hashtable allScales = new Hashtable();
		/// <summary>
		/// Name-to-ScaleData table that is narrowed to the scales the selected objects share;
		/// allScales, declared above, holds the union. Keys are the exact strings shown in the list
		/// box. The Add dialog offers only names that are missing from this table.
		/// </summary>
		private System.Collections.Hashtable commonScales = new Hashtable();
		/// <summary>
		/// Names picked in the Add dialog that OK will attach to the selected objects. A name is
		/// queued once; nothing reads this list before OkButton_Click runs.
		/// </summary>
		private List<string> addScales = new List<string>();
		/// <summary>
		/// Names removed with Delete that OK will strip from the selected objects.
		/// AddScaleButton_Click takes a re-added name out of this list, but Delete does not take a
		/// name out of addScales, so a name can sit in both lists; OK then adds before it removes.
		/// </summary>
		private List<string> deleteScales = new List<string>();
		/// <summary>
		/// Paper-to-drawing ratio of one annotation scale, copied from the scale when the tables
		/// are filled. The list box handler reads it to build the description line.
		/// </summary>
		public class ScaleData
		{
			public double paperUnits;
			public double drawingUnits;
			public ScaleData(double pUnits, double dUnits)
			{
				paperUnits = pUnits;
				drawingUnits = dUnits;
			}
		}
		// array of strings for status
        static private string[] statusLabels = new string[6];
		// status "varies"
		String varies;
        
        GroupBox ObjectScaleListGroupBox;
        Button DeleteScaleButton;
        Button AddScaleButton;
        ListBox ObjectScalesListBox;
        RadioButton ShowCommonScalesRadioButton;
        RadioButton ShowAllScalesRadioButton;
        TextBox ObjectScaleDescTextBox;
        /// <summary>
        /// Built in the constructor after InitializeComponent and used again by the Help button.
        /// </summary>
        private Autodesk.AutoCAD.Internal.Forms.HelpProvider helpProvider;
        private Button OK;
        private Button Cancel;
		private Button Help;
		/// <summary>
		/// Result of the scan in CreateScaleListArrays, which the caller can test before showing
		/// the form. It is false when the current layer is locked or frozen or when no annotative
		/// object was found. It starts true, and the constructor does not touch it for an empty
		/// selection.
		/// </summary>
		public bool bInvokeDialog = true;
        /// <summary>
        /// Selection passed in by the caller. It is read once to collect scales, then walked again
        /// for each queued name when OK is pressed.
        /// </summary>
        SelectionSet ss;
        /// <summary>
        /// Tooltip helper attached to the list box at the end of the constructor.
        /// </summary>
        ScaleListForm.ListBoxToolTip toolTip;

		public ObjectScaleListForm(SelectionSet selectionSet)
		{
            ss = selectionSet;

            // An empty selection returns before the scan, the controls and the help ids are set
            // up.
            if (ss.Count == 0)
                return;

			// The scan runs before InitializeComponent so the scale tables are already filled when
			// the radio-button handler first reads them. The form is built whatever the scan
			// returns.
			bInvokeDialog = CreateScaleListArrays();

			InitializeComponent();

			helpProvider = new Autodesk.AutoCAD.Internal.Forms.HelpProvider();
			helpProvider.HelpTopic = "AnnotativeObjectScaleDialog";
			helpProvider.Add(DeleteScaleButton, ANNOOBJSCALE_HIDC_DELETE_SCALE_BTN);
			helpProvider.Add(AddScaleButton, ANNOOBJSCALE_HIDC_ADD_SCALE_BTN);
			helpProvider.Add(ObjectScalesListBox, ANNOOBJSCALE_HIDC_OBJECT_SCALE_LISTBOX);
			helpProvider.Add(ShowCommonScalesRadioButton, ANNOOBJSCALE_HIDC_SHOW_COM_RDBTN);
			helpProvider.Add(ShowAllScalesRadioButton, ANNOOBJSCALE_HIDC_SHOW_ALL_RDBTN);
			helpProvider.Add(OK, ANNOOBJSCALE_HIDC_OK_BTN);
			helpProvider.Add(Cancel, ANNOOBJSCALE_HIDC_CANCEL_BTN);
			helpProvider.Add(Help, ANNOOBJSCALE_HIDC_HELP_BTN);

			// initialize the status strings
            statusLabels[0] = ScaleListStrings.GetString("$this.statusPaperSingle");
            statusLabels[1] = ScaleListStrings.GetString("$this.statusPaperPlural");
            statusLabels[2] = ScaleListStrings.GetString("$this.statusDrawingSingle");
            statusLabels[3] = ScaleListStrings.GetString("$this.statusDrawingPlural");
            varies = ScaleListStrings.GetString("$this.statusVaries");

            // default is Show All Scales
			ShowAllScalesRadioButton.Checked = true;
            // Checking the button above ran its handler, which filled the list from allScales and
            // selected item 0; this removes that selection.
            ObjectScalesListBox.ClearSelected();

            // The radio handler enabled Delete whenever allScales had entries, so it is switched
            // off here to match the empty selection.
            DeleteScaleButton.Enabled = false;

            toolTip = new ScaleListForm.ListBoxToolTip();
            toolTip.Initialize(ObjectScalesListBox);
		}

		/// <summary>
		/// Scans the selection and fills allScales and commonScales. It returns false when the set
		/// is empty or the current layer is locked or frozen, and also when no annotative object or
		/// attribute is found; only that last case shows a message. The first annotative object or
		/// attribute seeds both tables. Each later selected item collects its names in
		/// tempScaleNames, and commonScales keeps only keys found there. Example: two objects with
		/// {1:1, 1:2} and {1:2, 1:4} give allScales {1:1, 1:2, 1:4} and commonScales {1:2}.
		/// </summary>
		private bool CreateScaleListArrays()
		{
			long numSSItems = ss.Count;
            if (numSSItems == 0)
                return false;

            bool bFoundAnnotative = false;

            // Names seen on the current selected item after the seeding object. The list is
            // cleared once that item has been folded into commonScales.
            List<string> tempScaleNames = new List<string>();
            
			AcDbVp.Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            AcDbVp.TransactionManager tm = db.TransactionManager;
            // Current layer of the drawing; a locked or frozen current layer stops the scan.
            AcDbVp.ObjectId layerId = db.Clayer;

            using (AcDbVp.Transaction tr = tm.StartTransaction())
            {
                AcDbVp.LayerTableRecord layer = tr.GetObject(layerId, AcDbVp.OpenMode.ForRead) as AcDbVp.LayerTableRecord;

                // Returns without a message, so the caller sees false just as it would for an
                // empty set.
                if (layer.IsLocked || layer.IsFrozen)
                    return false;

                // True until the first annotative object or attribute has been read. Its scales go
                // into both tables with Hashtable.Add; later scales pass a Contains check and are
                // recorded in tempScaleNames.
                bool bInitialLoad = true;

                // loop thru selection set
                for (int i = 0; i < numSSItems; i++)
                {
                    SelectedObject selObj = ss[i];
                    // Ids to inspect for this selected item: either the attribute references
                    // picked as subentities, or the item itself.
                    ObjectIdCollection objIdCollection = new ObjectIdCollection();
                    // Non-null when the user picked subentities, such as attributes inside a block
                    // reference.
                    SelectedSubObject[] subent = selObj.GetSubentities();

                    if (subent != null)
                    {
                        long numSubents = subent.Length;
                        for (int index = 0; index < numSubents; index++)
                        {
                            FullSubentityPath path = subent[index].FullSubentityPath;
                            SubentityId subentity = path.SubentId;
                            // The first id in the path is taken as the owning entity, and a path
                            // whose owner is not a block reference is ignored.
                            AcDbVp.BlockReference blockReference = tm.GetObject(path.GetObjectIds()[0], AcDbVp.OpenMode.ForRead) as AcDbVp.BlockReference;

                            if (blockReference != null)
                            {
                                ObjectId subObjId = ObjectId.Null;
                                AttributeCollection attCollection = blockReference.AttributeCollection;
                                // The subentity index is matched as a 1-based count of non-null
                                // attribute ids: IndexPtr 2 picks the second non-null id in the
                                // collection.
                                long index1 = 0;

                                foreach (ObjectId subId in attCollection)
                                {
                                    if (!subId.IsNull)
                                    {
                                        index1++;
                                        if (index1 == subentity.IndexPtr.ToInt64())
                                        {
                                            subObjId = subId;
                                            break;
                                        }
                                    }
                                }

                                // Stays Null when no attribute matched the index, so nothing is
                                // added for that path.
                                if (subObjId.IsValid == true)
                                    objIdCollection.Add(subObjId);
                            }
                        }
                    }
                    else
                        objIdCollection.Add(selObj.ObjectId);

                    foreach (ObjectId objId in objIdCollection)
                    {
                        // Opened read-only through the transaction started above; the scan only
                        // reads scale names and units.
                        AcDbVp.DBObject obj = tm.GetObject(objId, OpenMode.ForRead);
                        AcDbVp.AnnotativeStates annot = obj.Annotative;

                        if (annot == AcDbVp.AnnotativeStates.True)
                        {
                            // Each context in this collection is cast to AnnotationScale to read
                            // its name and its paper and drawing units.
                            List<ObjectContext> contexts = ObjectContexts.GetContexts(obj, "ACDB_ANNOTATIONSCALES");

                            int sizeInUse = contexts.Count;
                            for (int j = 0; j < sizeInUse; j++)
                            {
                                AcDbVp.AnnotationScale scale = contexts[j] as AcDbVp.AnnotationScale;
                                ScaleData scaleData = new ScaleData(scale.PaperUnits, scale.DrawingUnits);
                                if (bInitialLoad)
                                {
                                    // Both tables start from the seeding object's scales; after
                                    // that, commonScales can only shrink.
                                    allScales.Add(scale.Name, scaleData);
                                    commonScales.Add(scale.Name, scaleData);
                                }
                                else
                                {
                                    if (!allScales.Contains(scale.Name))
                                        allScales.Add(scale.Name, scaleData);

                                    // The name is recorded even when allScales already has it,
                                    // because commonScales is narrowed against this list.
                                    tempScaleNames.Add(scale.Name);
                                }
                            }
                            // The flag is cleared only after the whole context list, so every
                            // scale of the seeding object goes into both tables.
                            bInitialLoad = false; 
                            bFoundAnnotative = true;
                        }

                        // Check whether the object is a BlockReference
                        if (obj.GetType() == typeof(BlockReference))
                        {
                            // GetType equality matches BlockReference exactly, so subclasses are
                            // not searched. Attributes are read whether or not the block itself is
                            // annotative; a seeding annotative block's attributes therefore
                            // already count toward narrowing.
                            AcDbVp.BlockReference br = (AcDbVp.BlockReference)obj;
                            AcDbVp.AttributeCollection attCol = br.AttributeCollection;

                            // Iterate the attribute references
                            foreach (ObjectId attId in attCol)
                            {
                                if (!attId.IsNull)
                                {
                                    AcDbVp.Entity ent = (AcDbVp.Entity)tm.GetObject(attId, AcDbVp.OpenMode.ForRead);
                                    if (ent != null && ent.Annotative == AcDbVp.AnnotativeStates.True)
                                    {
                                        List<ObjectContext> contexts = ObjectContexts.GetContexts(ent, "ACDB_ANNOTATIONSCALES");

                                        int sizeInUse = contexts.Count;
                                        for (int j = 0; j < sizeInUse; j++)
                                        {
                                            AcDbVp.AnnotationScale scale = contexts[j] as AcDbVp.AnnotationScale;
                                            ScaleData scaleData = new ScaleData(scale.PaperUnits, scale.DrawingUnits);
                                            if (bInitialLoad)
                                            {
                                                allScales.Add(scale.Name, scaleData);
                                                commonScales.Add(scale.Name, scaleData);
                                            }
                                            else
                                            {
                                                if (!allScales.Contains(scale.Name))
                                                    allScales.Add(scale.Name, scaleData);

                                                tempScaleNames.Add(scale.Name);
                                            }
                                        }
                                        // An annotative attribute becomes the seeding object when
                                        // its block reference is not annotative.
                                        bInitialLoad = false;
                                        bFoundAnnotative = true;
                                    }
                                }
                            }
                        }
                    }

                    // Runs once per selected item. When the item added no names here, commonScales
                    // is left as it is. That happens when the item is not annotative, carries no
                    // contexts, or gave all its scales as the seed.
                    if (tempScaleNames.Count > 0)
                    {
                        // Keys are copied first because removing from a Hashtable while
                        // enumerating its Keys throws.
                        String[] temp = new String[commonScales.Keys.Count];
                        commonScales.Keys.CopyTo(temp, 0);

                        foreach (String key in temp)
                        {
                            if (!tempScaleNames.Contains(key))
                                commonScales.Remove(key);
                        }
                        tempScaleNames.Clear();
                    }
                }
                // Commits the read-only transaction; nothing in the drawing was changed.
                tr.Commit();
            }
            // No annotative object or attribute was found: the message, captioned with the host
            // product name, tells the user, and false stops the dialog.
            if (!bFoundAnnotative)
            {
                System.Windows.Forms.MessageBox.Show(ScaleListStrings.GetString("IDS_NO_ANNOTATIVE_OBJECTS"),
                    HostApplicationServices.Current.Product);
                return false;
            }

            return true;  //bInvokeDialog
        }   //CreateScaleListArrays

        /// <summary>
        /// Looks up each queued name in the drawing's annotation scale collection. In a transaction
        /// of its own, it attaches that scale to each annotative object resolved from the
        /// selection. A non-annotative block reference instead passes the scale to its annotative
        /// attribute references and to the annotative constant attribute definitions in its block
        /// definition. A context is added only when missing, so a second run changes nothing, and
        /// names not in the collection are skipped.
        /// </summary>
        private void AddScalesToObjectsInSelectionSet()
        {
            // set up the Drawing API
            AcDbVp.Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            // get the ObjectContextManager and ObjectContextCollection
            AcDbVp.ObjectContextManager ocm = db.ObjectContextManager;
            // Same collection name the scan read from, so the queued names resolve to the same
            // scales that were listed.
            AcDbVp.ObjectContextCollection ocmc = ocm.GetContextCollection("ACDB_ANNOTATIONSCALES");

            // add all the new scales to objects in the selection set
            foreach (string scaleName in addScales)
            {
                // Null when the drawing has no scale with that name; the name is then skipped.
                AcDbVp.ObjectContext objectContext = ocmc.GetContext(scaleName);

                if (objectContext != null)
                {
                    long numSSItems = ss.Count;

                    // within transaction loop thru selection set
                    AcDbVp.TransactionManager tm = db.TransactionManager;

                    using (AcDbVp.Transaction tr = tm.StartTransaction())
                    {
                        for (int i = 0; i < numSSItems; i++)
                        {
                            SelectedObject selObj = ss[i];
                            ObjectIdCollection objIdCollection = new ObjectIdCollection();
                            SelectedSubObject[] subent = selObj.GetSubentities();

                            if (subent != null)
                            {
                                long numSubents = subent.Length;
                                for (int index = 0; index < numSubents; index++)
                                {
                                    FullSubentityPath path = subent[index].FullSubentityPath;
                                    SubentityId subentity = path.SubentId;
                                    // Picked subentities are turned into attribute references
                                    // exactly as in CreateScaleListArrays; owners that are not
                                    // block references are skipped.
                                    AcDbVp.BlockReference blockReference = tm.GetObject(path.GetObjectIds()[0], AcDbVp.OpenMode.ForRead) as AcDbVp.BlockReference;
                                    if (blockReference == null)
                                        continue;

                                    ObjectId subObjId = ObjectId.Null;
                                    AttributeCollection attCollection = blockReference.AttributeCollection;
                                    long index1 = 0;

                                    foreach (ObjectId subId in attCollection)
                                    {
                                        if (!subId.IsNull)
                                        {
                                            index1++;
                                            if (index1 == subentity.IndexPtr.ToInt64())
                                            {
                                                subObjId = subId;
                                                break;
                                            }
                                        }
                                    }

                                    if (subObjId.IsValid == true)
                                        objIdCollection.Add(subObjId);
                                }
                            }
                            else
                                objIdCollection.Add(selObj.ObjectId);

                            foreach (ObjectId objId in objIdCollection)
                            {
                                // Opened for write so AddContext can change it; all changes for
                                // this scale commit together at the end of its transaction.
                                AcDbVp.DBObject obj = tm.GetObject(objId, OpenMode.ForWrite);
                                AcDbVp.AnnotativeStates annot = obj.Annotative;

                                if (annot == AcDbVp.AnnotativeStates.True)
                                {
                                    // if object is annotative, then add the scale to the object
                                    if (!ObjectContexts.HasContext(obj, objectContext))
                                        ObjectContexts.AddContext(obj, objectContext);
                                }
                                // Check whether the object is a BlockReference
                                else if (obj.GetType() == typeof(BlockReference))
                                {
                                    // Because this branch follows an else-if, it runs only for a
                                    // non-annotative block reference; an annotative one gets the
                                    // scale itself and its attributes are not visited.
                                    AcDbVp.BlockReference br = (AcDbVp.BlockReference)obj;
                                    AcDbVp.AttributeCollection attCol = br.AttributeCollection;

                                    // Iterate the attribute references
                                    foreach (ObjectId attId in attCol)
                                    {
                                        if (!attId.IsNull)
                                        {
                                            AcDbVp.Entity ent = (AcDbVp.Entity)tm.GetObject(attId, AcDbVp.OpenMode.ForWrite);
                                            if (ent != null && ent.Annotative == AcDbVp.AnnotativeStates.True)
                                            {
                                                // if object is annotative, then add the scale to the object
                                                if (!ObjectContexts.HasContext(ent, objectContext))
                                                    ObjectContexts.AddContext(ent, objectContext);
                                            }
                                        }
                                    }

                                    //if block definition contains constant attribute definitions that are annotative,
                                    //make sure they have the scale added to them.
                                    AcDbVp.BlockTableRecord btr = tm.GetObject(br.BlockTableRecord, AcDbVp.OpenMode.ForRead) as AcDbVp.BlockTableRecord;
                                    // Constant attributes have no attribute reference on the block
                                    // reference, so they are reached through the definition.
                                    // Changing it affects every reference to that block.
                                    if (btr != null)
                                    {
                                        using (AcDbVp.BlockTableRecordEnumerator iter = btr.GetEnumerator())
                                        {
                                            while (iter.MoveNext())
                                            {
                                                AcDbVp.ObjectId entId = iter.Current;
                                                // Every entity in the definition is opened for write
                                                // before the type test, but only annotative constant
                                                // attribute definitions are changed.
                                                AcDbVp.AttributeDefinition attdef = tm.GetObject(entId, AcDbVp.OpenMode.ForWrite) as AcDbVp.AttributeDefinition;
                                                if (attdef != null && attdef.Constant == true)
                                                {
                                                    if (attdef.Annotative == AcDbVp.AnnotativeStates.True
                                                        && !ObjectContexts.HasContext(attdef, objectContext))
                                                        ObjectContexts.AddContext(attdef, objectContext);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // One commit per scale name, so scales processed earlier stay applied even
                        // if a later name fails.
                        tr.Commit();
                    }
                }
            }
        }   //AddScalesToObjectsInSelectionSet

        /// <summary>
        /// Works like the add pass, for deleteScales. Each name is looked up, then removed from
        /// annotative objects, from the annotative attributes of non-annotative block references,
        /// and from annotative constant attribute definitions. A scale is removed only from an
        /// object that has more than one. Example: an object with 1:1 and 1:2, both queued, loses
        /// 1:1 and keeps 1:2, because the second check sees a count of 1.
        /// </summary>
        private void DeleteScalesFromObjectsInSelectionSet()
        {
            // delete all the scales to objects in the selection set
            foreach (string scaleName in deleteScales)
            {
                // The database and the scale collection are fetched again for each name.
                AcDbVp.Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

                // get the ObjectContextManager and ObjectContextCollection
                AcDbVp.ObjectContextManager ocm = db.ObjectContextManager;
                AcDbVp.ObjectContextCollection ocmc = ocm.GetContextCollection("ACDB_ANNOTATIONSCALES");

                // get the ObjectContext to delete
                AcDbVp.ObjectContext objectContext = ocmc.GetContext(scaleName);

                if (objectContext != null)
                {
                    long numSSItems = ss.Count;

                    // within transaction loop thru selection set
                    AcDbVp.TransactionManager tm = db.TransactionManager;

                    using (AcDbVp.Transaction tr = tm.StartTransaction())
                    {
                        for (int i = 0; i < numSSItems; i++)
                        {
                            SelectedObject selObj = ss[i];
                            ObjectIdCollection objIdCollection = new ObjectIdCollection();
                            SelectedSubObject[] subent = selObj.GetSubentities();

                            if (subent != null)
                            {
                                long numSubents = subent.Length;
                                for (int index = 0; index < numSubents; index++)
                                {
                                    FullSubentityPath path = subent[index].FullSubentityPath;
                                    SubentityId subentity = path.SubentId;
                                    AcDbVp.BlockReference blockReference = tm.GetObject(path.GetObjectIds()[0], AcDbVp.OpenMode.ForRead) as AcDbVp.BlockReference;
                                    if (blockReference == null)
                                        continue;

                                    ObjectId subObjId = ObjectId.Null;
                                    AttributeCollection attCollection = blockReference.AttributeCollection;
                                    long index1 = 0;

                                    foreach (ObjectId subId in attCollection)
                                    {
                                        if (!subId.IsNull)
                                        {
                                            index1++;
                                            if (index1 == subentity.IndexPtr.ToInt64())
                                            {
                                                subObjId = subId;
                                                break;
                                            }
                                        }
                                    }

                                    if (subObjId.IsValid == true)
                                        objIdCollection.Add(subObjId);
                                }
                            }
                            else
                                objIdCollection.Add(selObj.ObjectId);

                            foreach (ObjectId objId in objIdCollection)
                            {
                                AcDbVp.DBObject obj = tm.GetObject(objId, OpenMode.ForWrite);
                                AcDbVp.AnnotativeStates annot = obj.Annotative;

                                // if object is annotative, and this scale is associated with the object, then remove
                                if (annot == AcDbVp.AnnotativeStates.True)
                                {
                                    List<ObjectContext> contexts = ObjectContexts.GetContexts(obj, "ACDB_ANNOTATIONSCALES");
                                    // Removal needs at least two scales on the object, so an
                                    // annotative object is never left with none.
                                    if (contexts.Count > 1)
                                    {
                                        if (ObjectContexts.HasContext(obj, objectContext))
                                            ObjectContexts.RemoveContext(obj, objectContext);
                                    }
                                }
                                // Check whether the object is a BlockReference
                                else if (obj.GetType() == typeof(BlockReference))
                                {
                                    AcDbVp.BlockReference br = (AcDbVp.BlockReference)obj;
                                    AcDbVp.AttributeCollection attCol = br.AttributeCollection;

                                    // Iterate the attribute references
                                    foreach (ObjectId attId in attCol)
                                    {
                                        if (!attId.IsNull)
                                        {
                                            AcDbVp.Entity ent = (AcDbVp.Entity)tm.GetObject(attId, AcDbVp.OpenMode.ForWrite);
                                            if (ent != null && ent.Annotative == AcDbVp.AnnotativeStates.True)
                                            {
                                                List<ObjectContext> contexts = ObjectContexts.GetContexts(ent, "ACDB_ANNOTATIONSCALES");
                                                if (contexts.Count > 1)
                                                {
                                                    if (ObjectContexts.HasContext(ent, objectContext))
                                                        ObjectContexts.RemoveContext(ent, objectContext);
                                                }
                                            }
                                        }
                                    }

                                    AcDbVp.BlockTableRecord btr = tm.GetObject(br.BlockTableRecord, AcDbVp.OpenMode.ForRead) as AcDbVp.BlockTableRecord;
                                    if (btr != null)
                                    {
                                        using (AcDbVp.BlockTableRecordEnumerator iter = btr.GetEnumerator())
                                        {
                                            while (iter.MoveNext())
                                            {
                                                AcDbVp.ObjectId entId = iter.Current;
                                                AcDbVp.AttributeDefinition attdef = tm.GetObject(entId, AcDbVp.OpenMode.ForWrite) as AcDbVp.AttributeDefinition;
                                                if (attdef != null && attdef.Constant == true)
                                                {
                                                    if (attdef.Annotative == AcDbVp.AnnotativeStates.True)
                                                    {
                                                        List<ObjectContext> contexts = ObjectContexts.GetContexts(attdef, "ACDB_ANNOTATIONSCALES");
                                                        // The same at-least-two rule applies to constant
                                                        // attribute definitions in the block definition.
                                                        if (contexts.Count > 1)
                                                        {
                                                            if (ObjectContexts.HasContext(attdef, objectContext))
                                                                ObjectContexts.RemoveContext(attdef, objectContext);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Commits this name's removals before the next name is processed.
                        tr.Commit();
                    }
                }
            }
        }   //DeleteScalesFromObjectsInSelectionSet

        private void ObjectScaleList_Load(object sender, EventArgs e)
        {
        }   //ObjectScaleList_Load

        /// <summary>
        /// Keeps the Delete button and the description line in step with the selection. Delete is
        /// disabled when every item is selected, which includes an empty list (0 of 0), so Delete
        /// can never empty the list. With several items selected the box shows the varies string. A
        /// single item shows its units: paper 1 and drawing 48 give "1 " plus the singular paper
        /// label, then " = 48 " plus the plural drawing label.
        /// </summary>
        private void ObjectScaleListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int numItems = ObjectScalesListBox.Items.Count;
            if (ObjectScalesListBox.SelectedIndices.Count == numItems)
            {
                DeleteScaleButton.Enabled = false;
            }
            else
            {
                DeleteScaleButton.Enabled = true;
            }


            if (ObjectScalesListBox.SelectedIndices.Count > 1)
            {
                ObjectScaleDescTextBox.Text = varies;
                return;
            }

            // Only reached with at most one item selected. An index of -1 means none, and the
            // previous text is left as it is.
            int listIndex = ObjectScalesListBox.SelectedIndex;
            if (listIndex < 0 || listIndex >= numItems)
                return;

            // Text gives the selected item's string, which is matched against the allScales keys.
            // A name that is not found leaves both units at 0, shown with the plural labels.
            String scaleName = ObjectScalesListBox.Text;
            ScaleData scaleData = new ScaleData(0.0, 0.0);
            foreach (DictionaryEntry entry in allScales)
            {
                if (entry.Key.Equals(scaleName))
                {
                    scaleData = (ScaleData)entry.Value;
                    break;
                }
            }

            ObjectScaleDescTextBox.Text = ResourceUtil.FormatInvariant("{0} ",
                scaleData.paperUnits);
            // Only an exact value of 1 picks the singular label; any other value, fractions
            // included, uses the plural.
            if (scaleData.paperUnits == 1)
                ObjectScaleDescTextBox.Text += ResourceUtil.FormatInvariant(statusLabels[0]);
            else
                ObjectScaleDescTextBox.Text += ResourceUtil.FormatInvariant(statusLabels[1]);

            ObjectScaleDescTextBox.Text += ResourceUtil.FormatInvariant(" = {0} ", scaleData.drawingUnits);
            if (scaleData.drawingUnits == 1)
                ObjectScaleDescTextBox.Text += ResourceUtil.FormatInvariant(statusLabels[2]);
            else
                ObjectScaleDescTextBox.Text += ResourceUtil.FormatInvariant(statusLabels[3]);
        }   //ObjectScaleListBox_SelectedIndexChanged

        /// <summary>
        /// Offers the drawing's scales that are not already in commonScales and shows
        /// ObjectScaleListAddForm modally. On OK it records each picked name that exists in the
        /// annotation scale collection. The list box is then rebuilt in sorted order, and its first
        /// item is selected whether or not the user confirmed.
        /// </summary>
        private void AddScaleButton_Click(object sender, EventArgs e)
        {
            // get a list of all the scales
            List<String> newScales = new List<String>();

            // now get a list of the available scales
            AcDbVp.ObjectIdCollection objIDs = new AcDbVp.ObjectIdCollection();
            // Single-element arrays and lists passed to loadScaleList; of what it fills, only
            // availableScaleNames is read below.
            int[] numObjectIds = { 0 };
            List<String> availableScaleNames = new List<String>();
            List<double> availableScalePaperUnits = new List<double>();
            List<double> availableScaleDrawingUnits = new List<double>();
            int[] currentScale = { 0 };
            ScaleListHelpers.loadScaleList(objIDs, numObjectIds, availableScaleNames, 
                availableScalePaperUnits, availableScaleDrawingUnits, currentScale);

            // remove all scales that aren't in the list box
            foreach (String scaleName in availableScaleNames)
            {
                // Filtering against commonScales, not allScales, means a scale carried by only
                // some objects is still offered, so it can be added to the rest.
                if (commonScales.Contains(scaleName) == false)
                    newScales.Add(scaleName);
            }

            // now display the dialog
            ObjectScaleListAddForm osla = new ObjectScaleListAddForm(newScales);

            // Only an OK result changes any table, queue or list entry.
            DialogResult mResult = Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(this, osla);
            if (mResult == DialogResult.OK)
            {
                // Replaces the offered names with the user's picks.
                newScales = osla.selectedScales;

                // now add the new scales to all scales list, the common scales list and the addScales list
                AcDbVp.Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
                AcDbVp.ObjectContextManager ocm = db.ObjectContextManager;
                AcDbVp.ObjectContextCollection ocmc = ocm.GetContextCollection("ACDB_ANNOTATIONSCALES");

                foreach (String scaleName in newScales)
                {
                    AcDbVp.ObjectContext objectContext = ocmc.GetContext(scaleName);

                    // Names found in the drawing go into both tables and addScales, and leave
                    // deleteScales. The list box receives them in either view.
                    if (objectContext != null)
                    {
                        // get scale data
                        AcDbVp.AnnotationScale scale = objectContext as AcDbVp.AnnotationScale;
                        // The context is cast to AnnotationScale so its units can be copied into
                        // the tables.
                        ScaleData scaleData = new ScaleData(scale.PaperUnits, scale.DrawingUnits);
                        if (!allScales.Contains(scaleName))
                            allScales.Add(scaleName, scaleData);
                        if (!commonScales.Contains(scaleName))
                            commonScales.Add(scaleName, scaleData);
                        if (!addScales.Contains(scaleName))
                            addScales.Add(scaleName);
                        deleteScales.Remove(scaleName);
                    }
                }

                // now add them to the list box
                foreach (String scaleName in newScales)
                {
                    // Every picked name is listed, whether or not the collection had it; names
                    // already listed are skipped.
                    if (!ObjectScalesListBox.Items.Contains(scaleName))
                        ObjectScalesListBox.Items.Add(scaleName);
                }

                // Items are copied out, sorted with the default string comparison and re-added, so
                // they are ordered by text: 1:10 comes before 1:2.
                String[] temp = new String[ObjectScalesListBox.Items.Count];
                ObjectScalesListBox.Items.CopyTo(temp, 0);
                Array.Sort(temp);

                ObjectScalesListBox.Items.Clear();
                foreach (String key in temp)
                {
                    ObjectScalesListBox.Items.Add(key);
                }
            }
            // Selecting item 0 raises SelectedIndexChanged, which refreshes the Delete button and
            // the description.
            if (ObjectScalesListBox.Items.Count > 0)
            {
                ObjectScalesListBox.SetSelected(0, true);
            }
        }   //AddScaleButton_Click

        /// <summary>
        /// Removes the selected names from the list and from both tables, so they disappear in
        /// either view, and queues them in deleteScales. The drawing changes only when OK is
        /// pressed.
        /// </summary>
        private void DeleteScaleButton_Click(object sender, EventArgs e)
        {
            // delete all the selected scales from the list box and the list of all and common scales
            if (ObjectScalesListBox.SelectedItems.Count > 0)
            {
                // Copied first because removing from Items also changes SelectedItems, which would
                // break a loop over it.
                Object[] temp = new Object[ObjectScalesListBox.SelectedItems.Count];
                ObjectScalesListBox.SelectedItems.CopyTo(temp, 0);

                foreach (String item in temp)
                {
                    deleteScales.Add(item);
                    ObjectScalesListBox.Items.Remove(item);
                    allScales.Remove(item);
                    commonScales.Remove(item);
                }
            }

            // Reselects the first remaining item so the description and Delete button follow the
            // new list.
            if (ObjectScalesListBox.Items.Count > 0)
            {
                ObjectScalesListBox.SetSelected(0, true);
            }
        }   //DeleteScaleButton_Click

        /// <summary>
        /// Refills the list from allScales in sorted order. The handler does not test Checked, so
        /// it also runs when this button is cleared by checking the other one.
        /// </summary>
        private void ShowAllScalesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // clear items
            ObjectScalesListBox.Items.Clear();
            if (allScales.Count > 0)
            {
                // Enabled here, then checked again by SelectedIndexChanged when item 0 is
                // selected: with a single scale, that selection covers every item and disables
                // Delete.
                DeleteScaleButton.Enabled = true;
                String[] temp = new String[allScales.Keys.Count];
                allScales.Keys.CopyTo(temp, 0);
                Array.Sort(temp);
                foreach (String key in temp)
                {
                    ObjectScalesListBox.Items.Add(key);
                }
                // select first item
                ObjectScalesListBox.SetSelected(0, true);
            }
            else
                DeleteScaleButton.Enabled = false;
        }


        /// <summary>
        /// Does the same as the all-scales handler, but over commonScales, which is empty when the
        /// selected objects share no scale.
        /// </summary>
        private void ShowCommonScalesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // clear items
            ObjectScalesListBox.Items.Clear();
            if (commonScales.Count > 0)
            {
                DeleteScaleButton.Enabled = true;

                // display strings in sorted order
                String[] temp = new String[commonScales.Keys.Count];
                commonScales.Keys.CopyTo(temp, 0);
                Array.Sort(temp);
                foreach (String key in temp)
                {
                    ObjectScalesListBox.Items.Add(key);
                }
                // select first item
                ObjectScalesListBox.SetSelected(0, true);
            }
            else
                DeleteScaleButton.Enabled = false;
        }   //ShowCommonScalesRadioButton_CheckedChanged

        /// <summary>
        /// Runs before the dialog closes with the OK result set on the button. Adding first
        /// matters: an object that has only 1:1, with 1:2 added and 1:1 deleted, gains 1:2 first,
        /// so the count check lets 1:1 go.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // for each scale in the add list, add the scale to each object in the selection set
            AddScalesToObjectsInSelectionSet();

            // for each scale in the delete list, remove the scale from each object that keeps at least one other scale
            DeleteScalesFromObjectsInSelectionSet();
        }   //OkButton_Click

        // for cancel, don't set the scales
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Only the list is cleared. The tables and queues keep their contents, but nothing
            // reaches the drawing because the add and delete passes run only from the OK handler.
            ObjectScalesListBox.Items.Clear();
        }   //cancelButton_Click

 		// helpButton
		private void helpButton_Click(object sender, EventArgs e)
		{
			// Uses the help topic set in the constructor.
			helpProvider.InvokeHelp();
		}   //helpButton_Click


        #region Designer

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// Designer pattern: managed components are released only on an explicit dispose, and
			// the base form always gets the call.
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectScaleListForm));
			this.ObjectScaleListGroupBox = new System.Windows.Forms.GroupBox();
			this.ShowCommonScalesRadioButton = new System.Windows.Forms.RadioButton();
			this.ShowAllScalesRadioButton = new System.Windows.Forms.RadioButton();
			this.ObjectScaleDescTextBox = new System.Windows.Forms.TextBox();
			this.DeleteScaleButton = new System.Windows.Forms.Button();
			this.AddScaleButton = new System.Windows.Forms.Button();
			this.ObjectScalesListBox = new System.Windows.Forms.ListBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.Help = new System.Windows.Forms.Button();
			this.ObjectScaleListGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// ObjectScaleListGroupBox
			// 
			this.ObjectScaleListGroupBox.Controls.Add(this.ShowCommonScalesRadioButton);
			this.ObjectScaleListGroupBox.Controls.Add(this.ShowAllScalesRadioButton);
			this.ObjectScaleListGroupBox.Controls.Add(this.ObjectScaleDescTextBox);
			this.ObjectScaleListGroupBox.Controls.Add(this.DeleteScaleButton);
			this.ObjectScaleListGroupBox.Controls.Add(this.AddScaleButton);
			this.ObjectScaleListGroupBox.Controls.Add(this.ObjectScalesListBox);
			resources.ApplyResources(this.ObjectScaleListGroupBox, "ObjectScaleListGroupBox");
			this.ObjectScaleListGroupBox.Name = "ObjectScaleListGroupBox";
			this.ObjectScaleListGroupBox.TabStop = false;
			// 
			// ShowCommonScalesRadioButton
			// 
			resources.ApplyResources(this.ShowCommonScalesRadioButton, "ShowCommonScalesRadioButton");
			this.ShowCommonScalesRadioButton.Name = "ShowCommonScalesRadioButton";
			this.ShowCommonScalesRadioButton.TabStop = true;
			this.ShowCommonScalesRadioButton.UseVisualStyleBackColor = true;
			this.ShowCommonScalesRadioButton.CheckedChanged += new System.EventHandler(this.ShowCommonScalesRadioButton_CheckedChanged);
			// 
			// ShowAllScalesRadioButton
			// 
			this.ShowAllScalesRadioButton.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
			resources.ApplyResources(this.ShowAllScalesRadioButton, "ShowAllScalesRadioButton");
			this.ShowAllScalesRadioButton.Name = "ShowAllScalesRadioButton";
			this.ShowAllScalesRadioButton.TabStop = true;
			this.ShowAllScalesRadioButton.UseVisualStyleBackColor = true;
			this.ShowAllScalesRadioButton.CheckedChanged += new System.EventHandler(this.ShowAllScalesRadioButton_CheckedChanged);
			// 
			// ObjectScaleDescTextBox
			// 
			this.ObjectScaleDescTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.ObjectScaleDescTextBox, "ObjectScaleDescTextBox");
			this.ObjectScaleDescTextBox.Name = "ObjectScaleDescTextBox";
			this.ObjectScaleDescTextBox.ReadOnly = true;
			// 
			// DeleteScaleButton
			// 
			resources.ApplyResources(this.DeleteScaleButton, "DeleteScaleButton");
			this.DeleteScaleButton.Name = "DeleteScaleButton";
			this.DeleteScaleButton.UseVisualStyleBackColor = true;
			this.DeleteScaleButton.Click += new System.EventHandler(this.DeleteScaleButton_Click);
			// 
			// AddScaleButton
			// 
			resources.ApplyResources(this.AddScaleButton, "AddScaleButton");
			this.AddScaleButton.Name = "AddScaleButton";
			this.AddScaleButton.UseVisualStyleBackColor = true;
			this.AddScaleButton.Click += new System.EventHandler(this.AddScaleButton_Click);
			// 
			// ObjectScalesListBox
			// 
			this.ObjectScalesListBox.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.ObjectScalesListBox.FormattingEnabled = true;
			resources.ApplyResources(this.ObjectScalesListBox, "ObjectScalesListBox");
			this.ObjectScalesListBox.Name = "ObjectScalesListBox";
			this.ObjectScalesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.ObjectScalesListBox.SelectedIndexChanged += new System.EventHandler(this.ObjectScaleListBox_SelectedIndexChanged);
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.OK, "OK");
			this.OK.Name = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.Cancel, "Cancel");
			this.Cancel.Name = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// Help
			// 
			resources.ApplyResources(this.Help, "Help");
			this.Help.Name = "Help";
			this.Help.UseVisualStyleBackColor = true;
			this.Help.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// ObjectScaleListForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.Cancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.Help);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.ObjectScaleListGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ObjectScaleListForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.ObjectScaleList_Load);
			this.ObjectScaleListGroupBox.ResumeLayout(false);
			this.ObjectScaleListGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
#endregion
	}
	#endregion
}
