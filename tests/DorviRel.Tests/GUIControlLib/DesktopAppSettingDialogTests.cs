/*
 * Points XDG_CONFIG_HOME at a temporary folder and creates the UtilDataManager there. The test
 * then opens DesktopAppSettingDialog, optionally types a data folder and presses OK or Cancel from
 * the Shown handler. It checks that only OK with a changed folder stores it, moves the log folder
 * under it and raises DataFolderChange once. Dispose destroys the manager before restoring the old
 * variable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DorviRel.Utility;
using DSS.GUIControlLib;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// Settings… as HideForm.SettingsTool_Click opens it: a changed data folder is stored and
    /// DataFolderChange lets the program move its log folder.
    /// </summary>
    [Collection("UtilDataManager")]
    public class DesktopAppSettingDialogTests : IDisposable
    {
        /// <summary>
        /// Kept to restore afterwards, since the variable is process-wide and the other tests in
        /// the UtilDataManager collection read it.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelSettings" + Guid.NewGuid().ToString("N"));

        public DesktopAppSettingDialogTests()
        {
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            // Created after the variable is set, so its options are kept under the temporary
            // folder.
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
        }

        public void Dispose()
        {
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        /// <summary>Shows the dialog, types the folder (null leaves it) and presses the button.</summary>
        private static int ShowAndPress(string folder, string button)
        {
            int changes = 0;
            using (var dialog = new DesktopAppSettingDialog(UtilDataManager.GetInstance().OptionManager))
            {
                dialog.DataFolderChange += (s, e) => changes++;
                dialog.DirectRecording = false;
                dialog.InstructionComment = false;
                dialog.Shown += (s, e) =>
                {
                    if (folder != null)
                    {
                        dialog.Controls.Find("dataFolderTextBox", true)[0].Text = folder;
                    }
                    ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
                };
                dialog.ShowDialog();
            }
            return changes;
        }

        [Fact]
        public void ChangedDataFolderIsStoredAndRaisesDataFolderChange()
        {
            string newFolder = Path.Combine(configHome, "Data");
            string before = PathHelper.DataFolder;

            // OK without changes gives no event; Cancel with a new folder gives no event and
            // leaves DataFolder unchanged; OK with it gives one event, DataFolder is Data and
            // LogFolder is Data/Log.
            Assert.Equal(0, ShowAndPress(null, "okButton"));
            Assert.Equal(0, ShowAndPress(newFolder, "cancelButton"));
            Assert.Equal(before, PathHelper.DataFolder);

            Assert.Equal(1, ShowAndPress(newFolder, "okButton"));
            Assert.Equal(newFolder, PathHelper.DataFolder);
            Assert.Equal(Path.Combine(newFolder, "Log"), PathHelper.LogFolder);
        }
    }
}
