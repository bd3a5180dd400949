// Stand-in for Azure Notification Hubs (Microsoft.Azure.NotificationHubs), which no registry
// serves here. The program only creates the client; registration goes through the cloud API.
namespace Microsoft.Azure.NotificationHubs
{
    /// <summary>A client of one notification hub.</summary>
    public class NotificationHubClient
    {
        private NotificationHubClient(string connectionString, string notificationHubPath)
        {
            ConnectionString = connectionString;
            NotificationHubPath = notificationHubPath;
        }

        internal string ConnectionString { get; private set; }

        internal string NotificationHubPath { get; private set; }

        /// <summary>Creates a client for the hub named in the connection string's namespace.</summary>
        public static NotificationHubClient CreateClientFromConnectionString(string connectionString, string notificationHubPath)
        {
            return new NotificationHubClient(connectionString, notificationHubPath);
        }
    }

    /// <summary>A registration of a device at the hub.</summary>
    public abstract class RegistrationDescription
    {
    }
}
