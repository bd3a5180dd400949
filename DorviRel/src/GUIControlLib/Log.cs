/*
 * Sends log calls from screen and device code to a file logger and picks that logger's level from
 * a LogType. Every Output overload passes its arguments on to the five-argument overload, giving
 * null when there is no exception. That overload does all the work and keeps no state between
 * calls.
 */
using System;
using System.Reflection;
using DSS.DSSLogger;

namespace DSS.GUIControlLib
{
    /// <summary>
    /// Screen and device handling log: writes to the program's log through LogManager. Trace goes
    /// to the debug level and AccessLog to the info level.
    /// </summary>
    public class Log
    {
        public enum LogType
        {
            Info,
            Warn,
            Error,
            Debug,
            Trace,
            AccessLog,
        }

        /// <summary>
        /// SOLLATRA.GUIControlLib.Log and RichTextFormat.Log.VRLog derive from this class.
        /// </summary>
        protected Log()
        {
        }

        public static void Output(LogType logType, MethodBase method, string message)
        {
            // When the method has no declaring type, the class name passed on is null rather than
            // an error.
            Output(logType, method.DeclaringType?.Name, method.Name, message, null);
        }

        public static void Output(LogType logType, MethodBase method, string message, Exception exception)
        {
            Output(logType, method.DeclaringType?.Name, method.Name, message, exception);
        }

        public static void Output(LogType logType, string className, string methodName, string message)
        {
            Output(logType, className, methodName, message, null);
        }

        public static void Output(LogType logType, string className, string methodName, string message, Exception exception)
        {
            // The logger is fetched again on every call instead of being kept in a field.
            IDssLog log = LogManager.GetFileLogger(ComponentType.DorviRel);
            switch (logType)
            {
                case LogType.Error:
                    log.Error(className, methodName, message, exception);
                    break;
                case LogType.Warn:
                    log.Warn(className, methodName, message, exception);
                    break;
                case LogType.Info:
                case LogType.AccessLog:
                    log.Info(className, methodName, message, exception);
                    break;
                // Debug, Trace and any LogType value not handled above end up at the debug level.
                default:
                    log.Debug(className, methodName, message, exception);
                    break;
            }
        }
    }
}
