/*
 * Modal dialog that edits one entry of the scale lists held in static arrays on ScaleListForm,
 * chosen by ScaleListForm.editIndex. The constructor fills the name, paper-units and drawing-units
 * boxes from that entry. OK normalizes the name, parses both unit strings and rejects empty names,
 * non-positive units and duplicates; only a passing OK sets DialogResult.OK. The caller then reads
 * outString, outNum and outDenom, which every other close path resets to empty and zero.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;


namespace Autodesk.AutoCAD.ScaleList
{
	/// <summary>
	/// Dialog for editing the name and units of a scale list entry.
	/// </summary>
	public class ScaleListEdit : System.Windows.Forms.Form
	{
        private Button okButton;
        private Label equalsLabel;
        private Button AddCancelButton;

        private string mbox1, mbox3;

		/// <summary>
		/// Results for the caller; an empty string with zero units means nothing was accepted.
		/// </summary>
		public string outString;
		public double outNum;
		public double outDenom;
		private TextBox PaperUnitsTextBox;
        private TextBox DrawingUnitsTextBox;
        private GroupBox ScaleNameGroup;
        private GroupBox ScalePropertiesGroup;
        private Label DrawingLabel;
        private Label PaperLabel;
        private Label NameLabel;
        private TextBox ScaleNameTextBox;
        private Button Help;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// editIndex must already point at a valid entry, because the boxes are filled from it
		/// here. When the flag is true, only the name can be changed.
		/// </summary>
		public ScaleListEdit(bool bDisableScalePropertiesGroup)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// mbox1 is shown for an empty name and mbox3 for unusable units.
			ResourceManager rm = new ResourceManager(typeof(ScaleListStrings));
			this.mbox1		= rm.GetString("$this.mbox1");
			this.mbox3		= rm.GetString("$this.mbox3");

			outString = "";
			outNum = 0;
			outDenom = 0;

			this.ScaleNameTextBox.Text	= ScaleListForm.mScaleStrList[ScaleListForm.editIndex];
			// Invariant culture always writes a period as the decimal separator, for example 0.5
			// rather than 0,5.
			this.PaperUnitsTextBox.Text	= ScaleListForm.mScaleNumList[ScaleListForm.editIndex].ToString(CultureInfo.InvariantCulture);
			this.DrawingUnitsTextBox.Text	= ScaleListForm.mScaleDenomList[ScaleListForm.editIndex].ToString(CultureInfo.InvariantCulture);

			// Assign the text labels
			this.PaperLabel.Text	= ScaleListForm.statusLabels[2];
			this.DrawingLabel.Text	= ScaleListForm.statusLabels[5];

			if ( bDisableScalePropertiesGroup )
			{
				PaperUnitsTextBox.Enabled	= false;
				DrawingUnitsTextBox.Enabled	= false;	
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScaleListEdit));
			this.PaperUnitsTextBox			= new System.Windows.Forms.TextBox();
			this.DrawingUnitsTextBox		= new System.Windows.Forms.TextBox();
			this.ScaleNameGroup				= new System.Windows.Forms.GroupBox();
			this.ScaleNameTextBox			= new System.Windows.Forms.TextBox();
			this.NameLabel					= new System.Windows.Forms.Label();
			this.ScalePropertiesGroup		= new System.Windows.Forms.GroupBox();
			this.equalsLabel				= new System.Windows.Forms.Label();
			this.DrawingLabel				= new System.Windows.Forms.Label();
			this.PaperLabel					= new System.Windows.Forms.Label();
			this.Help						= new System.Windows.Forms.Button();
			this.AddCancelButton			= new System.Windows.Forms.Button();
			this.okButton					= new System.Windows.Forms.Button();
			this.ScaleNameGroup.SuspendLayout();
			this.ScalePropertiesGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// PaperUnitsTextBox
			// 
			this.PaperUnitsTextBox.AccessibleDescription	= ((string)(resources.GetObject("PaperUnitsTextBox.AccessibleDescription")));
			this.PaperUnitsTextBox.AccessibleName			= ((string)(resources.GetObject("PaperUnitsTextBox.AccessibleName")));
			this.PaperUnitsTextBox.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("PaperUnitsTextBox.Anchor")));
			this.PaperUnitsTextBox.AutoSize					= ((bool)(resources.GetObject("PaperUnitsTextBox.AutoSize")));
			this.PaperUnitsTextBox.BackgroundImage			= ((System.Drawing.Image)(resources.GetObject("PaperUnitsTextBox.BackgroundImage")));
			this.PaperUnitsTextBox.Dock						= ((System.Windows.Forms.DockStyle)(resources.GetObject("PaperUnitsTextBox.Dock")));
			this.PaperUnitsTextBox.Enabled					= ((bool)(resources.GetObject("PaperUnitsTextBox.Enabled")));
			this.PaperUnitsTextBox.Font						= ((System.Drawing.Font)(resources.GetObject("PaperUnitsTextBox.Font")));
			this.PaperUnitsTextBox.ImeMode					= ((System.Windows.Forms.ImeMode)(resources.GetObject("PaperUnitsTextBox.ImeMode")));
			this.PaperUnitsTextBox.Location					= ((System.Drawing.Point)(resources.GetObject("PaperUnitsTextBox.Location")));
			this.PaperUnitsTextBox.MaxLength				= ((int)(resources.GetObject("PaperUnitsTextBox.MaxLength")));
			this.PaperUnitsTextBox.Multiline				= ((bool)(resources.GetObject("PaperUnitsTextBox.Multiline")));
			this.PaperUnitsTextBox.Name						= "PaperUnitsTextBox";
			this.PaperUnitsTextBox.PasswordChar				= ((char)(resources.GetObject("PaperUnitsTextBox.PasswordChar")));
			this.PaperUnitsTextBox.RightToLeft				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("PaperUnitsTextBox.RightToLeft")));
			this.PaperUnitsTextBox.ScrollBars				= ((System.Windows.Forms.ScrollBars)(resources.GetObject("PaperUnitsTextBox.ScrollBars")));
			this.PaperUnitsTextBox.Size						= ((System.Drawing.Size)(resources.GetObject("PaperUnitsTextBox.Size")));
			this.PaperUnitsTextBox.TabIndex					= ((int)(resources.GetObject("PaperUnitsTextBox.TabIndex")));
			this.PaperUnitsTextBox.Text						= resources.GetString("PaperUnitsTextBox.Text");
			this.PaperUnitsTextBox.TextAlign				= ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("PaperUnitsTextBox.TextAlign")));
			this.PaperUnitsTextBox.Visible					= ((bool)(resources.GetObject("PaperUnitsTextBox.Visible")));
			this.PaperUnitsTextBox.WordWrap					= ((bool)(resources.GetObject("PaperUnitsTextBox.WordWrap")));
			this.PaperUnitsTextBox.KeyDown					+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);

			// 
			// DrawingUnitsTextBox
			// 
			this.DrawingUnitsTextBox.AccessibleDescription	= ((string)(resources.GetObject("DrawingUnitsTextBox.AccessibleDescription")));
			this.DrawingUnitsTextBox.AccessibleName			= ((string)(resources.GetObject("DrawingUnitsTextBox.AccessibleName")));
			this.DrawingUnitsTextBox.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DrawingUnitsTextBox.Anchor")));
			this.DrawingUnitsTextBox.AutoSize				= ((bool)(resources.GetObject("DrawingUnitsTextBox.AutoSize")));
			this.DrawingUnitsTextBox.BackgroundImage		= ((System.Drawing.Image)(resources.GetObject("DrawingUnitsTextBox.BackgroundImage")));
			this.DrawingUnitsTextBox.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("DrawingUnitsTextBox.Dock")));
			this.DrawingUnitsTextBox.Enabled				= ((bool)(resources.GetObject("DrawingUnitsTextBox.Enabled")));
			this.DrawingUnitsTextBox.Font					= ((System.Drawing.Font)(resources.GetObject("DrawingUnitsTextBox.Font")));
			this.DrawingUnitsTextBox.ImeMode				= ((System.Windows.Forms.ImeMode)(resources.GetObject("DrawingUnitsTextBox.ImeMode")));
			this.DrawingUnitsTextBox.Location				= ((System.Drawing.Point)(resources.GetObject("DrawingUnitsTextBox.Location")));
			this.DrawingUnitsTextBox.MaxLength				= ((int)(resources.GetObject("DrawingUnitsTextBox.MaxLength")));
			this.DrawingUnitsTextBox.Multiline				= ((bool)(resources.GetObject("DrawingUnitsTextBox.Multiline")));
			this.DrawingUnitsTextBox.Name					= "DrawingUnitsTextBox";
			this.DrawingUnitsTextBox.PasswordChar			= ((char)(resources.GetObject("DrawingUnitsTextBox.PasswordChar")));
			this.DrawingUnitsTextBox.RightToLeft			= ((System.Windows.Forms.RightToLeft)(resources.GetObject("DrawingUnitsTextBox.RightToLeft")));
			this.DrawingUnitsTextBox.ScrollBars				= ((System.Windows.Forms.ScrollBars)(resources.GetObject("DrawingUnitsTextBox.ScrollBars")));
			this.DrawingUnitsTextBox.Size					= ((System.Drawing.Size)(resources.GetObject("DrawingUnitsTextBox.Size")));
			this.DrawingUnitsTextBox.TabIndex				= ((int)(resources.GetObject("DrawingUnitsTextBox.TabIndex")));
			this.DrawingUnitsTextBox.Text					= resources.GetString("DrawingUnitsTextBox.Text");
			this.DrawingUnitsTextBox.TextAlign				= ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("DrawingUnitsTextBox.TextAlign")));
			this.DrawingUnitsTextBox.Visible				= ((bool)(resources.GetObject("DrawingUnitsTextBox.Visible")));
			this.DrawingUnitsTextBox.WordWrap				= ((bool)(resources.GetObject("DrawingUnitsTextBox.WordWrap")));
			this.DrawingUnitsTextBox.KeyDown				+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// ScaleNameGroup
			// 
			this.ScaleNameGroup.AccessibleDescription		= ((string)(resources.GetObject("ScaleNameGroup.AccessibleDescription")));
			this.ScaleNameGroup.AccessibleName				= ((string)(resources.GetObject("ScaleNameGroup.AccessibleName")));
			this.ScaleNameGroup.Anchor						= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ScaleNameGroup.Anchor")));
			this.ScaleNameGroup.BackgroundImage				= ((System.Drawing.Image)(resources.GetObject("ScaleNameGroup.BackgroundImage")));
			this.ScaleNameGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.ScaleNameTextBox,
																						 this.NameLabel});
			this.ScaleNameGroup.Dock						= ((System.Windows.Forms.DockStyle)(resources.GetObject("ScaleNameGroup.Dock")));
			this.ScaleNameGroup.Enabled						= ((bool)(resources.GetObject("ScaleNameGroup.Enabled")));
			this.ScaleNameGroup.FlatStyle					= System.Windows.Forms.FlatStyle.System;
			this.ScaleNameGroup.Font						= ((System.Drawing.Font)(resources.GetObject("ScaleNameGroup.Font")));
			this.ScaleNameGroup.ImeMode						= ((System.Windows.Forms.ImeMode)(resources.GetObject("ScaleNameGroup.ImeMode")));
			this.ScaleNameGroup.Location					= ((System.Drawing.Point)(resources.GetObject("ScaleNameGroup.Location")));
			this.ScaleNameGroup.Name						= "ScaleNameGroup";
			this.ScaleNameGroup.RightToLeft					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("ScaleNameGroup.RightToLeft")));
			this.ScaleNameGroup.Size						= ((System.Drawing.Size)(resources.GetObject("ScaleNameGroup.Size")));
			this.ScaleNameGroup.TabIndex					= ((int)(resources.GetObject("ScaleNameGroup.TabIndex")));
			this.ScaleNameGroup.TabStop						= false;
			this.ScaleNameGroup.Text						= resources.GetString("ScaleNameGroup.Text");
			this.ScaleNameGroup.Visible						= ((bool)(resources.GetObject("ScaleNameGroup.Visible")));
			// 
			// ScaleNameTextBox
			// 
			this.ScaleNameTextBox.AccessibleDescription		= ((string)(resources.GetObject("ScaleNameTextBox.AccessibleDescription")));
			this.ScaleNameTextBox.AccessibleName			= ((string)(resources.GetObject("ScaleNameTextBox.AccessibleName")));
			this.ScaleNameTextBox.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ScaleNameTextBox.Anchor")));
			this.ScaleNameTextBox.AutoSize					= ((bool)(resources.GetObject("ScaleNameTextBox.AutoSize")));
			this.ScaleNameTextBox.BackgroundImage			= ((System.Drawing.Image)(resources.GetObject("ScaleNameTextBox.BackgroundImage")));
			this.ScaleNameTextBox.Dock						= ((System.Windows.Forms.DockStyle)(resources.GetObject("ScaleNameTextBox.Dock")));
			this.ScaleNameTextBox.Enabled					= ((bool)(resources.GetObject("ScaleNameTextBox.Enabled")));
			this.ScaleNameTextBox.Font						= ((System.Drawing.Font)(resources.GetObject("ScaleNameTextBox.Font")));
			this.ScaleNameTextBox.ImeMode					= ((System.Windows.Forms.ImeMode)(resources.GetObject("ScaleNameTextBox.ImeMode")));
			this.ScaleNameTextBox.Location					= ((System.Drawing.Point)(resources.GetObject("ScaleNameTextBox.Location")));
			this.ScaleNameTextBox.MaxLength					= ((int)(resources.GetObject("ScaleNameTextBox.MaxLength")));
			this.ScaleNameTextBox.Multiline					= ((bool)(resources.GetObject("ScaleNameTextBox.Multiline")));
			this.ScaleNameTextBox.Name						= "ScaleNameTextBox";
			this.ScaleNameTextBox.PasswordChar				= ((char)(resources.GetObject("ScaleNameTextBox.PasswordChar")));
			this.ScaleNameTextBox.RightToLeft				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("ScaleNameTextBox.RightToLeft")));
			this.ScaleNameTextBox.ScrollBars				= ((System.Windows.Forms.ScrollBars)(resources.GetObject("ScaleNameTextBox.ScrollBars")));
			this.ScaleNameTextBox.Size						= ((System.Drawing.Size)(resources.GetObject("ScaleNameTextBox.Size")));
			this.ScaleNameTextBox.TabIndex					= ((int)(resources.GetObject("ScaleNameTextBox.TabIndex")));
			this.ScaleNameTextBox.Text						= resources.GetString("ScaleNameTextBox.Text");
			this.ScaleNameTextBox.TextAlign					= ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ScaleNameTextBox.TextAlign")));
			this.ScaleNameTextBox.Visible					= ((bool)(resources.GetObject("ScaleNameTextBox.Visible")));
			this.ScaleNameTextBox.WordWrap					= ((bool)(resources.GetObject("ScaleNameTextBox.WordWrap")));
			this.ScaleNameTextBox.KeyDown					+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// NameLabel
			// 
			this.NameLabel.AccessibleDescription			= ((string)(resources.GetObject("NameLabel.AccessibleDescription")));
			this.NameLabel.AccessibleName					= ((string)(resources.GetObject("NameLabel.AccessibleName")));
			this.NameLabel.Anchor							= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("NameLabel.Anchor")));
			this.NameLabel.AutoSize							= ((bool)(resources.GetObject("NameLabel.AutoSize")));
			this.NameLabel.Dock								= ((System.Windows.Forms.DockStyle)(resources.GetObject("NameLabel.Dock")));
			this.NameLabel.Enabled							= ((bool)(resources.GetObject("NameLabel.Enabled")));
			this.NameLabel.FlatStyle						= System.Windows.Forms.FlatStyle.System;
			this.NameLabel.Font								= ((System.Drawing.Font)(resources.GetObject("NameLabel.Font")));
			this.NameLabel.Image							= ((System.Drawing.Image)(resources.GetObject("NameLabel.Image")));
			this.NameLabel.ImageAlign						= ((System.Drawing.ContentAlignment)(resources.GetObject("NameLabel.ImageAlign")));
			this.NameLabel.ImageIndex						= ((int)(resources.GetObject("NameLabel.ImageIndex")));
			this.NameLabel.ImeMode							= ((System.Windows.Forms.ImeMode)(resources.GetObject("NameLabel.ImeMode")));
			this.NameLabel.Location							= ((System.Drawing.Point)(resources.GetObject("NameLabel.Location")));
			this.NameLabel.Name								= "NameLabel";
			this.NameLabel.RightToLeft						= ((System.Windows.Forms.RightToLeft)(resources.GetObject("NameLabel.RightToLeft")));
			this.NameLabel.Size								= ((System.Drawing.Size)(resources.GetObject("NameLabel.Size")));
			this.NameLabel.TabIndex							= ((int)(resources.GetObject("NameLabel.TabIndex")));
			this.NameLabel.Text								= resources.GetString("NameLabel.Text");
			this.NameLabel.TextAlign						= ((System.Drawing.ContentAlignment)(resources.GetObject("NameLabel.TextAlign")));
			this.NameLabel.Visible							= ((bool)(resources.GetObject("NameLabel.Visible")));
			// 
			// ScalePropertiesGroup
			// 
			this.ScalePropertiesGroup.AccessibleDescription	= ((string)(resources.GetObject("ScalePropertiesGroup.AccessibleDescription")));
			this.ScalePropertiesGroup.AccessibleName		= ((string)(resources.GetObject("ScalePropertiesGroup.AccessibleName")));
			this.ScalePropertiesGroup.Anchor				= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ScalePropertiesGroup.Anchor")));
			this.ScalePropertiesGroup.BackgroundImage		= ((System.Drawing.Image)(resources.GetObject("ScalePropertiesGroup.BackgroundImage")));
			this.ScalePropertiesGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.equalsLabel,
																							   this.DrawingLabel,
																							   this.PaperLabel,
																							   this.DrawingUnitsTextBox,
																							   this.PaperUnitsTextBox});
			this.ScalePropertiesGroup.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("ScalePropertiesGroup.Dock")));
			this.ScalePropertiesGroup.Enabled				= ((bool)(resources.GetObject("ScalePropertiesGroup.Enabled")));
			this.ScalePropertiesGroup.FlatStyle				= System.Windows.Forms.FlatStyle.System;
			this.ScalePropertiesGroup.Font					= ((System.Drawing.Font)(resources.GetObject("ScalePropertiesGroup.Font")));
			this.ScalePropertiesGroup.ImeMode				= ((System.Windows.Forms.ImeMode)(resources.GetObject("ScalePropertiesGroup.ImeMode")));
			this.ScalePropertiesGroup.Location				= ((System.Drawing.Point)(resources.GetObject("ScalePropertiesGroup.Location")));
			this.ScalePropertiesGroup.Name					= "ScalePropertiesGroup";
			this.ScalePropertiesGroup.RightToLeft			= ((System.Windows.Forms.RightToLeft)(resources.GetObject("ScalePropertiesGroup.RightToLeft")));
			this.ScalePropertiesGroup.Size					= ((System.Drawing.Size)(resources.GetObject("ScalePropertiesGroup.Size")));
			this.ScalePropertiesGroup.TabIndex				= ((int)(resources.GetObject("ScalePropertiesGroup.TabIndex")));
			this.ScalePropertiesGroup.TabStop				= false;
			this.ScalePropertiesGroup.Text					= resources.GetString("ScalePropertiesGroup.Text");
			this.ScalePropertiesGroup.Visible				= ((bool)(resources.GetObject("ScalePropertiesGroup.Visible")));
			// 
			// equalsLabel
			// 
			this.equalsLabel.AccessibleDescription			= ((string)(resources.GetObject("equalsLabel.AccessibleDescription")));
			this.equalsLabel.AccessibleName					= ((string)(resources.GetObject("equalsLabel.AccessibleName")));
			this.equalsLabel.Anchor							= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("equalsLabel.Anchor")));
			this.equalsLabel.AutoSize						= ((bool)(resources.GetObject("equalsLabel.AutoSize")));
			this.equalsLabel.Dock							= ((System.Windows.Forms.DockStyle)(resources.GetObject("equalsLabel.Dock")));
			this.equalsLabel.Enabled						= ((bool)(resources.GetObject("equalsLabel.Enabled")));
			this.equalsLabel.FlatStyle						= System.Windows.Forms.FlatStyle.System;
			this.equalsLabel.Font							= ((System.Drawing.Font)(resources.GetObject("equalsLabel.Font")));
			this.equalsLabel.Image							= ((System.Drawing.Image)(resources.GetObject("equalsLabel.Image")));
			this.equalsLabel.ImageAlign						= ((System.Drawing.ContentAlignment)(resources.GetObject("equalsLabel.ImageAlign")));
			this.equalsLabel.ImageIndex						= ((int)(resources.GetObject("equalsLabel.ImageIndex")));
			this.equalsLabel.ImeMode						= ((System.Windows.Forms.ImeMode)(resources.GetObject("equalsLabel.ImeMode")));
			this.equalsLabel.Location						= ((System.Drawing.Point)(resources.GetObject("equalsLabel.Location")));
			this.equalsLabel.Name							= "equalsLabel";
			this.equalsLabel.RightToLeft					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("equalsLabel.RightToLeft")));
			this.equalsLabel.Size							= ((System.Drawing.Size)(resources.GetObject("equalsLabel.Size")));
			this.equalsLabel.TabIndex						= ((int)(resources.GetObject("equalsLabel.TabIndex")));
			this.equalsLabel.Text							= resources.GetString("equalsLabel.Text");
			this.equalsLabel.TextAlign						= ((System.Drawing.ContentAlignment)(resources.GetObject("equalsLabel.TextAlign")));
			this.equalsLabel.Visible						= ((bool)(resources.GetObject("equalsLabel.Visible")));
			// 
			// DrawingLabel
			// 
			this.DrawingLabel.AccessibleDescription	= ((string)(resources.GetObject("DrawingLabel.AccessibleDescription")));
			this.DrawingLabel.AccessibleName		= ((string)(resources.GetObject("DrawingLabel.AccessibleName")));
			this.DrawingLabel.Anchor				= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DrawingLabel.Anchor")));
			this.DrawingLabel.AutoSize				= ((bool)(resources.GetObject("DrawingLabel.AutoSize")));
			this.DrawingLabel.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("DrawingLabel.Dock")));
			this.DrawingLabel.Enabled				= ((bool)(resources.GetObject("DrawingLabel.Enabled")));
			this.DrawingLabel.FlatStyle				= System.Windows.Forms.FlatStyle.System;
			this.DrawingLabel.Font					= ((System.Drawing.Font)(resources.GetObject("DrawingLabel.Font")));
			this.DrawingLabel.Image					= ((System.Drawing.Image)(resources.GetObject("DrawingLabel.Image")));
			this.DrawingLabel.ImageAlign			= ((System.Drawing.ContentAlignment)(resources.GetObject("DrawingLabel.ImageAlign")));
			this.DrawingLabel.ImageIndex			= ((int)(resources.GetObject("DrawingLabel.ImageIndex")));
			this.DrawingLabel.ImeMode				= ((System.Windows.Forms.ImeMode)(resources.GetObject("DrawingLabel.ImeMode")));
			this.DrawingLabel.Location				= ((System.Drawing.Point)(resources.GetObject("DrawingLabel.Location")));
			this.DrawingLabel.Name					= "DrawingLabel";
			this.DrawingLabel.RightToLeft			= ((System.Windows.Forms.RightToLeft)(resources.GetObject("DrawingLabel.RightToLeft")));
			this.DrawingLabel.Size					= ((System.Drawing.Size)(resources.GetObject("DrawingLabel.Size")));
			this.DrawingLabel.TabIndex				= ((int)(resources.GetObject("DrawingLabel.TabIndex")));
			this.DrawingLabel.Text					= resources.GetString("DrawingLabel.Text");
			this.DrawingLabel.TextAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("DrawingLabel.TextAlign")));
			this.DrawingLabel.Visible				= ((bool)(resources.GetObject("DrawingLabel.Visible")));
			// 
			// PaperLabel
			// 
			this.PaperLabel.AccessibleDescription	= ((string)(resources.GetObject("PaperLabel.AccessibleDescription")));
			this.PaperLabel.AccessibleName			= ((string)(resources.GetObject("PaperLabel.AccessibleName")));
			this.PaperLabel.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("PaperLabel.Anchor")));
			this.PaperLabel.AutoSize				= ((bool)(resources.GetObject("PaperLabel.AutoSize")));
			this.PaperLabel.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("PaperLabel.Dock")));
			this.PaperLabel.Enabled					= ((bool)(resources.GetObject("PaperLabel.Enabled")));
			this.PaperLabel.FlatStyle				= System.Windows.Forms.FlatStyle.System;
			this.PaperLabel.Font					= ((System.Drawing.Font)(resources.GetObject("PaperLabel.Font")));
			this.PaperLabel.Image					= ((System.Drawing.Image)(resources.GetObject("PaperLabel.Image")));
			this.PaperLabel.ImageAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("PaperLabel.ImageAlign")));
			this.PaperLabel.ImageIndex				= ((int)(resources.GetObject("PaperLabel.ImageIndex")));
			this.PaperLabel.ImeMode					= ((System.Windows.Forms.ImeMode)(resources.GetObject("PaperLabel.ImeMode")));
			this.PaperLabel.Location				= ((System.Drawing.Point)(resources.GetObject("PaperLabel.Location")));
			this.PaperLabel.Name					= "PaperLabel";
			this.PaperLabel.RightToLeft				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("PaperLabel.RightToLeft")));
			this.PaperLabel.Size					= ((System.Drawing.Size)(resources.GetObject("PaperLabel.Size")));
			this.PaperLabel.TabIndex				= ((int)(resources.GetObject("PaperLabel.TabIndex")));
			this.PaperLabel.Text					= resources.GetString("PaperLabel.Text");
			this.PaperLabel.TextAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("PaperLabel.TextAlign")));
			this.PaperLabel.Visible					= ((bool)(resources.GetObject("PaperLabel.Visible")));
			// 
			// Help
			// 
			this.Help.AccessibleDescription			= ((string)(resources.GetObject("Help.AccessibleDescription")));
			this.Help.AccessibleName				= ((string)(resources.GetObject("Help.AccessibleName")));
			this.Help.Anchor						= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Help.Anchor")));
			this.Help.BackgroundImage				= ((System.Drawing.Image)(resources.GetObject("Help.BackgroundImage")));
			this.Help.Dock							= ((System.Windows.Forms.DockStyle)(resources.GetObject("Help.Dock")));
			this.Help.Enabled						= ((bool)(resources.GetObject("Help.Enabled")));
			this.Help.FlatStyle						= ((System.Windows.Forms.FlatStyle)(resources.GetObject("Help.FlatStyle")));
			this.Help.Font							= ((System.Drawing.Font)(resources.GetObject("Help.Font")));
			this.Help.Image							= ((System.Drawing.Image)(resources.GetObject("Help.Image")));
			this.Help.ImageAlign					= ((System.Drawing.ContentAlignment)(resources.GetObject("Help.ImageAlign")));
			this.Help.ImageIndex					= ((int)(resources.GetObject("Help.ImageIndex")));
			this.Help.ImeMode						= ((System.Windows.Forms.ImeMode)(resources.GetObject("Help.ImeMode")));
			this.Help.Location						= ((System.Drawing.Point)(resources.GetObject("Help.Location")));
			this.Help.Name							= "Help";
			this.Help.RightToLeft					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("Help.RightToLeft")));
			this.Help.Size							= ((System.Drawing.Size)(resources.GetObject("Help.Size")));
			this.Help.TabIndex						= ((int)(resources.GetObject("Help.TabIndex")));
			this.Help.Text							= resources.GetString("Help.Text");
			this.Help.TextAlign						= ((System.Drawing.ContentAlignment)(resources.GetObject("Help.TextAlign")));
			this.Help.Visible						= ((bool)(resources.GetObject("Help.Visible")));
			this.Help.Click							+= new System.EventHandler(this.OnHelp);
			this.Help.KeyDown						+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);

			// 
			// AddCancelButton
			// 
			this.AddCancelButton.AccessibleDescription	= ((string)(resources.GetObject("AddCancelButton.AccessibleDescription")));
			this.AddCancelButton.AccessibleName			= ((string)(resources.GetObject("AddCancelButton.AccessibleName")));
			this.AddCancelButton.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AddCancelButton.Anchor")));
			this.AddCancelButton.BackgroundImage		= ((System.Drawing.Image)(resources.GetObject("AddCancelButton.BackgroundImage")));
			this.AddCancelButton.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("AddCancelButton.Dock")));
			this.AddCancelButton.Enabled				= ((bool)(resources.GetObject("AddCancelButton.Enabled")));
			this.AddCancelButton.FlatStyle				= ((System.Windows.Forms.FlatStyle)(resources.GetObject("AddCancelButton.FlatStyle")));
			this.AddCancelButton.Font					= ((System.Drawing.Font)(resources.GetObject("AddCancelButton.Font")));
			this.AddCancelButton.Image					= ((System.Drawing.Image)(resources.GetObject("AddCancelButton.Image")));
			this.AddCancelButton.ImageAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("AddCancelButton.ImageAlign")));
			this.AddCancelButton.ImageIndex				= ((int)(resources.GetObject("AddCancelButton.ImageIndex")));
			this.AddCancelButton.ImeMode				= ((System.Windows.Forms.ImeMode)(resources.GetObject("AddCancelButton.ImeMode")));
			this.AddCancelButton.Location				= ((System.Drawing.Point)(resources.GetObject("AddCancelButton.Location")));
			this.AddCancelButton.Name					= "AddCancelButton";
			this.AddCancelButton.RightToLeft			= ((System.Windows.Forms.RightToLeft)(resources.GetObject("AddCancelButton.RightToLeft")));
			this.AddCancelButton.Size					= ((System.Drawing.Size)(resources.GetObject("AddCancelButton.Size")));
			this.AddCancelButton.TabIndex				= ((int)(resources.GetObject("AddCancelButton.TabIndex")));
			this.AddCancelButton.Text					= resources.GetString("AddCancelButton.Text");
			this.AddCancelButton.TextAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("AddCancelButton.TextAlign")));
			this.AddCancelButton.Visible				= ((bool)(resources.GetObject("AddCancelButton.Visible")));
			this.AddCancelButton.Click					+= new System.EventHandler(this.cancelClick);
			this.AddCancelButton.KeyDown				+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// okButton
			// 
			this.okButton.AccessibleDescription		= ((string)(resources.GetObject("okButton.AccessibleDescription")));
			this.okButton.AccessibleName			= ((string)(resources.GetObject("okButton.AccessibleName")));
			this.okButton.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okButton.Anchor")));
			this.okButton.BackgroundImage			= ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
			this.okButton.Dock						= ((System.Windows.Forms.DockStyle)(resources.GetObject("okButton.Dock")));
			this.okButton.Enabled					= ((bool)(resources.GetObject("okButton.Enabled")));
			this.okButton.FlatStyle					= ((System.Windows.Forms.FlatStyle)(resources.GetObject("okButton.FlatStyle")));
			this.okButton.Font						= ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
			this.okButton.Image						= ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
			this.okButton.ImageAlign				= ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
			this.okButton.ImageIndex				= ((int)(resources.GetObject("okButton.ImageIndex")));
			this.okButton.ImeMode					= ((System.Windows.Forms.ImeMode)(resources.GetObject("okButton.ImeMode")));
			this.okButton.Location					= ((System.Drawing.Point)(resources.GetObject("okButton.Location")));
			this.okButton.Name						= "okButton";
			this.okButton.RightToLeft				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("okButton.RightToLeft")));
			this.okButton.Size						= ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
			this.okButton.TabIndex					= ((int)(resources.GetObject("okButton.TabIndex")));
			this.okButton.Text						= resources.GetString("okButton.Text");
			this.okButton.TextAlign					= ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.TextAlign")));
			this.okButton.Visible					= ((bool)(resources.GetObject("okButton.Visible")));
			this.okButton.Click						+= new System.EventHandler(this.ok_click);
			this.okButton.KeyDown					+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// ScaleListEdit
			// 
			this.AcceptButton			= this.okButton;
			this.AccessibleDescription	= ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName			= ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize		= ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll				= ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin		= ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize		= ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage		= ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize				= ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.okButton,
																		   this.AddCancelButton,
																		   this.Help,
																		   this.ScaleNameGroup,
																		   this.ScalePropertiesGroup});
			this.Dock					= ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled				= ((bool)(resources.GetObject("$this.Enabled")));
			this.Font					= ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle		= System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon					= ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode				= ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location				= ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox			= false;
			this.MaximumSize			= ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox			= false;
			this.MinimumSize			= ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name					= "ScaleListEdit";
			this.RightToLeft			= ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar			= false;
			this.SizeGripStyle			= System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition			= ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text					= resources.GetString("$this.Text");
			this.Visible				= ((bool)(resources.GetObject("$this.Visible")));
			this.KeyDown				+= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.ScaleNameGroup.ResumeLayout(false);
			this.ScalePropertiesGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ok_click(object sender, System.EventArgs e)
		{	
			outString = ScaleNameTextBox.Text.Trim();
			// Round-tripping the trimmed name through a temporary DBText returns it as that entity
			// stores it. That stored form is what gets checked and returned.
			DBText dummy = new DBText();
			dummy.TextString = outString;
			outString = dummy.TextString;
			dummy.Dispose();
			if(outString.Length < 1)
			{
				MessageBox.Show(
					mbox1, 
					HostApplicationServices.Current.Product);
				ScaleNameTextBox.Focus();
				return;
			}

			// -1 marks "not parsed". If every format throws, the value stays -1 and fails the
			// check below.
			outNum = outDenom = -1;
			// Formats from Scientific to Fractional are tried in order, and the first one giving a
			// positive value wins. Exceptions from formats that cannot read the text are ignored.
			for(DistanceUnitFormat fmt=DistanceUnitFormat.Scientific; fmt<=DistanceUnitFormat.Fractional; fmt++)
			{
				try
				{
					outNum = Converter.StringToDistance( PaperUnitsTextBox.Text, fmt );
				}catch(System.Exception){}
				if (outNum > 0)
				{
					break;
				}
			}
			for(DistanceUnitFormat fmt=DistanceUnitFormat.Scientific; fmt<=DistanceUnitFormat.Fractional; fmt++)
			{
				try
				{
					outDenom = Converter.StringToDistance( DrawingUnitsTextBox.Text, fmt );
				}catch(System.Exception){};
				if (outDenom > 0)
				{
					break;
				}
			}
			// fuzzyZero also rejects positive values too small to form a usable ratio.
			if (outNum<=0 || outDenom<=0 ||
				ScaleListForm.fuzzyZero(outNum) || ScaleListForm.fuzzyZero(outDenom))
			{
				MessageBox.Show(
					mbox3, 
					HostApplicationServices.Current.Product);
				PaperUnitsTextBox.Focus();
				return;
			}
			
			// A matching existing scale is reported by name, and focus returns to the name box.
			if(ScaleListForm.IsExistingScale(outString, outNum, outDenom ))
			{
				MessageBox.Show(
					ResourceUtil.FormatByLocale(
						typeof(ScaleListStrings), 
						"scaleAlreadyExists",  
						new object[] { outString }), 
					HostApplicationServices.Current.Product);
				ScaleNameTextBox.Focus();
				return;
			}
			// DialogResult is set before Close so that OnFormClosing keeps the results.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cancelClick(object sender, System.EventArgs e)
		{
			outString = "";
			outNum = 0;
			outDenom = 0;
			Close();
		}

		// Only a passing OK sets DialogResult.OK. Any other close, such as the title-bar box after
		// a failed OK, leaves the Cancel results.
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
			{
				outString = "";
				outNum = 0;
				outDenom = 0;
			}
			base.OnFormClosing(e);
		}

		/// <summary>
		/// This handler is attached to the form and every control, so Escape cancels and F1 opens
		/// help wherever focus is.
		/// </summary>
		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Escape:
					cancelClick(sender, e);
					break;
				case Keys.F1:
					OnHelp(sender, e);
					break;
			}
		}

		private void OnHelp(object sender, System.EventArgs e)
		{
			// Opens the help topic keyed to this dialog.
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "EditScaleDialog");
		}
	}
}
