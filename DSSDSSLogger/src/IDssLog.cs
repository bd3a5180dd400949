/*
 * Declares the logging calls shared by all components. There are five levels, each with the same
 * six overloads, and FileLogger implements them all by sending them to one writer. The overloads
 * differ only in how the source is named and what the text holds. The source is either class and
 * method names as strings, or a MethodBase whose declaring type and name stand in for them. The
 * text is a plain message, a message with an exception appended, or a format string with
 * arguments.
 */
using System;
using System.Reflection;

namespace DSS.DSSLogger
{
    /// <summary>
    /// A component's log. Each level takes the class and method names (or the method itself) and a
    /// message, a message and an exception, or a format and its arguments.
    /// </summary>
    public interface IDssLog
    {
        /// <summary>
        /// In FileLogger only the params overloads run string.Format, so a plain message keeps any
        /// braces it contains.
        /// </summary>
        void Debug(string className, string methodName, string message);
        void Debug(string className, string methodName, string message, Exception exception);
        void Debug(string className, string methodName, string format, params object[] args);
        void Debug(MethodBase method, string message);
        void Debug(MethodBase method, string message, Exception exception);
        void Debug(MethodBase method, string format, params object[] args);

        /// <summary>
        /// Info, Warn, Error and Fatal repeat the six shapes of Debug and differ only in the level
        /// each line is filtered and labelled by.
        /// </summary>
        void Info(string className, string methodName, string message);
        void Info(string className, string methodName, string message, Exception exception);
        void Info(string className, string methodName, string format, params object[] args);
        void Info(MethodBase method, string message);
        void Info(MethodBase method, string message, Exception exception);
        void Info(MethodBase method, string format, params object[] args);

        void Warn(string className, string methodName, string message);
        void Warn(string className, string methodName, string message, Exception exception);
        void Warn(string className, string methodName, string format, params object[] args);
        void Warn(MethodBase method, string message);
        void Warn(MethodBase method, string message, Exception exception);
        void Warn(MethodBase method, string format, params object[] args);

        void Error(string className, string methodName, string message);
        void Error(string className, string methodName, string message, Exception exception);
        void Error(string className, string methodName, string format, params object[] args);
        void Error(MethodBase method, string message);
        void Error(MethodBase method, string message, Exception exception);
        void Error(MethodBase method, string format, params object[] args);

        void Fatal(string className, string methodName, string message);
        void Fatal(string className, string methodName, string message, Exception exception);
        void Fatal(string className, string methodName, string format, params object[] args);
        void Fatal(MethodBase method, string message);
        void Fatal(MethodBase method, string message, Exception exception);
        void Fatal(MethodBase method, string format, params object[] args);
    }
}
