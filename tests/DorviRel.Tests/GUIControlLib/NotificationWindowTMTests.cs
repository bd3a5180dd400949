/*
 * Shows NotificationWindowTM with option data from a UtilDataManager created under a temporary
 * XDG_CONFIG_HOME. It fills the window with two NotifyDictation entries made through their
 * non-public constructor and checks the list view rows and columns. It then pumps the message loop
 * until the window closes itself after AutoCloseTime. The constructor and Dispose set and restore
 * the environment variable around the manager's life, as in the settings dialog test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.GUIControlLib
{
    /// <summary>
    /// The new-dictation notice as HideForm.NotificationWindowInit and FolderCreate drive it.
    /// </summary>
    [Collection("UtilDataManager")]
    public class NotificationWindowTMTests : IDisposable
    {
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelNotify" + Guid.NewGuid().ToString("N"));

        public NotificationWindowTMTests()
        {
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
        }

        public void Dispose()
        {
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        /// <summary>HideForm builds these from the pushed JSON with the internal constructor.</summary>
        private static NotifyDictation NewDictation(string fileName, string priority)
        {
            // Arguments are file name then priority, matched to the non-public constructor by
            // reflection; a change to that signature fails here at run time.
            return (NotifyDictation)Activator.CreateInstance(typeof(NotifyDictation), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { fileName, priority }, null);
        }

        [Fact]
        public void ShowsTheGivenDictationsAndClosesAfterAutoCloseTime()
        {
            UtilDataManager.GetInstance().OptionManager.GetUsrWcNotificationWindow(out UsrWcNotificationWindow windowOption);
            using (var window = new NotificationWindowTM(windowOption))
            {
                window.AutoCloseTime = 500;
                // Column order decides sub-item order: priority in SubItems[0], file name in
                // SubItems[1], as asserted below.
                window.DisplayColumn = new List<ColumnItem> { ColumnItem.PriorityLevel, ColumnItem.FileName };
                var list = window.DictationList;
                list.Add(NewDictation("AUTH0001.DS2", "8"));
                // The list is set back after each Add, so the window receives it through its
                // setter.
                window.DictationList = list;
                list = window.DictationList;
                list.Add(NewDictation("AUTH0002.DS2", "3"));
                window.DictationList = list;
                bool closed = false;
                window.FormClosed += (s, e) => closed = true;

                window.SetDisplayInformation();
                window.Show();

                var listView = (ListView)window.Controls.Find("dictationListView", true)[0];
                Assert.Equal(2, listView.Items.Count);
                Assert.Equal(new[] { "8", "AUTH0001.DS2" }, new[] { listView.Items[0].SubItems[0].Text, listView.Items[0].SubItems[1].Text });
                Assert.Equal("AUTH0002.DS2", listView.Items[1].SubItems[1].Text);

                var watch = Stopwatch.StartNew();
                // Application.DoEvents lets the window's timer run on this thread; with 500 ms
                // set, closing is expected between 300 ms and the 5 s limit.
                while (!closed && watch.ElapsedMilliseconds < 5000)
                {
                    Application.DoEvents();
                }
                Assert.True(closed);
                Assert.InRange(watch.ElapsedMilliseconds, 300, 5000);
            }
        }
    }
}
