using System;
using System.Linq;
using System.Reflection;
using DSS.DSSLogger;

namespace DSS.FileOperationLib.Log
{
    /// <summary>
    /// File operation log: writes to the program's log through LogManager, and formats arguments
    /// for log lines.
    /// </summary>
    public class Logging
    {
        /// <summary>
        /// SOLLATRA.FileOperationLib.Log.Logging derives from this class.
        /// </summary>
        protected Logging()
        {
        }

        private static IDssLog Logger
        {
            get { return LogManager.GetFileLogger(ComponentType.DorviRel); }
        }

        public static void Debug(string className, string methodName, string message)
        {
            Logger.Debug(className, methodName, message);
        }

        public static void Debug(string className, string methodName, string format, params object[] args)
        {
            Logger.Debug(className, methodName, format, args);
        }

        public static void Debug(MethodBase method, string message, Exception exception)
        {
            Logger.Debug(method, message, exception);
        }

        public static void Info(string className, string methodName, string message)
        {
            Logger.Info(className, methodName, message);
        }

        public static void Info(string className, string methodName, string format, params object[] args)
        {
            Logger.Info(className, methodName, format, args);
        }

        public static void Info(MethodBase method, string message)
        {
            Logger.Info(method, message);
        }

        public static void Warn(string className, string methodName, string message)
        {
            Logger.Warn(className, methodName, message);
        }

        public static void Warn(MethodBase method, string message)
        {
            Logger.Warn(method, message);
        }

        public static void Error(string className, string methodName, string message)
        {
            Logger.Error(className, methodName, message);
        }

        public static void Error(string className, string methodName, string message, Exception exception)
        {
            Logger.Error(className, methodName, message, exception);
        }

        public static void Error(MethodBase method, string message)
        {
            Logger.Error(method, message);
        }

        public static void Error(MethodBase method, string message, Exception exception)
        {
            Logger.Error(method, message, exception);
        }

        /// <summary>
        /// A value in quotes, or null, so empty and missing values show in the log.
        /// </summary>
        public static string Str(object value)
        {
            return Str(value == null ? null : value.ToString());
        }

        /// <summary>
        /// A string in quotes, or null, so empty and missing values show in the log.
        /// </summary>
        public static string Str(string value)
        {
            return value == null ? "null" : "\"" + value + "\"";
        }

        /// <summary>
        /// The arguments, comma separated, e.g. "args: \"C:\\a.dss\", 3".
        /// </summary>
        public static string Args(params object[] args)
        {
            return "args: " + string.Join(", ", args.Select(arg => arg == null ? "null" : arg.ToString()));
        }

        /// <summary>
        /// A result code followed by its arguments.
        /// </summary>
        public static string ResArgs(Enum result, params object[] args)
        {
            return result + " " + Args(args);
        }
    }
}
