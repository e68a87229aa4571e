/*
 * Defines the AutoCAD scale list commands. scalelistedit opens the scale list dialog in
 * non-default mode with the drawing's MEASUREMENT value, and DefaultScaleListEditCmd opens it in
 * default mode with a value the caller passes in. objectscale hands off to a native routine when
 * the command-line interface is active. Otherwise it sets ANNOALLVISIBLE to 1 for the duration,
 * uses the pickfirst set or prompts for objects, and shows the object scale dialog if the form
 * asks for it. It then puts ANNOALLVISIBLE back.
 */
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ScaleList
{
    public class Commands
    {
        [CommandMethod("ScaleListCommands", "scalelistedit", "scalelistedit", CommandFlags.Modal)]
        static public void ScaleListEditCmd()
        {
            // The system variable comes back as a boxed short, so it is unboxed as short before
            // widening to int; unboxing straight to int would throw.
            int measurement = (short)Application.GetSystemVariable("MEASUREMENT");
            ScaleListForm form = new ScaleListForm(false, measurement);
            Application.ShowModalDialog(form);
        }

        static public void DefaultScaleListEditCmd(int measurement)
        {
            ScaleListForm form = new ScaleListForm(true, measurement);
            Application.ShowModalDialog(form);
        }

        [DllImport("AcApp.arx", EntryPoint = "objectScale")]
        extern private static void objectScale();


        [CommandMethod("ScaleListCommands", "objectscale", "objectscale", CommandFlags.Modal | CommandFlags.UsePickSet | CommandFlags.Redraw)]
        static public void ObjectScaleCmd()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            if (editor.UseCommandLineInterface)
            {
                // for command line
                objectScale();
                return;
            }
            
            short annoAllVisible = (short)Application.GetSystemVariable("ANNOALLVISIBLE");
            bool setAnnoAllVisible = false;
            // Only a value of 0 is changed, and the flag records that it must be restored on each
            // exit path below.
            if ( annoAllVisible == 0)
            {
                setAnnoAllVisible = true;
                Application.SetSystemVariable("ANNOALLVISIBLE", (short)1);
            }

            SelectionSet sSetToUse;

            // A non-empty pickfirst set is used as is, so the user is not prompted.
            PromptSelectionResult pPresult = editor.SelectImplied();
            if (pPresult.Status == PromptStatus.OK && pPresult.Value.Count > 0)
                sSetToUse = pPresult.Value;
            else
            {
                PromptSelectionOptions selectOption = new PromptSelectionOptions();
                selectOption.AllowSubSelections = true;
                selectOption.MessageForAdding = ScaleListStrings.GetString("IDS_SELECT_ANNOTATIVE_OBJECTS");
                selectOption.RejectObjectsFromNonCurrentSpace = true;
                selectOption.RejectObjectsOnLockedLayers = true;
                // Keeps prompting until the user either selects objects or cancels; any other
                // prompt status asks again.
                while ((pPresult = editor.GetSelection(selectOption)).Status != PromptStatus.Cancel && pPresult.Status != PromptStatus.OK)
                    ;
                if (pPresult.Status == PromptStatus.Cancel)
                {
                    if (setAnnoAllVisible)
                    {
                        Application.SetSystemVariable("ANNOALLVISIBLE", annoAllVisible);
                    }

                    return;
                }
                else
                    sSetToUse = pPresult.Value;
            }

            ObjectScaleListForm form = new ObjectScaleListForm(sSetToUse);
            // The form decides in its constructor whether the dialog is needed for this selection.
            if (form.bInvokeDialog)
            {
                Application.ShowModalDialog(form);
            }

            if (setAnnoAllVisible)
            {
                Application.SetSystemVariable("ANNOALLVISIBLE", annoAllVisible);
            }
        }

    }
}
