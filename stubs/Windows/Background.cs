// Stand-in for the Windows runtime's background task registration and for the system that runs
// background tasks. Registrations are kept for the life of the process; a push to the application's
// channel (see PushNotifications.cs) runs the tasks registered with a push trigger, each made from
// its entry point's class name.
using System;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>A background task: the class named as a registration's entry point.</summary>
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    /// <summary>One run of a background task.</summary>
    public interface IBackgroundTaskInstance
    {
        /// <summary>What the trigger hands the task; a push trigger hands the push's RawNotification.</summary>
        object TriggerDetails { get; }
    }

    /// <summary>One run of a background task.</summary>
    internal sealed class BackgroundTaskInstance : IBackgroundTaskInstance
    {
        internal BackgroundTaskInstance(object triggerDetails)
        {
            TriggerDetails = triggerDetails;
        }

        public object TriggerDetails { get; private set; }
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

        private readonly string entryPoint;
        private readonly IBackgroundTrigger trigger;

        internal BackgroundTaskRegistration(string name, string entryPoint, IBackgroundTrigger trigger)
        {
            Name = name;
            this.entryPoint = entryPoint;
            this.trigger = trigger;
        }

        /// <summary>Every task this application registered.</summary>
        public static IReadOnlyDictionary<Guid, IBackgroundTaskRegistration> AllTasks
        {
            get { return allTasks; }
        }

        public string Name { get; private set; }

        internal static BackgroundTaskRegistration Add(string name, string entryPoint, IBackgroundTrigger trigger)
        {
            var registration = new BackgroundTaskRegistration(name, entryPoint, trigger);
            allTasks.Add(Guid.NewGuid(), registration);
            return registration;
        }

        /// <summary>
        /// What the system does on a push: each task registered with a push trigger is made from its
        /// entry point's class name, found in the process's assemblies, and run with the push.
        /// </summary>
        internal static void RunPushTasks(object notification)
        {
            foreach (BackgroundTaskRegistration task in allTasks.Values.ToList())
            {
                if (task.trigger is PushNotificationTrigger)
                {
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(task.entryPoint)).First(t => t != null);
                    ((IBackgroundTask)Activator.CreateInstance(type)).Run(new BackgroundTaskInstance(notification));
                }
            }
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
            return BackgroundTaskRegistration.Add(Name, TaskEntryPoint, trigger);
        }
    }
}
