/*
 * Opens ImportDictationDialog and drives it from its Shown handler. OK with an empty file list
 * must leave it open with a Cancel result; then two files are added, the default box is ticked and
 * OK is pressed, after which the chosen files and options are read back. A second dialog is
 * cancelled at once.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DSS.GUIControlLib;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// "Upload to Cloud…": the dialog is read the way HideForm.SelectUploadDialog reads it after
    /// ShowDialog.
    /// </summary>
    public class ImportDictationDialogTests
    {
        /// <summary>
        /// Takes the first control with that name anywhere in the form's tree; indexing an empty
        /// result throws, which fails the test.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ChosenFilesComeBackWithOkAndNothingWithoutFilesOrOnCancel()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ImportDictationDialogTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string first = Path.Combine(folder, "DS400001.DS2");
            string second = Path.Combine(folder, "DS400002.DSS");
            // Description and pattern pairs separated by NUL characters and ended by two, in the
            // Win32 file dialog filter style.
            string filter = "Dictation Files (*.DSS;*.DS2)\x0000*.DSS;*.DS2;\x0000All Files (*.*)\x0000*.*\x0000\x0000";

            using (var dialog = new ImportDictationDialog(string.Empty, string.Empty, filter, IntPtr.Zero))
            {
                dialog.ImportDistination = folder;
                dialog.OriginalDeleteCheck = true;
                bool stayedOpenWithoutFiles = false;
                dialog.Shown += (s, e) =>
                {
                    Find<Button>(dialog, "okButton").PerformClick();
                    // Read right after the first OK: still visible with a Cancel result means OK
                    // was refused without files.
                    stayedOpenWithoutFiles = dialog.Visible && dialog.ImportDialogResult == DialogResult.Cancel;
                    Find<ListBox>(dialog, "fileListBox").Items.AddRange(new object[] { first, second });
                    Find<CheckBox>(dialog, "defaultCheckBox").Checked = true;
                    Find<Button>(dialog, "okButton").PerformClick();
                };
                dialog.ShowDialog();

                Assert.True(stayedOpenWithoutFiles);
                Assert.Equal(DialogResult.OK, dialog.ImportDialogResult);
                // The files come back in the order of the list box.
                Assert.Equal(new[] { first, second }, dialog.FileName);
                Assert.True(dialog.OriginalDeleteCheck);
                Assert.True(dialog.DefaultCheck);
                Assert.Equal(folder, dialog.ImportDistination);
            }

            using (var dialog = new ImportDictationDialog(string.Empty, first, filter, IntPtr.Zero))
            {
                dialog.Shown += (s, e) => Find<Button>(dialog, "cancelButton").PerformClick();
                dialog.ShowDialog();

                Assert.Equal(DialogResult.Cancel, dialog.ImportDialogResult);
            }
            Directory.Delete(folder, true);
        }
    }
}
