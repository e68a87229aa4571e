/*
 * Checks the object scale command on the sample drawing. Each test opens the sample, runs
 * Commands.ObjectScaleCmd with typed selection lines and a script of dialog steps, then reads the
 * saved records through Dialogs.List. The steps are used in order, one each time a dialog waits on
 * top, so the object dialog, the add dialog it opens and the object dialog again each take one
 * step. The expected lists follow from the sample's scales: T1 has 1:1 and 1:50, T2 has 1:50 and
 * 1:100, A1 has 1:1 and 1:100, and A2 has 1:50.
 */
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Xunit;

namespace Autodesk.AutoCAD.ScaleList.Tests
{
    public class ObjectScaleTests
    {
        /// <summary>
        /// Switches the object list to the scales that every selected object shares; the assertions
        /// that follow expect the list to refill as soon as the button is checked.
        /// </summary>
        static void ShowCommon(Form f)
        {
            f.Find<RadioButton>("ShowCommonScalesRadioButton").Checked = true;
        }

        [Fact]
        public void ObjectScaleAddsAndDeletesScales()
        {
            Dialogs.Open();
            // An empty line asks again.
            Dialogs.Run(Commands.ObjectScaleCmd, "\nT1 B2\n",
                f =>
                {
                    // The dialog is open while this runs, so ANNOALLVISIBLE is 1 during the
                    // command; the printed drawing expects 0 again afterwards.
                    Assert.Equal((short)1, Application.GetSystemVariable("ANNOALLVISIBLE"));
                    // The attribute references of B2 count with it: A1 and A2 together share 1:1 and 1:50 with T1.
                    Assert.Equal(new[] { "1:1", "1:100", "1:50" }, f.Items("ObjectScalesListBox"));
                    ShowCommon(f);
                    Assert.Equal(new[] { "1:1", "1:50" }, f.Items("ObjectScalesListBox"));
                    // The add dialog opens on top of this one, so the next step in the script
                    // receives it.
                    f.Press("AddScaleButton");
                },
                add =>
                {
                    // The offer is the drawing's scales minus the ones common to the selection
                    // (1:1 and 1:50), in list order, and it includes the xref scale Site 1:500.
                    Assert.Equal(new[] { "1:2", "1:5", "1:100", "Site 1:500" }, add.Items("AddObjectScalesListBox"));
                    add.Select("AddObjectScalesListBox", "1:5");
                    // OK closes the add dialog, and the object dialog idles on top again for the
                    // third step.
                    add.Press("OK");
                },
                f =>
                {
                    // The delete takes 1:50 from every selected object, and T1 and A2 both had it.
                    f.Select("ObjectScalesListBox", "1:50");
                    f.Press("DeleteScaleButton");
                    f.Press("OK");
                });

            string list = Dialogs.List();
            Assert.Contains("ANNOALLVISIBLE|0\n", list);
            // Added before the delete, so A2 loses 1:50 too; the constant attribute definition of
            // B2's block gets the new scale.
            Assert.Contains("text|T1||1|Room name|1:1|1:5\n", list);
            Assert.Contains("attdef|D1|TITLE|1|Drawn by|1:1|1:5\n", list);
            Assert.Contains("attrib|A1|B2|1|Sheet 1|1:1|1:100|1:5\nattrib|A2|B2|1|Rev A|1:5\n", list);
            // T2 was not selected, so its 1:50 stays.
            Assert.Contains("text|T2||1|Door tag|1:50|1:100\n", list);
        }

        [Fact]
        public void ScaleDeletedAndAddedBackStays()
        {
            Dialogs.Open();
            // T2 starts with 1:50 and 1:100; deleting 1:50 and then adding it back in the same
            // dialog must leave T2 as it was.
            Dialogs.Run(Commands.ObjectScaleCmd, "T2\n",
                f =>
                {
                    f.Select("ObjectScalesListBox", "1:50");
                    f.Press("DeleteScaleButton");
                    f.Press("AddScaleButton");
                },
                add =>
                {
                    // 1:50 is offered again because the pending delete has already taken it off
                    // T2's list.
                    add.Select("AddObjectScalesListBox", "1:50");
                    add.Press("OK");
                },
                f =>
                {
                    Assert.Equal(new[] { "1:100", "1:50" }, f.Items("ObjectScalesListBox"));
                    f.Press("OK");
                });

            // The saved record matches the sample, so the delete and the add cancel out.
            Assert.Contains("text|T2||1|Door tag|1:50|1:100\n", Dialogs.List());
        }

        [Fact]
        public void SubSelectedAttributeKeepsItsLastScale()
        {
            Dialogs.Open();
            // B2.2 picks only B2's attribute A2, whose single scale is 1:50; the listed scales
            // lack A1's 1:1, which shows that A1 is not in the selection.
            Dialogs.Run(Commands.ObjectScaleCmd, "B2.2 T2\n",
                f =>
                {
                    Assert.Equal(new[] { "1:100", "1:50" }, f.Items("ObjectScalesListBox"));
                    ShowCommon(f);
                    Assert.Equal(new[] { "1:50" }, f.Items("ObjectScalesListBox"));
                    // For 1:50 the text reads one paper unit to 50 drawing units.
                    Assert.Equal("1 paper unit = 50 drawing units", f.Find<TextBox>("ObjectScaleDescTextBox").Text);
                    // Delete is off while every listed scale is selected.
                    Assert.False(f.Find<Button>("DeleteScaleButton").Enabled);
                    // With all scales shown, 1:100 is listed but not selected, so Delete can be
                    // pressed.
                    f.Find<RadioButton>("ShowAllScalesRadioButton").Checked = true;
                    f.Select("ObjectScalesListBox", "1:50");
                    f.Press("DeleteScaleButton");
                    f.Press("OK");
                });

            string list = Dialogs.List();
            // Deleting 1:50 would leave A2 without a scale, so A2 keeps it while T2 loses it.
            Assert.Contains("text|T2||1|Door tag|1:100\n", list);
            Assert.Contains("attrib|A1|B2|1|Sheet 1|1:1|1:100\nattrib|A2|B2|1|Rev A|1:50\n", list);
        }

        [Fact]
        public void NoDialogWithoutAnnotativeObjectsOrOnALockedLayer()
        {
            Dialogs.Open();
            // T3 has no annotative scale, so only a message box appears, and its OK is the single
            // step.
            Dialogs.Run(Commands.ObjectScaleCmd, "T3\n",
                Dialogs.Answer("No annotative objects were selected.", DialogResult.OK));
            Dialogs.Run(Commands.ObjectScaleCmd, "T1\ncancel\n",
                f => f.Press("Cancel"));
            // Cancelling at the selection prompt opens no dialog: the script has no steps, and Run
            // fails if a dialog is left open.
            Dialogs.Run(Commands.ObjectScaleCmd, "cancel\n");
            string unchanged = Dialogs.List();
            // None of the three runs changed the drawing or left ANNOALLVISIBLE raised.
            Assert.Contains("ANNOALLVISIBLE|0\n", unchanged);

            // With the changed layer line, T1 sits on a locked layer, and the command must end
            // without any dialog.
            Dialogs.Open("layer|0|0", "layer|1|0");
            Dialogs.Run(Commands.ObjectScaleCmd, "T1\n");
            // The listing differs from the earlier one only in the replaced layer line.
            Assert.Equal(unchanged.Replace("layer|0|0", "layer|1|0"), Dialogs.List());
        }
    }
}
