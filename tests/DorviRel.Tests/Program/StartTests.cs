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
                string log = string.Empty;
                using (var program = Start(home, cloud, cloud.SignIn("alice", "Author")))
                {
                    try
                    {
                        log = WaitForLog(home, program, "起動時初期化終了");
                        Assert.False(program.HasExited);
                    }
                    finally
                    {
                        Stop(program);
                    }
                }
                Directory.Delete(home, true);
                Assert.Contains("コマンドラインタイプ=login", log);
                Assert.Contains("ログインユーザー名：alice", log);
                Assert.Contains("起動時初期化終了", log);
            }
        }

        /// <summary>
        /// Starts the program in its own process with the command line, in the home folder, on the stand-in cloud.
        /// </summary>
        internal static Process Start(string home, CloudServerProcess cloud, string commandLine)
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorviRel.exe")}\" \"{commandLine}\"")
            {
                UseShellExecute = false,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["DORVIREL_CLOUD_URL"] = cloud.LoginUrl;
            return Process.Start(start);
        }

        /// <summary>
        /// Reads the program's log in the home folder until it holds the text, the program has exited or a minute has passed.
        /// </summary>
        internal static string WaitForLog(string home, Process program, string text)
        {
            string log = string.Empty;
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!log.Contains(text) && DateTime.Now < until && !program.HasExited)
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
            return log;
        }

        /// <summary>
        /// Ends the program if it still runs.
        /// </summary>
        internal static void Stop(Process program)
        {
            if (!program.HasExited)
            {
                program.Kill();
            }
        }
    }
}
