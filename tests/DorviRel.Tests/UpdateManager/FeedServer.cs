using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DorviRel.Tests.UpdateManager
{
    /// <summary>
    /// Serves the Feeds test data on 127.0.0.1, with the feeds' 127.0.0.1:8090 pointed at its own
    /// port, and counts the requests per file.
    /// </summary>
    public sealed class FeedServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateManager", "Feeds");
        private readonly string _host;

        public ConcurrentDictionary<string, int> Hits { get; } = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Text replacements applied to the served feeds (e.g. a wrong hash).
        /// </summary>
        public ConcurrentDictionary<string, string> Replace { get; } = new ConcurrentDictionary<string, string>();

        public FeedServer()
        {
            // Binding to port 0 lets the OS choose a free port. The probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _host = "127.0.0.1:" + port;
            _listener.Prefixes.Add("http://" + _host + "/");
            _listener.Start();
            // As a background thread, it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url
        {
            get { return "http://" + _host + "/"; }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    // Once Dispose closes the listener, the blocked GetContext throws and the
                    // thread ends here.
                    return;
                }

                // For example, a request for /a/feed.xml becomes "a/feed.xml", which is relative
                // to _root.
                string name = context.Request.Url.AbsolutePath.TrimStart('/');
                // The first request for a name stores 1, and each later request adds one.
                Hits.AddOrUpdate(name, 1, (k, n) => n + 1);
                string path = Path.Combine(_root, name);
                using (HttpListenerResponse response = context.Response)
                {
                    if (!File.Exists(path))
                    {
                        response.StatusCode = 404;
                        // Continue still leaves the using block, which disposes the response and
                        // so sends the 404 with an empty body.
                        continue;
                    }

                    byte[] body = File.ReadAllBytes(path);
                    if (name.EndsWith(".xml"))
                    {
                        string text = Encoding.UTF8.GetString(body).Replace("127.0.0.1:8090", _host);
                        // Entries are applied in the dictionary's enumeration order, one after
                        // another, on the already rewritten text.
                        foreach (var pair in Replace)
                        {
                            text = text.Replace(pair.Key, pair.Value);
                        }
                        body = Encoding.UTF8.GetBytes(text);
                    }
                    // The length is taken from the final body, because the replacements can change
                    // its size.
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
