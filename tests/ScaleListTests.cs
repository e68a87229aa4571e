/*
 * Checks the scale list editor, its add and edit dialogs, and the default scale list editor. Every
 * test reopens the sample drawing and scripts one step for each time a dialog waits on top. A
 * message box raised by a failed OK takes its own step, and after it the add or edit dialog is
 * back on top for the next step. The results are read from the printed drawing and the default
 * list; in the sample, 1:2 is the current scale and Site 1:500 comes from an external reference.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.AutoCAD.ScaleList.Tests
{
    public class ScaleListTests
    {
        /// <summary>
        /// These are the sample's scale records as the list prints them: name, paper units and
        /// drawing units, then a current or xref flag.
        /// </summary>
        const string SampleScales = "scale|1:1|1|1\nscale|1:2|1|2|current\nscale|1:5|1|5\nscale|1:50|1|50\nscale|1:100|1|100\nscale|Site 1:500|1|500|xref\n";

        /// <summary>
        /// The add dialog takes the name in a combo box and the edit dialog in a text box, so the
        /// caller names that control. When a check fails on OK, the message box that opens is the
        /// next step in the script.
        /// </summary>
        static void SetScale(Form dialog, string nameBox, string name, string paper, string drawing)
        {
            dialog.Find<Control>(nameBox).Text = name;
            dialog.Find<TextBox>("PaperUnitsTextBox").Text = paper;
            dialog.Find<TextBox>("DrawingUnitsTextBox").Text = drawing;
            dialog.Press("okButton");
        }

        static void Add(Form add, string name, string paper, string drawing)
        {
            SetScale(add, "ScaleNameComboBox", name, paper, drawing);
        }

        static void Edit(Form edit, string name, string paper, string drawing)
        {
            SetScale(edit, "ScaleNameTextBox", name, paper, drawing);
        }

        [Fact]
        public void ScaleListEditSavesAddedEditedAndDeletedScales()
        {
            Dialogs.Open();
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f => { f.Select("ScaleListBox", "1:5"); f.Press("DeleteButton"); f.Press("AddButton"); },
                add => Add(add, "Detail", "1", "10"),
                f => { f.Select("ScaleListBox", "1:50"); f.Press("EditButton"); },
                edit => Edit(edit, "Fifty", "1", "50"),
                f => f.Press("OK"));

            string list = Dialogs.List();
            // The kept scales keep their places and the renamed 1:50 stays in its slot. The
            // deleted 1:5 is gone, and the added Detail follows Site 1:500 just before the first
            // text record.
            Assert.Contains("scale|1:1|1|1\nscale|1:2|1|2|current\nscale|Fifty|1|50\nscale|1:100|1|100\nscale|Site 1:500|1|500|xref\nscale|Detail|1|10\ntext", list);
            // The renamed scale stays on the objects that carry it.
            Assert.Contains("text|T1||1|Room name|1:1|Fifty\ntext|T2||1|Door tag|Fifty|1:100\n", list);
        }

        [Fact]
        public void CancelChangesNothing()
        {
            Dialogs.Open();
            string before = Dialogs.List();
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f => { f.Select("ScaleListBox", "1:5"); f.Press("DeleteButton"); f.Press("AddButton"); },
                add => Add(add, "Detail", "1", "10"),
                f => f.Press("Cancel"));

            // Cancel drops both the delete and the add, so the whole printout is identical to the
            // one taken before.
            Assert.Equal(before, Dialogs.List());
        }

        [Fact]
        public void DefaultScaleListIsSaved()
        {
            // The sample has MEASUREMENT 1; switching it to 0 makes the printout show the imperial
            // default list that the command edits.
            Dialogs.Open("MEASUREMENT|1", "MEASUREMENT|0");
            Dialogs.Run(() => Commands.DefaultScaleListEditCmd(0), "",
                f =>
                {
                    // These are the stub's imperial defaults, in their stored order.
                    Assert.Equal(new[] { "1:1", "1/16\" = 1'-0\"", "1/8\" = 1'-0\"", "1/4\" = 1'-0\"", "1/2\" = 1'-0\"", "1\" = 1'-0\"" }, f.Items("ScaleListBox"));
                    // Nothing is referenced in the default list, though the drawing uses 1:1.
                    f.Select("ScaleListBox", "1:1", "1/16\" = 1'-0\"");
                    f.Press("DeleteButton");
                    f.Press("AddButton");
                },
                add => Add(add, "3\" = 1'-0\"", "3\"", "1'"),
                f => f.Press("OK"));

            string list = Dialogs.List();
            // The units 3" and 1' are read as distances in inches, so they are saved as 3 and 1 ×
            // 12 = 12.
            Assert.Contains("default|1/8\" = 1'-0\"|0.125|12\ndefault|1/4\" = 1'-0\"|0.25|12\ndefault|1/2\" = 1'-0\"|0.5|12\ndefault|1\" = 1'-0\"|1|12\ndefault|3\" = 1'-0\"|3|12\n", list);
            // 1:1 was deleted from the defaults even though the drawing itself uses 1:1.
            Assert.DoesNotContain("default|1:1|", list);
            // Editing the defaults leaves the drawing's own scales untouched.
            Assert.Contains(SampleScales, list);
        }

        [Fact]
        public void AddOffersTheDefaultScalesTheDrawingLacks()
        {
            Dialogs.Open();
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f => f.Press("AddButton"),
                add =>
                {
                    ComboBox names = add.Find<ComboBox>("ScaleNameComboBox");
                    // The offer is the metric defaults (the sample has MEASUREMENT 1) minus the
                    // drawing's own 1:1, 1:2, 1:5, 1:50 and 1:100, which leaves 1:10, 1:20 and
                    // 2:1.
                    Assert.Equal(new object[] { "1:10", "1:20", "2:1" }, names.Items.Cast<object>());
                    // Choosing 2:1 fills in its default units, 2 and 1.
                    names.SelectedIndex = 2;
                    Assert.Equal("2", add.Find<TextBox>("PaperUnitsTextBox").Text);
                    Assert.Equal("1", add.Find<TextBox>("DrawingUnitsTextBox").Text);
                    add.Press("okButton");
                },
                f =>
                {
                    // The new 2:1 goes to the end, and Site 1:500 stays off the list.
                    Assert.Equal(new[] { "1:1", "1:2", "1:5", "1:50", "1:100", "2:1" }, f.Items("ScaleListBox"));
                    // The unit words follow the numbers: 2 takes "units" and 1 takes "unit".
                    Assert.Equal("2 paper units = 1 drawing unit", f.Find<TextBox>("ScaleDescTextBox").Text);
                    f.Press("Cancel");
                });
        }

        [Fact]
        public void AddChecksTheScaleInOrder()
        {
            Dialogs.Open();
            // In the failing entries, " " is a blank name, "site 1:500" differs from the xref
            // scale only in case, "x" is not a number, 1e-12 gets the same message as zero, and
            // 1:2 with units 1 and 3 is the current scale with other units.
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f => f.Press("AddButton"),
                // Each entry breaks its rule and every later one: the first rule in order speaks.
                add => Add(add, " ", "x", "0"),
                Dialogs.Answer("Enter a scale name.", DialogResult.OK),
                add => Add(add, "site 1:500", "x", "0"),
                Dialogs.Answer("The scale \"site 1:500\" comes from an external reference.", DialogResult.OK),
                add => Add(add, "1:2", "1", "x"),
                Dialogs.Answer("Enter numbers greater than zero", DialogResult.OK),
                add => Add(add, "1:2", "1", "1e-12"),
                Dialogs.Answer("Enter numbers greater than zero", DialogResult.OK),
                add => Add(add, "1:2", "1", "3"),
                Dialogs.Answer("The scale \"1:2\" is in use", DialogResult.OK),
                // Closed after a failed OK, the dialog leaves the list as it was.
                add => add.Close(),
                f => f.Press("AddButton"),
                // A referenced scale with its own units may be overwritten, after the question.
                add => Add(add, "1:2", "1", "2"),
                Dialogs.Answer("A scale named \"1:2\" already exists. Do you want to replace it?", DialogResult.No),
                add => Add(add, "1:5", "1", "4"),
                Dialogs.Answer("A scale named \"1:5\" already exists. Do you want to replace it?", DialogResult.Yes),
                f =>
                {
                    // The No left 1:2 alone and the Yes replaced 1:5 in place, so no name was
                    // added.
                    Assert.Equal(new[] { "1:1", "1:2", "1:5", "1:50", "1:100" }, f.Items("ScaleListBox"));
                    // The selected 1:5 now describes its new units, 1 and 4.
                    Assert.Equal("1 paper unit = 4 drawing units", f.Find<TextBox>("ScaleDescTextBox").Text);
                    f.Press("OK");
                });

            // 1:2 keeps its units and its current flag, and 1:5 is saved as 1 to 4.
            Assert.Contains("scale|1:2|1|2|current\nscale|1:5|1|4\n", Dialogs.List());
        }

        [Fact]
        public void EditChecksTheScale()
        {
            Dialogs.Open();
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f => { f.Select("ScaleListBox", "1:2"); f.Press("EditButton"); },
                edit =>
                {
                    // The current scale is referenced: its units are locked.
                    Assert.False(edit.Find<TextBox>("PaperUnitsTextBox").Enabled);
                    Assert.False(edit.Find<TextBox>("DrawingUnitsTextBox").Enabled);
                    // An empty name fails first, before the other checks.
                    Edit(edit, "", "1", "2");
                },
                Dialogs.Answer("Enter a scale name.", DialogResult.OK),
                edit => Edit(edit, "1:5", "1", "2"),
                Dialogs.Answer("A scale named \"1:5\" already exists. Enter another name.", DialogResult.OK),
                edit => edit.Close(),
                f =>
                {
                    // Close leaves the list as it was and 1:2 still selected, so Edit opens 1:2
                    // again.
                    Assert.Equal(new[] { "1:1", "1:2", "1:5", "1:50", "1:100" }, f.Items("ScaleListBox"));
                    f.Press("EditButton");
                },
                // Its own name, in another case, is no other entry's.
                edit => Edit(edit, "Half", "1", "2"),
                f => { f.Select("ScaleListBox", "1:5"); f.Press("EditButton"); },
                edit =>
                {
                    // No object carries 1:5 and it is not current, so its units can be edited.
                    Assert.True(edit.Find<TextBox>("PaperUnitsTextBox").Enabled);
                    // "half" clashes with "Half", so names are compared without regard to case.
                    Edit(edit, "half", "1", "5");
                },
                Dialogs.Answer("A scale named \"half\" already exists.", DialogResult.OK),
                edit => Edit(edit, "1:5", "0", "5"),
                Dialogs.Answer("Enter numbers greater than zero", DialogResult.OK),
                edit => Edit(edit, "1:5", "1'", "6 1/2"),
                f =>
                {
                    // 1' is read as 12 and 6 1/2 as 6.5, which gives the description below.
                    Assert.Equal(new[] { "1:1", "Half", "1:5", "1:50", "1:100" }, f.Items("ScaleListBox"));
                    Assert.Equal("12 paper units = 6.5 drawing units", f.Find<TextBox>("ScaleDescTextBox").Text);
                    f.Press("OK");
                });

            // The renamed Half keeps the current flag that 1:2 had.
            Assert.Contains("scale|1:1|1|1\nscale|Half|1|2|current\nscale|1:5|12|6.5\n", Dialogs.List());
        }

        [Fact]
        public void DeleteKeepsReferencedScales()
        {
            Dialogs.Open();
            Dialogs.Run(Commands.ScaleListEditCmd, "",
                f =>
                {
                    // The xref scale is not listed for editing.
                    Assert.Equal(new[] { "1:1", "1:2", "1:5", "1:50", "1:100" }, f.Items("ScaleListBox"));
                    // 1:2 is current and 1:100 is carried by T2 and A1, so of these three only 1:5
                    // can be deleted.
                    f.Select("ScaleListBox", "1:2", "1:5", "1:100");
                    f.Press("DeleteButton");
                },
                Dialogs.Answer("These scales are in use and were not deleted: 1:2, 1:100", DialogResult.OK),
                f =>
                {
                    // The scales that were kept stay selected in place, and only 1:5 is gone.
                    Assert.Equal(new[] { "1:1", "1:2", "1:50", "1:100" }, f.Items("ScaleListBox"));
                    f.Press("OK");
                });

            // With 1:5 gone from the saved records, 1:50 now follows 1:2.
            Assert.Contains("scale|1:2|1|2|current\nscale|1:50|1|50\n", Dialogs.List());
        }
    }
}
