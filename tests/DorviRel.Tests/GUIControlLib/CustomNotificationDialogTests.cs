/*
 * Shows CustomNotificationDialog with a firmware description XML and an XSL sheet, and from its
 * Shown handler opens the details, captures the description text and presses Yes or No. The test
 * checks that the button pressed becomes the ShowDialog result and that the shown text carries the
 * description with no markup left.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DSS.GUIControlLib;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// The firmware update question of HideForm.PreFirmwareUpdate: the description from the
    /// firmware feed, turned into text by the shipped style sheet, and Yes or No as the answer.
    /// </summary>
    public class CustomNotificationDialogTests
    {
        private static DialogResult Answer(string button, out string description)
        {
            // Both paths are relative to the test output directory, so moving the feed or the
            // sheet breaks the test.
            string descriptionPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "UpdateManager", "Feeds", "firmware", "DS9500_V0200.xml");
            string sheetPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorviRel", "UpdateService", "RSSCore.xsl");
            string shown = null;
            using (var notification = new CustomNotificationDialog("Update DS-9500 to 2.0?", SystemIcons.Information, CustomNotificationDialog.ButtonStyle.YesNoDetail))
            {
                notification.SetDescription("ENU", descriptionPath, sheetPath);
                notification.Shown += (s, e) =>
                {
                    ((Button)notification.Controls.Find("detailButton", true)[0]).PerformClick();
                    var box = notification.Controls.Find("descriptionTextBox", true)[0];
                    // Null when the text box stays hidden, which would fail the Contains checks.
                    shown = box.Visible ? box.Text : null;
                    ((Button)notification.Controls.Find(button, true)[0]).PerformClick();
                };
                DialogResult result = notification.ShowDialog();
                description = shown;
                return result;
            }
        }

        [Fact]
        public void DetailsShowTheFirmwareDescriptionAndTheAnswerIsYesOrNo()
        {
            Assert.Equal(DialogResult.Yes, Answer("yesButton", out string description));
            Assert.Contains("DS-9500 firmware 2.0", description);
            Assert.Contains("Test data: a firmware description for the update dialog.", description);
            // No '<' left shows the XML went through the sheet and is not shown raw.
            Assert.DoesNotContain("<", description);

            Assert.Equal(DialogResult.No, Answer("noButton", out description));
        }
    }
}
