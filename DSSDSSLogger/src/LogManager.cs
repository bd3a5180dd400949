using System.Collections.Generic;

namespace DSS.DSSLogger
{
    /// <summary>
    /// Hands out one file logger per component. All loggers share one monitor of the logging
    /// registry key, so a changed setting (such as a new output folder) applies to all of them.
    /// </summary>
    public static class LogManager
    {
        private static readonly object lockObject = new object();
        private static readonly Dictionary<ComponentType, FileLogger> loggers = new Dictionary<ComponentType, FileLogger>();
        private static RegistryUtils.RegistryMonitor monitor;

        /// <summary>
        /// The component's logger; the first call creates it and reads its settings.
        /// </summary>
        /// <param name="component">ComponentType</param>
        public static IDssLog GetFileLogger(ComponentType component)
        {
            lock (lockObject)
            {
                FileLogger logger;
                if (!loggers.TryGetValue(component, out logger))
                {
                    if (monitor == null)
                    {
                        monitor = new RegistryUtils.RegistryMonitor(LogRegistry.BaseRegistryKey);
                    }
                    logger = new FileLogger(component, monitor);
                    loggers.Add(component, logger);
                }
                return logger;
            }
        }

        /// <summary>
        /// Closes every logger and stops watching the registry.
        /// </summary>
        public static void ReleaseLogger()
        {
            lock (lockObject)
            {
                foreach (FileLogger logger in loggers.Values)
                {
                    logger.Dispose();
                }
                loggers.Clear();
                monitor?.Dispose();
                monitor = null;
            }
        }
    }
}
