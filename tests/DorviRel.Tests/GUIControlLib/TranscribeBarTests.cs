using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DorviRel.Utility;
using DSS.DictationLib;
using DSS.GUIControlLib;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// The player bar as OperateDictationFile builds it for a local file (StartStandalonePlay):
    /// the resident control holds the buttons until the bar takes them, the bar's buttons play,
    /// stop and move the position, and closing the bar hands them back.
    /// </summary>
    public class TranscribeBarTests
    {
        private static void Press(Form bar, string button)
        {
            ((Button)bar.Controls.Find(button, true)[0]).PerformClick();
        }

        private static void PumpUntil(Func<bool> done, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
            }
        }

        [Fact]
        public void ButtonsPlayStopAndMoveThePositionOfTheDictation()
        {
            string file = Path.Combine(Path.GetTempPath(), "TranscribeBarTests" + Guid.NewGuid().ToString("N") + ".DS2");
            File.WriteAllBytes(file, new byte[1024]);
            var dictation = new DictationReference { FilePath = file, RecordingTime = 4000 };
            using (var operation = new PlayButtonEventOperation())
            using (var bar = new TranscribeBar(ModuleType.DAP, DisplayMode.StandAlonePlayerMode))
            {
                operation.ButtonInterface = new ResidentButtonCotrol();
                bool refreshed = false;
                operation.HotkeyRefresh += (s, e) => refreshed = true;
                bar.PlayButtonEventOperation = operation;
                bar.Dictation = dictation;
                bar.Show();
                Assert.True(refreshed);
                Assert.Equal(4000u, bar.PlayLength);

                Press(bar, "playStopButton");
                Assert.True(bar.PlayButtonOn);
                PumpUntil(() => bar.PlayPosition >= 300, 3000);
                Press(bar, "playStopButton");
                Assert.False(bar.PlayButtonOn);
                uint stoppedAt = bar.PlayPosition;
                Assert.InRange(stoppedAt, 300u, 3999u);
                PumpUntil(() => false, 200);
                Assert.Equal(stoppedAt, bar.PlayPosition);

                Press(bar, "fastForwardButton");
                Assert.Equal(Math.Min(4000u, stoppedAt + 3000), bar.PlayPosition);
                Press(bar, "startButton");
                Assert.Equal(0u, bar.PlayPosition);
                Press(bar, "rewindButton");
                Assert.Equal(0u, bar.PlayPosition);

                // Played from 3 s, the dictation stops by itself at its end.
                Press(bar, "fastForwardButton");
                Press(bar, "playStopButton");
                PumpUntil(() => !bar.PlayButtonOn, 5000);
                Assert.False(bar.PlayButtonOn);
                Assert.Equal(4000u, bar.PlayPosition);

                // Once closed, the bar no longer hears from the playing.
                bar.Close();
                operation.Open(file, 9000);
                Assert.Equal(4000u, bar.PlayLength);
            }
            File.Delete(file);
        }
    }
}
