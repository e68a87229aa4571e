using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices;
using AcDbVp = Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ScaleList
{
	#region Class ScaleListForm
	/// <summary>
	/// Edit Scale List dialog, for the current drawing's scales or for the host's default scale
	/// list of one measurement. Changes are kept in the working list and saved only on OK.
	/// </summary>
	public class ScaleListForm : Form
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The working list, in order. ScaleListAdd and ScaleListEdit read it through the static
		/// members below while their dialog is open.
		/// </summary>
		private static ScaleListData mData = new ScaleListData();
		public static int scaleCount { get { return mData.scaleCount; } }
		public static List<String> mScaleStrList { get { return mData.mScaleStrList; } }
		public static List<Double> mScaleNumList { get { return mData.mScaleNumList; } }
		public static List<Double> mScaleDenomList { get { return mData.mScaleDenomList; } }
		// The entry being edited, -1 while adding.
		public static int editIndex = -1;
		// array of strings for status: paper singular, plural and label, then the same for drawing units
		public static string[] statusLabels = new string[6];
		// Nothing is referenced in the default list.
		private static bool mDefaultList;

		private int mMeasurement;
		// The names of the drawing's scales as loaded, and those of its xref scales, which are not
		// listed for editing.
		private List<String> loadedScales = new List<String>();
		private List<String> xrefScales = new List<String>();
		String varies;

		GroupBox ScaleListGroupBox;
		ListBox ScaleListBox;
		TextBox ScaleDescTextBox;
		Button AddButton;
		Button EditButton;
		Button DeleteButton;
		private Button OK;
		private Button Cancel;
		private Button Help;
		ListBoxToolTip toolTip;

		public ScaleListForm(bool bDefaultList, int measurement)
		{
			mDefaultList = bDefaultList;
			mMeasurement = measurement;

			InitializeComponent();

			// initialize the status strings
			statusLabels[0] = ScaleListStrings.GetString("$this.statusPaperSingle");
			statusLabels[1] = ScaleListStrings.GetString("$this.statusPaperPlural");
			statusLabels[2] = ScaleListStrings.GetString("$this.statusPaperLabel");
			statusLabels[3] = ScaleListStrings.GetString("$this.statusDrawingSingle");
			statusLabels[4] = ScaleListStrings.GetString("$this.statusDrawingPlural");
			statusLabels[5] = ScaleListStrings.GetString("$this.statusDrawingLabel");
			varies = ScaleListStrings.GetString("$this.statusVaries");

			using (new CWaitCursor())
			{
				mData = new ScaleListData();
				editIndex = -1;
				List<String> names = new List<String>();
				List<double> paperUnits = new List<double>();
				List<double> drawingUnits = new List<double>();
				int[] count = { 0 };
				if (bDefaultList)
					ScaleListHelpers.getDefaultScaleList(true, measurement, names, paperUnits, drawingUnits, count);
				else
					ScaleListHelpers.loadScaleList(new ObjectIdCollection(), count, names, paperUnits, drawingUnits, new int[] { 0 });

				for (int i = 0; i < count[0]; i++)
				{
					if (!bDefaultList && ScaleListHelpers.isXrefScale(names[i]))
					{
						xrefScales.Add(names[i]);
						continue;
					}
					mData.mOldScaleStrList.Add(names[i]);
					mData.mScaleStrList.Add(names[i]);
					mData.mScaleNumList.Add(paperUnits[i]);
					mData.mScaleDenomList.Add(drawingUnits[i]);
				}
				loadedScales.AddRange(mData.mOldScaleStrList);
			}
			ShowScaleList(0);

			toolTip = new ListBoxToolTip();
			toolTip.Initialize(ScaleListBox);
		}

		/// <summary>
		/// True within a small tolerance of zero.
		/// </summary>
		public static bool fuzzyZero(double value)
		{
			return Math.Abs(value) < 1.0e-10;
		}

		/// <summary>
		/// True when an entry other than the one being edited has the name, case ignored.
		/// </summary>
		public static bool IsExistingScale(String name, double num, double denom)
		{
			for (int i = 0; i < scaleCount; i++)
			{
				if (i != editIndex && String.Compare(mScaleStrList[i], name, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when the entry of that name, case ignored, is referenced and its units differ from
		/// num and denom, so that overwriting it would change what uses it.
		/// </summary>
		public static bool IsReferencedScale(String name, double num, double denom)
		{
			for (int i = 0; i < scaleCount; i++)
			{
				if (String.Compare(mScaleStrList[i], name, true) == 0 && IsReferenced(i))
					return !fuzzyZero(mScaleNumList[i] - num) || !fuzzyZero(mScaleDenomList[i] - denom);
			}
			return false;
		}

		/// <summary>
		/// An entry loaded from the drawing is referenced when it is the drawing's current scale or
		/// an object carries it.
		/// </summary>
		private static bool IsReferenced(int index)
		{
			return !mDefaultList && mData.mOldScaleStrList[index] != null &&
				ScaleListHelpers.isScaleReferenced(mData.mOldScaleStrList[index]);
		}

		// Shows the working list and selects the entry at index, if there is one.
		private void ShowScaleList(int index)
		{
			mData.scaleCount = mData.mScaleStrList.Count;
			ScaleListBox.Items.Clear();
			ScaleListBox.Items.AddRange(mData.mScaleStrList.ToArray());
			if (index >= 0 && index < scaleCount)
				ScaleListBox.SetSelected(index, true);
			ScaleListBox_SelectedIndexChanged(ScaleListBox, EventArgs.Empty);
		}

		private void ScaleListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			int count = ScaleListBox.SelectedIndices.Count;
			EditButton.Enabled = count == 1;
			DeleteButton.Enabled = count > 0;
			ScaleDescTextBox.Text = count > 1 ? varies : "";
			if (count != 1)
				return;

			// "1 paper unit = 48 drawing units": the singular labels at exactly 1.
			int index = ScaleListBox.SelectedIndex;
			ScaleDescTextBox.Text = ResourceUtil.FormatInvariant("{0} {1} = {2} {3}",
				mScaleNumList[index], statusLabels[mScaleNumList[index] == 1 ? 0 : 1],
				mScaleDenomList[index], statusLabels[mScaleDenomList[index] == 1 ? 3 : 4]);
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			editIndex = -1;
			ScaleListAdd add = new ScaleListAdd(xrefScales, mMeasurement);
			Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(this, add);
			if (add.outString.Length > 0)
			{
				// The user agreed to overwrite an entry of that name; otherwise a new one is appended.
				int index = mData.mScaleStrList.FindIndex(delegate(String s) { return String.Compare(s, add.outString, true) == 0; });
				if (index < 0)
				{
					index = mData.mScaleStrList.Count;
					mData.mOldScaleStrList.Add(null);
					mData.mScaleStrList.Add(add.outString);
					mData.mScaleNumList.Add(0.0);
					mData.mScaleDenomList.Add(0.0);
				}
				mData.mScaleNumList[index] = add.outNum;
				mData.mScaleDenomList[index] = add.outDenom;
				ShowScaleList(index);
			}
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			editIndex = ScaleListBox.SelectedIndex;
			// The units of a referenced scale are locked; its name may change.
			ScaleListEdit edit = new ScaleListEdit(IsReferenced(editIndex));
			Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(this, edit);
			if (edit.outString.Length > 0)
			{
				mData.mScaleStrList[editIndex] = edit.outString;
				mData.mScaleNumList[editIndex] = edit.outNum;
				mData.mScaleDenomList[editIndex] = edit.outDenom;
				ShowScaleList(editIndex);
			}
			editIndex = -1;
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			int[] selected = new int[ScaleListBox.SelectedIndices.Count];
			ScaleListBox.SelectedIndices.CopyTo(selected, 0);
			Array.Sort(selected);
			List<String> referenced = new List<String>();

			// From the last, so that the indices still to come stay valid.
			for (int i = selected.Length - 1; i >= 0; i--)
			{
				int index = selected[i];
				if (IsReferenced(index))
				{
					referenced.Insert(0, mData.mScaleStrList[index]);
					continue;
				}
				mData.mOldScaleStrList.RemoveAt(index);
				mData.mScaleStrList.RemoveAt(index);
				mData.mScaleNumList.RemoveAt(index);
				mData.mScaleDenomList.RemoveAt(index);
			}
			ShowScaleList(Math.Min(selected[0], mData.mScaleStrList.Count - 1));

			if (referenced.Count > 0)
				MessageBox.Show(ResourceUtil.FormatByLocale(typeof(ScaleListStrings), "IDS_REFERENCED_SCALES_NOT_DELETED",
					String.Join(", ", referenced.ToArray())),
					HostApplicationServices.Current.Product, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			using (new CWaitCursor())
			{
				if (mDefaultList)
					ScaleListHelpers.setDefaultScaleList(mMeasurement, mScaleStrList, mScaleNumList, mScaleDenomList);
				else
					SaveScaleList();
			}
		}

		/// <summary>
		/// The drawing's scales become the list. A renamed entry renames its scale, so the objects
		/// that carry it keep it; removed entries leave the drawing and new ones are added.
		/// </summary>
		private void SaveScaleList()
		{
			AcDbVp.ObjectContextCollection ocmc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument
				.Database.ObjectContextManager.GetContextCollection("ACDB_ANNOTATIONSCALES");

			// Every scale is looked up by its loaded name before any is renamed.
			AcDbVp.AnnotationScale[] scales = new AcDbVp.AnnotationScale[scaleCount];
			for (int i = 0; i < scaleCount; i++)
			{
				if (mData.mOldScaleStrList[i] != null)
					scales[i] = ocmc.GetContext(mData.mOldScaleStrList[i]) as AcDbVp.AnnotationScale;
			}
			foreach (String name in loadedScales)
			{
				if (!mData.mOldScaleStrList.Contains(name))
					ocmc.RemoveContext(name);
			}
			for (int i = 0; i < scaleCount; i++)
			{
				if (scales[i] == null)
				{
					scales[i] = new AcDbVp.AnnotationScale();
					ocmc.AddContext(scales[i]);
				}
				scales[i].Name = mScaleStrList[i];
				scales[i].PaperUnits = mScaleNumList[i];
				scales[i].DrawingUnits = mScaleDenomList[i];
			}
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "EditScaleListDialog");
		}

		private void ScaleListForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				helpButton_Click(sender, e);
		}

		/// <summary>
		/// Shows the text of the list box item under the mouse as a tooltip, for names wider than
		/// the box.
		/// </summary>
		public class ListBoxToolTip
		{
			private ToolTip toolTip = new ToolTip();
			private ListBox listBox;
			private int lastIndex = -1;

			public void Initialize(ListBox box)
			{
				listBox = box;
				listBox.MouseMove += new MouseEventHandler(OnMouseMove);
			}

			private void OnMouseMove(object sender, MouseEventArgs e)
			{
				int index = listBox.IndexFromPoint(e.Location);
				if (index == lastIndex)
					return;
				lastIndex = index;
				toolTip.SetToolTip(listBox, index < 0 ? null : listBox.Items[index].ToString());
			}
		}

		#region Designer

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleListForm));
			this.ScaleListGroupBox = new System.Windows.Forms.GroupBox();
			this.ScaleListBox = new System.Windows.Forms.ListBox();
			this.ScaleDescTextBox = new System.Windows.Forms.TextBox();
			this.AddButton = new System.Windows.Forms.Button();
			this.EditButton = new System.Windows.Forms.Button();
			this.DeleteButton = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.Help = new System.Windows.Forms.Button();
			this.ScaleListGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// ScaleListGroupBox
			// 
			this.ScaleListGroupBox.Controls.Add(this.ScaleListBox);
			this.ScaleListGroupBox.Controls.Add(this.ScaleDescTextBox);
			resources.ApplyResources(this.ScaleListGroupBox, "ScaleListGroupBox");
			this.ScaleListGroupBox.Name = "ScaleListGroupBox";
			this.ScaleListGroupBox.TabStop = false;
			// 
			// ScaleListBox
			// 
			this.ScaleListBox.FormattingEnabled = true;
			resources.ApplyResources(this.ScaleListBox, "ScaleListBox");
			this.ScaleListBox.Name = "ScaleListBox";
			this.ScaleListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.ScaleListBox.SelectedIndexChanged += new System.EventHandler(this.ScaleListBox_SelectedIndexChanged);
			// 
			// ScaleDescTextBox
			// 
			this.ScaleDescTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.ScaleDescTextBox, "ScaleDescTextBox");
			this.ScaleDescTextBox.Name = "ScaleDescTextBox";
			this.ScaleDescTextBox.ReadOnly = true;
			// 
			// AddButton
			// 
			resources.ApplyResources(this.AddButton, "AddButton");
			this.AddButton.Name = "AddButton";
			this.AddButton.UseVisualStyleBackColor = true;
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// EditButton
			// 
			resources.ApplyResources(this.EditButton, "EditButton");
			this.EditButton.Name = "EditButton";
			this.EditButton.UseVisualStyleBackColor = true;
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// DeleteButton
			// 
			resources.ApplyResources(this.DeleteButton, "DeleteButton");
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.UseVisualStyleBackColor = true;
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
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
			// 
			// Help
			// 
			resources.ApplyResources(this.Help, "Help");
			this.Help.Name = "Help";
			this.Help.UseVisualStyleBackColor = true;
			this.Help.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// ScaleListForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.Cancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.Help);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.DeleteButton);
			this.Controls.Add(this.EditButton);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.ScaleListGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScaleListForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ScaleListForm_KeyDown);
			this.ScaleListGroupBox.ResumeLayout(false);
			this.ScaleListGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
	#endregion
}
