using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DSS.WorkflowLib;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// Exit in the tray menu of the HideForm that Program.Main shows: the form closes and releases
    /// its tray icon before Main goes on.
    /// </summary>
    [Collection("UtilDataManager")]
    public class ExitTests
    {
        [Fact]
        public void ExitClosesHideFormAndReleasesTheTrayIcon()
        {
            string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string configHome = Path.Combine(Path.GetTempPath(), "DorviRelExit" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            bool closed = false;
            bool released = false;
            try
            {
                // A thread of its own, whose messages are never pumped again: the start-up that
                // Form_Load queues (Process, which signs in) does not run.
                var main = new Thread(() =>
                {
                    var form = new HideForm { ShareData = new PlaybackControlShareData() };
                    Func<string, object> field = name => typeof(HideForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    ((NotifyIcon)field("notifyIcon")).Disposed += (s, e) => released = true;
                    form.FormClosed += (s, e) => closed = true;
                    form.Show();
                    ((ToolStripMenuItem)field("exitToolStripMenuItem")).PerformClick();
                });
                main.Start();
                Assert.True(main.Join(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                UtilDataManager.DestoryInstance();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
                Directory.Delete(configHome, true);
            }
            Assert.True(closed);
            Assert.True(released);
        }
    }
}
