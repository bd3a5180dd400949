/*
 * Defines the JSON shape of a push payload and registers the app for Windows push notifications.
 * RegisterBackgroundTaskWithSystem reuses a background task that is already registered under a
 * fixed name, or builds and registers a new one for the given trigger. RegisterWithNotificationHub
 * asks the platform for the app's push channel, wraps the channel URI in a register request and
 * sends it through the shared cloud communicator, logging and rethrowing any failure. AsTask turns
 * a Windows async operation into a Task so that the channel request can be awaited.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Microsoft.Azure.NotificationHubs;
using Newtonsoft.Json;
using Windows.ApplicationModel.Background;
using Windows.Networking.PushNotifications;
using DorviRel.Utility;
using CloudApi.Model;
using CloudCommLib;

namespace DorviRel.Notification
{
    /// <summary>
    /// Jsonデータ
    /// </summary>
    [JsonObject]
    public class NotifyDataJson
    {
        [JsonProperty("wns")]
        public Wns wns { get; set; }

        /// <summary>
        /// Stays null when the payload has no "newDictation" key.
        /// </summary>
        [JsonProperty("newDictation")]
        public NewDictation newDictation { get; set; }
     
    }

    public class Wns
    {
        [JsonProperty("alert")]
        public string alert { get; set; }
    }

    public class NewDictation
    {
        [JsonProperty("filename")]
        public string AudioFileName { get; set; }

        [JsonProperty("authorId")]
        public string AuthorID { get; set; }

        [JsonProperty("uploadedAt")]
        public string UploadedDate { get; set; }

        [JsonProperty("priority")]
        public string Priority { get; set; }

        /// <summary>
        /// Declared nullable so that a payload whose "id" is missing or null still deserializes.
        /// </summary>
        [JsonProperty("id")]
        public decimal? TypistID { get; set; }
    }
    public static class RegisterNotification
    {
        private static RegistrationDescription _registration;
        private const string CONNECTION_STRING = "Endpoint=sb://notification-namespace.example/;SharedAccessKeyName=<SHARED_ACCESS_KEY_NAME>;SharedAccessKey=<SHARED_ACCESS_KEY>";
        private const string HUB_NAME = "<NOTIFICATION_HUB_NAME>";

        /// <summary>
        /// バックグラウンドタスク登録
        /// </summary>
        /// <param name="trigger"></param>
        /// <returns></returns>
        public static Windows.ApplicationModel.Background.IBackgroundTaskRegistration RegisterBackgroundTaskWithSystem(Windows.ApplicationModel.Background.IBackgroundTrigger trigger)
        {
            // If a task named PushNotificationTriggerdTask already exists, it is returned as it is
            // and the trigger argument is ignored, so repeated calls register only once.
            foreach (var task in Windows.ApplicationModel.Background.BackgroundTaskRegistration.AllTasks)
            {
                if (task.Value.Name == "PushNotificationTriggerdTask")
                {
                    return task.Value;
                }
            }

            var builder = new Windows.ApplicationModel.Background.BackgroundTaskBuilder();
            builder.SetTrigger(trigger);
            // Name must equal the string searched for above, or each call would register another
            // task.
            builder.TaskEntryPoint = "BackgroudTask.PushNotificationTriggerdTask";
            builder.Name = "PushNotificationTriggerdTask";
            Windows.ApplicationModel.Background.BackgroundTaskRegistration task2;
            try
            {
                // If the system refuses the registration, Register throws and the caller receives
                // null instead of an exception.
                task2 = builder.Register();
            }
            catch (Exception)
            {
                task2 = null;
            }
            return task2;
        }

        /// <summary>
        /// Notificationhubに認証トークン以下のパラメータを使用して、登録
        /// </summary>
        /// <returns></returns>
        public static async Task RegisterWithNotificationHub()
        {
            try
            {
                NotificationHubClient hub = NotificationHubClient.CreateClientFromConnectionString(CONNECTION_STRING, HUB_NAME);

                var channelUri = await GetChannelUriAsync();
                
                CloudCommLib.CloudCommunication communicator = CloudCommLib.CloudCommunication.GetInstance();

                RegisterRequest registerRequest = new RegisterRequest("wns", channelUri);
                // The call is passed as a lambda, so ApiCallWrapperAsync decides how RegisterAsync
                // is invoked; the response is not inspected further.
                RegisterResponse responseRegisterMessage = await communicator.ApiCallWrapperAsync<RegisterResponse>(
                    () => communicator.NotificationApi.RegisterAsync(registerRequest));

                Logger.Output(Logger.LogType.Info, "RegisterNotification", "RegisterWithNotificationHub ", "Register Channnel");                
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, "RegisterNotification", "RegisterWithNotificationHub ", "Register Failed", ex);

                // A bare throw keeps the original stack trace after the failure has been logged.
                throw;               
            }
        }


        private static async Task<string> GetChannelUriAsync()
        {
            // The platform returns a WinRT operation; the AsTask extension below makes it
            // awaitable as a Task.
            var channel = await PushNotificationChannelManager.CreatePushNotificationChannelForApplicationAsync().AsTask();
            return channel.Uri;
        }

        /// <summary>
        /// Completes a TaskCompletionSource from the Completed handler. Completed maps to the
        /// result, Error to the operation's ErrorCode exception, and Canceled to a cancelled task.
        /// Completed fires only at a terminal status, so the switch needs no case for Started.
        /// </summary>
        public static System.Threading.Tasks.Task<T> AsTask<T>(this Windows.Foundation.IAsyncOperation<T> operation)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<T>();
            operation.Completed = (info, status) =>
            {
                switch (info.Status)
                {
                    case Windows.Foundation.AsyncStatus.Completed:
                        tcs.SetResult(operation.GetResults());
                        break;
                    case Windows.Foundation.AsyncStatus.Error:
                        tcs.SetException(operation.ErrorCode);
                        break;
                    case Windows.Foundation.AsyncStatus.Canceled:
                        tcs.SetCanceled();
                        break;
                }
            };
            return tcs.Task;
        }
    }
}
