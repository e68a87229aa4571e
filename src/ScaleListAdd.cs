/*
 * Lets the user add back a scale that is in the default scale list but missing from
 * ScaleListForm's current list, optionally editing its name and values. The constructor stores the
 * measurement, finds those missing scales into shared static parallel lists and fills the combo
 * box with them. Picking a name copies its stored numerator and denominator into the two text
 * boxes. OK checks the name and values step by step and closes with DialogResult.OK only if every
 * check passes. Every other way of closing resets outString, outNum and outDenom, which the caller
 * reads once the dialog has closed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.Globalization;
using Autodesk.AutoCAD.Internal;
using System.Resources;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.ScaleList
{
    public class ScaleListAdd : System.Windows.Forms.Form
    {
        #region Public fields

        /// <summary>
        /// Number of leading entries in the three deleted-scale lists that the latest
        /// AddDeletedScalesToComboBox call filled. It is reset to 0 each time a dialog is built.
        /// </summary>
        public static int scaleCountDeleted = 0;

        #endregion

        #region Private Fields

        /// <summary>
        /// These three static lists are parallel: index i holds the name, numerator and denominator
        /// of the same scale. Combo box index i maps to index i here.
        /// </summary>
        public static List<string> mScaleStrDeletedList = new List<string>();
        public static List<double> mScaleNumDeletedList = new List<double>();
        public static List<double> mScaleDenomDeletedList = new List<double>();
        /// <summary>
        /// The constructor replaces this with the caller's list when that list is non-empty.
        /// Otherwise it stays empty and the xref name check in ok_click is skipped.
        /// </summary>
        readonly private List<string> xrefScaleList = new List<string>();
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label equalsLabel;
        private System.Windows.Forms.Button AddCancelButton;
        private string mbox1;
        private string mbox3;
        /// <summary>
        /// Passed to getDefaultScaleList, so it must be set before AddDeletedScalesToComboBox runs,
        /// as the constructor does.
        /// </summary>
        private int mMeasurement;
        /// <summary>
        /// The three output fields keep the last validated name, numerator and denominator only
        /// when the dialog closes with DialogResult.OK.
        /// </summary>
        public string outString;
        public double outNum = 0.0;
        public double outDenom = 0.0;
        private System.Windows.Forms.TextBox PaperUnitsTextBox;
        private System.Windows.Forms.TextBox DrawingUnitsTextBox;
        private System.Windows.Forms.GroupBox ScaleNameGroup;
        private System.Windows.Forms.GroupBox ScalePropertiesGroup;
        private System.Windows.Forms.Label DrawingLabel;
        private System.Windows.Forms.Label PaperLabel;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.ComboBox ScaleNameComboBox;
        private System.Windows.Forms.Button Help;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Construct

        public ScaleListAdd(List<string> xrefScales, int measurement)
        {
            // Windows Forms Designer support
            InitializeComponent();

            // Resource Manager
            ResourceManager rm = new ResourceManager(typeof(ScaleListStrings));
            // mbox1 is shown for an empty name and mbox3 for numbers that fail to parse or are not
            // positive.
            mbox1 = rm.GetString("$this.mbox1");
            mbox3 = rm.GetString("$this.mbox3");
            mMeasurement = measurement;

            AddDeletedScalesToComboBox();

            // Set the output string and numbers for those scales that get
            // added/renamed
            outString = "";
            outNum = 0.0;
            outDenom = 0.0;

            // A null xrefScales throws here.
            if (xrefScales.Count > 0)
            {
               this.xrefScaleList = xrefScales;
            }
        }
        #endregion

        #region Public methods

        protected override void Dispose( bool disposing )
        {
            if( disposing ) {
                if (components != null) 
                {
                    components.Dispose();
                }
            } 
            base.Dispose( disposing );
        }
        #endregion

        #region Private methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleListAdd));
            this.PaperUnitsTextBox = new System.Windows.Forms.TextBox();
            this.DrawingUnitsTextBox = new System.Windows.Forms.TextBox();
            this.ScaleNameGroup = new System.Windows.Forms.GroupBox();
            this.ScaleNameComboBox = new System.Windows.Forms.ComboBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.ScalePropertiesGroup = new System.Windows.Forms.GroupBox();
            this.equalsLabel = new System.Windows.Forms.Label();
            this.DrawingLabel = new System.Windows.Forms.Label();
            this.PaperLabel = new System.Windows.Forms.Label();
            this.Help = new System.Windows.Forms.Button();
            this.AddCancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.ScaleNameGroup.SuspendLayout();
            this.ScalePropertiesGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // PaperUnitsTextBox
            // 
            resources.ApplyResources(this.PaperUnitsTextBox, "PaperUnitsTextBox");
            this.PaperUnitsTextBox.Name = "PaperUnitsTextBox";
            this.PaperUnitsTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // DrawingUnitsTextBox
            // 
            resources.ApplyResources(this.DrawingUnitsTextBox, "DrawingUnitsTextBox");
            this.DrawingUnitsTextBox.Name = "DrawingUnitsTextBox";
            this.DrawingUnitsTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // ScaleNameGroup
            // 
            this.ScaleNameGroup.Controls.Add(this.ScaleNameComboBox);
            this.ScaleNameGroup.Controls.Add(this.NameLabel);
            this.ScaleNameGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.ScaleNameGroup, "ScaleNameGroup");
            this.ScaleNameGroup.Name = "ScaleNameGroup";
            this.ScaleNameGroup.TabStop = false;
            // 
            // ScaleNameComboBox
            // 
            resources.ApplyResources(this.ScaleNameComboBox, "ScaleNameComboBox");
            this.ScaleNameComboBox.Name = "ScaleNameComboBox";
            this.ScaleNameComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.ScaleNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // NameLabel
            // 
            this.NameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.Name = "NameLabel";
            // 
            // ScalePropertiesGroup
            // 
            this.ScalePropertiesGroup.Controls.Add(this.equalsLabel);
            this.ScalePropertiesGroup.Controls.Add(this.DrawingLabel);
            this.ScalePropertiesGroup.Controls.Add(this.PaperLabel);
            this.ScalePropertiesGroup.Controls.Add(this.DrawingUnitsTextBox);
            this.ScalePropertiesGroup.Controls.Add(this.PaperUnitsTextBox);
            this.ScalePropertiesGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.ScalePropertiesGroup, "ScalePropertiesGroup");
            this.ScalePropertiesGroup.Name = "ScalePropertiesGroup";
            this.ScalePropertiesGroup.TabStop = false;
            // 
            // equalsLabel
            // 
            this.equalsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.equalsLabel, "equalsLabel");
            this.equalsLabel.Name = "equalsLabel";
            // 
            // DrawingLabel
            // 
            this.DrawingLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.DrawingLabel, "DrawingLabel");
            this.DrawingLabel.Name = "DrawingLabel";
            // 
            // PaperLabel
            // 
            this.PaperLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.PaperLabel, "PaperLabel");
            this.PaperLabel.Name = "PaperLabel";
            // 
            // Help
            // 
            resources.ApplyResources(this.Help, "Help");
            this.Help.Name = "Help";
            this.Help.Click += new System.EventHandler(this.OnHelp);
            this.Help.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // AddCancelButton
            // 
            resources.ApplyResources(this.AddCancelButton, "AddCancelButton");
            this.AddCancelButton.Name = "AddCancelButton";
            this.AddCancelButton.Click += new System.EventHandler(this.cancelClick);
            this.AddCancelButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.ok_click);
            this.okButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // ScaleListAdd
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.AddCancelButton);
            this.Controls.Add(this.Help);
            this.Controls.Add(this.ScaleNameGroup);
            this.Controls.Add(this.ScalePropertiesGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScaleListAdd";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.ScaleNameGroup.ResumeLayout(false);
            this.ScalePropertiesGroup.ResumeLayout(false);
            this.ScalePropertiesGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        // Show the scales properties according to the name selection
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // This works because the combo items were added in the same order as the deleted
            // lists, so the selected index also indexes mScaleNumDeletedList and
            // mScaleDenomDeletedList.
            int index = this.ScaleNameComboBox.SelectedIndex;

            this.PaperUnitsTextBox.Text = mScaleNumDeletedList[index].ToString(CultureInfo.InvariantCulture);
            this.DrawingUnitsTextBox.Text = mScaleDenomDeletedList[index].ToString(CultureInfo.InvariantCulture);
        }

        // Add the deleted scales to the combobox
        private void AddDeletedScalesToComboBox()
        {
            // Entries are inserted from index 0 on each call, so only the first scaleCountDeleted
            // entries of each static list belong to this call.
            scaleCountDeleted = 0;
            int scaleCount;
            List<string> tempStrList = new List<string>();
            List<double> tempNumList = new List<double>();
            List<double> tempDenomList = new List<double>();
            // The one-element array carries back the number of default scales that
            // getDefaultScaleList wrote into the three temp lists.
            int[] arg = new int[1];
            Autodesk.AutoCAD.Internal.ScaleListHelpers.getDefaultScaleList(true, this.mMeasurement, tempStrList, tempNumList,
                tempDenomList, arg);
            scaleCount = arg[0];

            // Store all the deleted scales in a temporary list and then insert it into the normal 
            // Scale List Data structure
            for (int i = 0; i < scaleCount; i++)
            {
                int j;
                // Linear search with case-sensitive string.Equals against ScaleListForm's current
                // names. If a default "1:2" is found, j stops early and the scale is skipped. If
                // it is not found, j reaches ScaleListForm.scaleCount and the scale counts as
                // deleted.
                for (j = 0; j < ScaleListForm.scaleCount; j++)
                {
                    if (tempStrList[i].Equals(ScaleListForm.mScaleStrList[j]))
                        break;
                }

                // If this entry in templist is not present in the original list
                if (j == ScaleListForm.scaleCount)
                {
                    // The Insert calls keep the same position in all three lists, so their entries
                    // stay aligned.
                    mScaleStrDeletedList.Insert(scaleCountDeleted, tempStrList[i]);
                    mScaleNumDeletedList.Insert(scaleCountDeleted, tempNumList[i]);
                    mScaleDenomDeletedList.Insert(scaleCountDeleted, tempDenomList[i]);
                    scaleCountDeleted++;
                }
            }

            for (int i = 0; i < scaleCountDeleted; i++)
                this.ScaleNameComboBox.Items.Add(mScaleStrDeletedList[i]);
        }

        // Called when "OK" is clicked
        private void ok_click(object sender, EventArgs e)
        {
            // Get the string in the ScaleComboBox & the scale data
            this.outString = this.ScaleNameComboBox.Text.Trim();
            // The trimmed name is set on a temporary DBText and read back, so outString holds
            // whatever form TextString returns. The object is disposed right after.
            DBText text = new DBText();
            text.TextString = this.outString;
            outString = text.TextString;
            text.Dispose();

            // Check for NULL string
            if (this.outString.Length < 1)
            {
                MessageBox.Show(mbox1,
                    HostApplicationServices.Current.Product);
                this.ScaleNameComboBox.Focus();
                return;
            }

            if (this.xrefScaleList.Count > 0)
            {
                for (int i = 0; i < this.xrefScaleList.Count; i++)
                {
                    string scaleName = this.xrefScaleList[i];

                    // The case-insensitive compare means a typed "scale a" collides with an xref
                    // scale named "Scale A".
                    if (string.Compare(scaleName, this.outString, true) == 0)
                    {
                        MessageBox.Show(ResourceUtil.FormatByLocale(typeof(ScaleListStrings), "IDS_XREF_SCALE_MSG",
                                       this.outString),
                                       HostApplicationServices.Current.Product,
                                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.ScaleNameComboBox.Focus();
                        // Selects the name text so the user can type a replacement straight away.
                        this.ScaleNameComboBox.Select(0, 99);
                        return;
                    }
                }
            }

            // Check for the valid scale towards converting the scale from
            // strings to numbers. If valid, outNum and 
            // outDenom will have scale values
            this.outNum = this.outDenom = -1.0;
            // Both values start at -1, so text that no format can parse stays negative and fails
            // the check below. Each DistanceUnitFormat from Scientific through Fractional is tried
            // in enum order, and the first positive result wins. Exceptions are swallowed so
            // parsing moves on to the next format. If nothing is positive, the value left is the
            // last format's result, or -1 if every format threw.
            for (DistanceUnitFormat unit = DistanceUnitFormat.Scientific; unit <= DistanceUnitFormat.Fractional;
                                                                              unit++ )
            {
                try
                {
                    this.outNum = Converter.StringToDistance(PaperUnitsTextBox.Text, unit);
                }
                catch (System.Exception)
                {
                }
                if (this.outNum > 0.0)
                    break;
            }
            for (DistanceUnitFormat unit = DistanceUnitFormat.Scientific; unit <= DistanceUnitFormat.Fractional;
                                                                              unit++ )
            {
                try
                {
                    this.outDenom = Converter.StringToDistance(this.DrawingUnitsTextBox.Text, unit);
                }
                catch (System.Exception)
                {
                }
                if (this.outDenom > 0.0)
                    break;
            }

            // fuzzyZero also rejects tiny positive values that passed the greater-than-zero tests.
            if (this.outNum <= 0.0 || this.outDenom <= 0.0 || ScaleListForm.fuzzyZero(this.outNum) ||
                ScaleListForm.fuzzyZero(this.outDenom))
            {
                MessageBox.Show(mbox3,
                    HostApplicationServices.Current.Product);
                this.PaperUnitsTextBox.Focus();
                return;
            }

            // Check if the scale is a referenced one, which may not be overwritten
            if (ScaleListForm.IsReferencedScale(this.outString,
                                       this.outNum,
                                       this.outDenom))
            {
                MessageBox.Show(ResourceUtil.FormatByLocale(typeof(ScaleListStrings), "IDS_REFERENCED_SCALE_MSG",
                                                            this.outString),
                    HostApplicationServices.Current.Product,MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.ScaleNameComboBox.Focus();
                this.ScaleNameComboBox.Select(0, 99);
                return;
            }

            // Check for the the entry is a currently existing one in the template and then
            // check whether the user wishes to overwrite it or not
            if (ScaleListForm.IsExistingScale(this.outString, 
                                    this.outNum, 
                                    this.outDenom)
               )
            {

                // Answering anything but Yes keeps the dialog open with outNum and outDenom set.
                // They are cleared later if the dialog closes any way other than a passing OK.
                DialogResult choice =
                         MessageBox.Show(ResourceUtil.FormatByLocale(typeof(ScaleListStrings), "$this.mbox2",
                                                                     this.outString),
                    HostApplicationServices.Current.Product, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice != DialogResult.Yes)
                {
                    this.ScaleNameComboBox.Focus();
                    this.ScaleNameComboBox.Select(0, 99);
                    return;
                }
            }
            // if all checks pass, close the dialog
            DialogResult = DialogResult.OK;
            Close();
        }

        // Called when "CANCEL" is clicked.
        private void cancelClick(object sender, EventArgs e)
        {
            // A failed OK attempt can leave outNum and outDenom set, so Cancel clears all three.
            // The output fields are what tell the two paths apart.
            outString = "";
            outNum = 0.0;
            outDenom = 0.0;
            Close();
        }

        // Only a passing OK sets DialogResult.OK. Any other close, such as the title-bar box after
        // a failed OK, leaves the Cancel results.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                outString = "";
                outNum = 0.0;
                outDenom = 0.0;
            }
            base.OnFormClosing(e);
        }

        // Handle help & cancel buttons
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // The form sets no CancelButton, so Escape is handled here on every control and on the
            // form itself, all routed through cancelClick. F1 goes to the same help call as the
            // Help button.
            switch(e.KeyCode)
            {
            case Keys.Escape:
                this.cancelClick(sender, e);
                break;
            case Keys.F1:
                this.OnHelp(sender, e);
                break;
            }
        }
        
        // Call help
        private void OnHelp(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "AddScaleDialog");
        }
        #endregion
    }
}
