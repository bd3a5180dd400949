using System.Diagnostics;
using System.Threading;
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
            string message = null;
            bool closed = false;
            var watch = new Stopwatch();

            // A thread of its own with its own message loop, as the popup has in the program: other
            // tests' WinForms use on pooled threads must not hold back its timer.
            var ui = new Thread(() =>
            {
                var dialog = new PopupMessageDialog();
                dialog.SetMessageText("Some files could not be uploaded.");
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.Shown += (s, e) =>
                {
                    message = dialog.Controls.Find("messageLabel", true)[0].Text;
                    watch.Start();
                };
                dialog.FormClosed += (s, e) => closed = true;
                dialog.SetCloseTimerInterval(400);
                Application.Run(dialog);
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            Assert.True(ui.Join(5000));
            Assert.True(closed);
            Assert.Equal("Some files could not be uploaded.", message);
            Assert.InRange(watch.ElapsedMilliseconds, 200, 5000);
        }
    }
}
