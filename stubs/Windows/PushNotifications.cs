// Stand-in for the Windows runtime's push notification channel (WNS) and the Windows push service
// behind it. The application's channel is a loopback HTTP address served in this process; the body
// of a push POSTed to it is a raw notification, which the system hands to the background tasks
// registered with a push trigger (see Background.cs).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Windows.Foundation;

namespace Windows.Networking.PushNotifications
{
    /// <summary>A push channel.</summary>
    public sealed class PushNotificationChannel
    {
        internal PushNotificationChannel(string uri)
        {
            Uri = uri;
        }

        /// <summary>Address that pushes for this application go to.</summary>
        public string Uri { get; private set; }
    }

    /// <summary>A raw push, as a background task's trigger details.</summary>
    public sealed class RawNotification
    {
        internal RawNotification(string content)
        {
            Content = content;
        }

        /// <summary>The pushed text.</summary>
        public string Content { get; private set; }
    }

    /// <summary>Hands out the application's push channel.</summary>
    public static class PushNotificationChannelManager
    {
        private static readonly Lazy<PushNotificationChannel> channel = new Lazy<PushNotificationChannel>(Listen);

        /// <summary>Creates the application's push channel; it is the same one for the life of the process.</summary>
        public static IAsyncOperation<PushNotificationChannel> CreatePushNotificationChannelForApplicationAsync()
        {
            return new CompletedOperation<PushNotificationChannel>(channel.Value);
        }

        /// <summary>Serves the channel on a free port of 127.0.0.1; each POST is answered and its body run as one push.</summary>
        private static PushNotificationChannel Listen()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string uri = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(uri);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string content = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();
                    Task.Run(() => BackgroundTaskRegistration.RunPushTasks(new RawNotification(content)));
                }
            });
            return new PushNotificationChannel(uri);
        }
    }
}
