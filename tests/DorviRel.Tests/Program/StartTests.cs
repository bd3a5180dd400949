using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DorviRel.Tests.CloudCommLib;
using DSS.DeviceOperation;
using DSS.WorkflowLib;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// The program's start as Program.Main runs it: options and glossary, then HideForm with the
    /// login command line the stand-in cloud's login page gives.
    /// </summary>
    [Collection("UtilDataManager")]
    public class StartTests : IDisposable
    {
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelStart" + Guid.NewGuid().ToString("N"));

        public StartTests()
        {
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        public void Dispose()
        {
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("DORVIREL_CLOUD_URL", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void TrayMenuComesFromTheGlossaryAndTheLoginCommandSignsIn()
        {
            using (var cloud = new CloudServerProcess())
            {
                Environment.SetEnvironmentVariable("DORVIREL_CLOUD_URL", cloud.LoginUrl);
                string login = cloud.SignIn("alice", "Author");
                typeof(DorviRel.HideForm).Assembly.GetType("DorviRel.Program")
                    .GetMethod("InitializeOptionManager", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

                using (var shareData = new PlaybackControlShareData())
                using (var form = new DorviRel.HideForm { ShareData = shareData, CommandLines = new[] { "DorviRel.exe", login } })
                {
                    var loginItem = Field<ToolStripMenuItem>(form, "loginToolStripMenuItem");
                    string signedIn = DSS.GUIResourceLib.Glossary.GetString(3035) + " : alice";
                    form.Show();
                    DateTime until = DateTime.Now.AddSeconds(30);
                    while (loginItem.Text != signedIn && DateTime.Now < until)
                    {
                        Application.DoEvents();
                    }

                    var notifyIcon = Field<NotifyIcon>(form, "notifyIcon");
                    Assert.NotNull(notifyIcon.Icon);
                    Assert.Equal("DORVETRO Desktop App", notifyIcon.Text);
                    Assert.Equal("E&xit", Field<ToolStripMenuItem>(form, "exitToolStripMenuItem").Text);
                    Assert.Equal(signedIn, loginItem.Text);
                    form.Close();

                    // The program ends here; in this test process the closed form must stop taking recorders.
                    var notify = typeof(DeviceController).GetEvent(nameof(DeviceController.DeviceConnectionNotify));
                    notify.RemoveEventHandler(DeviceController.GetInstance(), Delegate.CreateDelegate(notify.EventHandlerType, form, "DeviceController_DeviceConnectionNotify"));
                }
            }
        }
    }
}
