using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DorviRel.Tests.CloudCommLib;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// The program's start as the README's start command runs it, with the login command line the
    /// stand-in cloud's login page gives, in a fresh home folder.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void LoginCommandLineStartsTheTrayProgramAndSignsIn()
        {
            string home = Path.Combine(Path.GetTempPath(), "DorviRelStart" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            using (var cloud = new CloudServerProcess())
            {
                var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorviRel.exe")}\" \"{cloud.SignIn("alice", "Author")}\"")
                {
                    UseShellExecute = false,
                };
                start.EnvironmentVariables["HOME"] = home;
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                start.EnvironmentVariables["DORVIREL_CLOUD_URL"] = cloud.LoginUrl;
                string log = string.Empty;
                using (var program = Process.Start(start))
                {
                    try
                    {
                        DateTime until = DateTime.Now.AddSeconds(60);
                        while (!log.Contains("起動時初期化終了") && DateTime.Now < until && !program.HasExited)
                        {
                            Thread.Sleep(500);
                            string file = Directory.GetFiles(home, "DorviRel.log", SearchOption.AllDirectories).FirstOrDefault();
                            if (file != null)
                            {
                                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                                {
                                    log = reader.ReadToEnd();
                                }
                            }
                        }
                        Assert.False(program.HasExited);
                    }
                    finally
                    {
                        if (!program.HasExited)
                        {
                            program.Kill();
                        }
                    }
                }
                Directory.Delete(home, true);
                Assert.Contains("コマンドラインタイプ=login", log);
                Assert.Contains("ログインユーザー名：alice", log);
                Assert.Contains("起動時初期化終了", log);
            }
        }
    }
}
