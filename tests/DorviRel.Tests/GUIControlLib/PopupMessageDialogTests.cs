using System.Diagnostics;
using System.Windows.Forms;
using DSS.GUIControlLib;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// The upload error popup of HideForm.ShowAutoCloseErrorPopupMessage: modeless, closing by
    /// itself once the interval has passed.
    /// </summary>
    public class PopupMessageDialogTests
    {
        [Fact]
        public void ErrorPopupShowsTheMessageAndClosesAfterTheInterval()
        {
            var dialog = new PopupMessageDialog();
            dialog.SetMessageText("Some files could not be uploaded.");
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.SetCloseTimerInterval(400);
            bool closed = false;
            dialog.FormClosed += (s, e) => closed = true;
            dialog.Show();
            Application.DoEvents();
            Assert.Equal("Some files could not be uploaded.", dialog.Controls.Find("messageLabel", true)[0].Text);

            var watch = Stopwatch.StartNew();
            while (!closed && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Assert.True(closed);
            Assert.InRange(watch.ElapsedMilliseconds, 200, 5000);
        }
    }
}
