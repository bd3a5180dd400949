/*
 * Starts a blob emulator and the cloud server as child processes on loopback ports, waits until
 * each accepts TCP connections, and kills both on Dispose. The blob store is started first,
 * because the server is given its endpoint on the command line. Login chains the pieces as the
 * program does: SignIn fetches the login page's redirect, CommandHelper parses that command line
 * into tokens, and the communicator is pointed at ApiUrl with those tokens. The blob data lives in
 * a per-instance temp folder that Dispose deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;

namespace DorviRel.Tests.CloudCommLib
{
    /// <summary>
    /// Azurite (npm azurite) and the CloudServer stand-in, each started on 127.0.0.1 and stopped on Dispose.
    /// </summary>
    public sealed class CloudServerProcess : IDisposable
    {
        private readonly Process azurite;
        private readonly Process server;
        /// <summary>
        /// A fresh folder per instance, so no blob data is shared between tests.
        /// </summary>
        private readonly string azuriteFolder;

        public string LoginUrl { get; }

        public string ApiUrl => LoginUrl + "dictation/api/";

        public CloudServerProcess(params string[] serverOptions)
        {
            azuriteFolder = Path.Combine(Path.GetTempPath(), "azurite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(azuriteFolder);
            int blobPort = FreePort();
            // The program is found through PATH. The location is quoted, so a temp path with
            // spaces stays one argument.
            azurite = Start("azurite-blob", $"--blobHost 127.0.0.1 --blobPort {blobPort} --location \"{azuriteFolder}\" --silent --skipApiVersionCheck");
            WaitForPort(blobPort);

            string dll = ServerDll();
            if (!File.Exists(dll))
            {
                throw new FileNotFoundException("the CloudServer stand-in is not built", dll);
            }
            int port = FreePort();
            string options = string.Join(" ", serverOptions);
            // Server arguments in order: the quoted DLL, the port, the blob endpoint with the
            // devstoreaccount1 account path, then the caller's options joined with single spaces.
            server = Start("dotnet", $"\"{dll}\" {port} --blob-endpoint http://127.0.0.1:{blobPort}/devstoreaccount1 {options}");
            WaitForPort(port);
            // Set only after the server listens, so LoginUrl and ApiUrl never name a port that is
            // not up yet.
            LoginUrl = $"http://127.0.0.1:{port}/";
        }

        /// <summary>
        /// Signs a user in on the login page and returns the command line it hands to the program.
        /// </summary>
        public string SignIn(string user, string role)
        {
            var request = (HttpWebRequest)WebRequest.Create($"{LoginUrl}?user={user}&role={role}&language=en");
            // Auto-redirect is off so the redirect response itself comes back; its Location header
            // is the command line, or null if the page sent none.
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return response.Headers["Location"];
            }
        }

        /// <summary>
        /// Signs in on the login page and logs the cloud client in with the command line it gives, as the program does.
        /// </summary>
        public CloudCommunication Login(string user, string role)
        {
            // The sign-in result is placed after an exe name, as in the program's own argument
            // array. The cast throws if it parses as another command type.
            var login = (LoginInfo)CommandHelper.AnalyzeCloudCommand(new[] { "DorviRel.exe", SignIn(user, role) });
            var communicator = CloudCommunication.GetInstance();
            communicator.Initalize(ApiUrl);
            communicator.SetToken(login.AccessToken, login.RefreshToken);
            return communicator;
        }

        public void Dispose()
        {
            // The server is stopped before the blob store it uses. An InvalidOperationException,
            // thrown when a process is gone between the check and Kill, is ignored.
            foreach (var process in new[] { server, azurite })
            {
                try
                {
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            try
            {
                // Only an IOException, such as a file still held open, is swallowed; the test
                // still passes with the folder left behind.
                Directory.Delete(azuriteFolder, true);
            }
            catch (IOException)
            {
            }
        }

        private static Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var process = Process.Start(info);
            // Output and error are redirected and drained by empty handlers, so a chatty child
            // never blocks on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static string ServerDll()
        {
            // tests/DorviRel.Tests/bin/<Configuration>/net48 → the stand-in built with the same configuration.
            var testDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // For example, ".../bin/Debug/net48" gives "Debug", so the server is taken from the
            // same configuration.
            string configuration = testDir.Parent.Name;
            var root = testDir;
            // Walks up to the folder holding DorviRel.sln; with no such folder, Parent ends at
            // null and this throws.
            while (!File.Exists(Path.Combine(root.FullName, "DorviRel.sln")))
            {
                root = root.Parent;
            }
            return Path.Combine(root.FullName, "stubs", "CloudServer", "bin", configuration, "net10.0", "CloudServer.dll");
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port, which is read and then released for
            // the child to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Tries to connect every 200 ms and gives up with a TimeoutException after 30 seconds.
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (DateTime.UtcNow > deadline)
                    {
                        throw new TimeoutException($"nothing listens on 127.0.0.1:{port}");
                    }
                    Thread.Sleep(200);
                }
            }
        }
    }
}
