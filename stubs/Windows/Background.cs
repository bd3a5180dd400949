// Stand-in for the Windows runtime's background task registration. Registrations are kept for
// the life of the process; no task is ever started by the system here.
using System;
using System.Collections.Generic;

namespace Windows.ApplicationModel.Background
{
    /// <summary>What starts a background task.</summary>
    public interface IBackgroundTrigger
    {
    }

    /// <summary>Starts a background task when a push arrives.</summary>
    public sealed class PushNotificationTrigger : IBackgroundTrigger
    {
    }

    /// <summary>A registered background task.</summary>
    public interface IBackgroundTaskRegistration
    {
        string Name { get; }
    }

    /// <summary>A registered background task.</summary>
    public sealed class BackgroundTaskRegistration : IBackgroundTaskRegistration
    {
        private static readonly Dictionary<Guid, IBackgroundTaskRegistration> allTasks = new Dictionary<Guid, IBackgroundTaskRegistration>();

        internal BackgroundTaskRegistration(string name)
        {
            Name = name;
        }

        /// <summary>Every task this application registered.</summary>
        public static IReadOnlyDictionary<Guid, IBackgroundTaskRegistration> AllTasks
        {
            get { return allTasks; }
        }

        public string Name { get; private set; }

        internal static BackgroundTaskRegistration Add(string name)
        {
            var registration = new BackgroundTaskRegistration(name);
            allTasks.Add(Guid.NewGuid(), registration);
            return registration;
        }
    }

    /// <summary>Builds a background task registration.</summary>
    public sealed class BackgroundTaskBuilder
    {
        private IBackgroundTrigger trigger;

        public string TaskEntryPoint { get; set; }

        public string Name { get; set; }

        public void SetTrigger(IBackgroundTrigger trigger)
        {
            this.trigger = trigger;
        }

        /// <summary>Registers the task under its name.</summary>
        public BackgroundTaskRegistration Register()
        {
            if (trigger == null || string.IsNullOrEmpty(Name))
            {
                throw new InvalidOperationException("A background task needs a trigger and a name.");
            }
            return BackgroundTaskRegistration.Add(Name);
        }
    }
}
