using System;
using System.IO;
using DorviRel.Tests.CloudCommLib;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// The single-instance hand-over of Program.Main, with two copies of the program in their own
    /// processes: the second exits at once and the first acts on its command line.
    /// </summary>
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondCopyHandsItsLoginCommandLineToTheFirstAndExits()
        {
            string home = Path.Combine(Path.GetTempPath(), "DorviRelSingle" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            using (var cloud = new CloudServerProcess())
            using (var first = StartTests.Start(home, cloud, cloud.SignIn("alice", "Typist")))
            {
                string log;
                try
                {
                    StartTests.WaitForLog(home, first, "起動時初期化終了");
                    using (var second = StartTests.Start(home, cloud, cloud.SignIn("bob", "Typist")))
                    {
                        bool exited = second.WaitForExit(30000);
                        StartTests.Stop(second);
                        Assert.True(exited);
                    }
                    log = StartTests.WaitForLog(home, first, "ログインユーザー名：bob");
                }
                finally
                {
                    StartTests.Stop(first);
                }
                Directory.Delete(home, true);
                Assert.Contains("ログインユーザー名：bob", log);
            }
        }
    }
}
