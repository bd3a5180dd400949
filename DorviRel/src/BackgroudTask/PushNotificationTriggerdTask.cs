using System;
using System.IO;
using Windows.ApplicationModel.Background;
using Windows.Networking.PushNotifications;
using Windows.Storage;

namespace BackgroudTask
{
    /// <summary>
    /// The background task that RegisterNotification registers with a push trigger. It writes each
    /// push's content as one new file into the Notification folder, where HideForm's watcher reads it.
    /// </summary>
    public sealed class PushNotificationTriggerdTask : IBackgroundTask
    {
        /// <summary>
        /// Writes the raw push content to a new file in LocalFolder\Notification.
        /// </summary>
        /// <param name="taskInstance">The run; its trigger details are the push</param>
        public void Run(IBackgroundTaskInstance taskInstance)
        {
            var notification = (RawNotification)taskInstance.TriggerDetails;
            string filePath = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Notification", Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(filePath, notification.Content);
        }
    }
}
