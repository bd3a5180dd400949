// Stand-in for the Windows runtime's push notification channel (WNS). There is no push service
// here: the channel of this machine is the local Notification folder, where notification files
// arrive and the program's folder watcher picks them up.
using System;
using System.IO;
using Windows.Foundation;
using Windows.Storage;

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

    /// <summary>Hands out the application's push channel.</summary>
    public static class PushNotificationChannelManager
    {
        /// <summary>Creates the application's push channel.</summary>
        public static IAsyncOperation<PushNotificationChannel> CreatePushNotificationChannelForApplicationAsync()
        {
            string folder = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Notification");
            return new CompletedOperation<PushNotificationChannel>(new PushNotificationChannel(new Uri(folder).AbsoluteUri));
        }
    }
}
