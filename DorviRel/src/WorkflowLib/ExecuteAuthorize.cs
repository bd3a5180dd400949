using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// 実行権限オブジェクト
    /// A right that one process (or window) of the user holds while it runs a piece of work. The
    /// holder listens on a loopback port and keeps that port in a file named after the right in the
    /// user's application data folder. Whoever asks for the same name while it is held can connect
    /// to that port and gets no authorization; no file, or a stale one, means nobody holds it.
    /// </summary>
    public class ExecuteAuthorize : IDisposable
    {
        private TcpListener listener;

        private ExecuteAuthorize(TcpListener listener)
        {
            this.listener = listener;
            // Connections that only ask for the right are closed at once.
            new Thread(() => Accept(listener, client => { })) { IsBackground = true, Name = nameof(ExecuteAuthorize) }.Start();
        }

        /// <summary>
        /// 実行権限を取得する
        /// </summary>
        /// <param name="mutexName">ミューテックス名</param>
        /// <returns>実行権限オブジェクト。既に他で保持されている場合は null</returns>
        public static ExecuteAuthorize GetAuthorize(string mutexName)
        {
            using (var client = Connect(mutexName))
            {
                return client == null ? new ExecuteAuthorize(Listen(mutexName)) : null;
            }
        }

        /// <summary>
        /// Connects to the port kept in the file of the name; null when there is no file or nobody
        /// listens on that port any more.
        /// </summary>
        internal static TcpClient Connect(string name)
        {
            var client = new TcpClient();
            try
            {
                client.Connect(IPAddress.Loopback, int.Parse(File.ReadAllText(PortFile(name))));
                return client;
            }
            catch (Exception)
            {
                client.Close();
                return null;
            }
        }

        /// <summary>
        /// Listens on a loopback port that the system picks and keeps it in the file of the name.
        /// </summary>
        internal static TcpListener Listen(string name)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            File.WriteAllText(PortFile(name), ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            return listener;
        }

        /// <summary>
        /// Hands each connection to the listener to received, until the listener is stopped.
        /// </summary>
        internal static void Accept(TcpListener listener, Action<TcpClient> received)
        {
            while (true)
            {
                try
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        received(client);
                    }
                }
                catch (IOException)
                {
                    // The sender went away before it was read; the next one is taken.
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }
            }
        }

        private static string PortFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
        }

        /// <summary>
        /// 実行権限を解放する
        /// </summary>
        public void Dispose()
        {
            this.listener?.Stop();
            this.listener = null;
        }
    }
}
