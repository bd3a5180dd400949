/*
 * Every level method funnels into Write. Write filters by the component's registry settings,
 * builds the text outside the lock, then, under lockObject, opens or reuses the StreamWriter and
 * appends one line. The writer and the file name it was opened for are the shared state.
 * CloseWriter clears both on a settings change, on Dispose and, in minimal locking, after each
 * line, so the next Write opens whatever file is configured at that moment. The diagnosis header
 * is written through ILogWriter.WriteLine, still under the lock, only into a file that did not
 * exist before opening.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace DSS.DSSLogger
{
    /// <summary>
    /// Writes one component's log lines to &lt;component&gt;.log in the folder its LogRegistry
    /// names, when logging is enabled for the component and the line's level is within the set
    /// level. A new file starts with the diagnosis header. A logging failure never reaches the
    /// caller.
    /// </summary>
    internal class FileLogger : SOLLATRA.SOLLATRALogger.ISollatraLog, ILogWriter, IDisposable
    {
        private readonly ComponentType component;
        private readonly LogRegistry registry;
        /// <summary>
        /// Guards writer and writerFile, which Write changes and which CloseWriter also clears from
        /// the registry change event.
        /// </summary>
        private readonly object lockObject = new object();
        private StreamWriter writer;
        /// <summary>
        /// The path that writer was opened for; it is compared with OutputFileName on every line to
        /// notice a changed setting.
        /// </summary>
        private string writerFile;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="component">ComponentType</param>
        /// <param name="monitor">monitor of the logging registry key</param>
        internal FileLogger(ComponentType component, RegistryUtils.RegistryMonitor monitor)
        {
            this.component = component;
            registry = new LogRegistry(component, monitor);
            // The output file or locking model may have changed: reopen on the next line.
            registry.regChange += CloseWriter;
        }

        /// <summary>
        /// Closes the file and stops following the settings.
        /// </summary>
        public void Dispose()
        {
            registry.Dispose();
            CloseWriter();
        }

        /// <summary>
        /// Each overload only fixes the level and forwards to Write. The format overloads pass
        /// args, so the text is run through string.Format; the others pass null, so braces in a
        /// plain message are written as they are.
        /// </summary>
        public void Debug(string className, string methodName, string message)
        {
            Write(LevelType.LevelDebug, className, methodName, message, null, null);
        }

        public void Debug(string className, string methodName, string message, Exception exception)
        {
            Write(LevelType.LevelDebug, className, methodName, message, null, exception);
        }

        public void Debug(string className, string methodName, string format, params object[] args)
        {
            Write(LevelType.LevelDebug, className, methodName, format, args, null);
        }

        /// <summary>
        /// DeclaringType can be null, and then the class part is empty, giving a line such as ".Run
        /// - text".
        /// </summary>
        public void Debug(MethodBase method, string message)
        {
            Write(LevelType.LevelDebug, method.DeclaringType?.Name, method.Name, message, null, null);
        }

        public void Debug(MethodBase method, string message, Exception exception)
        {
            Write(LevelType.LevelDebug, method.DeclaringType?.Name, method.Name, message, null, exception);
        }

        public void Debug(MethodBase method, string format, params object[] args)
        {
            Write(LevelType.LevelDebug, method.DeclaringType?.Name, method.Name, format, args, null);
        }

        public void Info(string className, string methodName, string message)
        {
            Write(LevelType.LevelInfo, className, methodName, message, null, null);
        }

        public void Info(string className, string methodName, string message, Exception exception)
        {
            Write(LevelType.LevelInfo, className, methodName, message, null, exception);
        }

        public void Info(string className, string methodName, string format, params object[] args)
        {
            Write(LevelType.LevelInfo, className, methodName, format, args, null);
        }

        public void Info(MethodBase method, string message)
        {
            Write(LevelType.LevelInfo, method.DeclaringType?.Name, method.Name, message, null, null);
        }

        public void Info(MethodBase method, string message, Exception exception)
        {
            Write(LevelType.LevelInfo, method.DeclaringType?.Name, method.Name, message, null, exception);
        }

        public void Info(MethodBase method, string format, params object[] args)
        {
            Write(LevelType.LevelInfo, method.DeclaringType?.Name, method.Name, format, args, null);
        }

        public void Warn(string className, string methodName, string message)
        {
            Write(LevelType.LevelWarn, className, methodName, message, null, null);
        }

        public void Warn(string className, string methodName, string message, Exception exception)
        {
            Write(LevelType.LevelWarn, className, methodName, message, null, exception);
        }

        public void Warn(string className, string methodName, string format, params object[] args)
        {
            Write(LevelType.LevelWarn, className, methodName, format, args, null);
        }

        public void Warn(MethodBase method, string message)
        {
            Write(LevelType.LevelWarn, method.DeclaringType?.Name, method.Name, message, null, null);
        }

        public void Warn(MethodBase method, string message, Exception exception)
        {
            Write(LevelType.LevelWarn, method.DeclaringType?.Name, method.Name, message, null, exception);
        }

        public void Warn(MethodBase method, string format, params object[] args)
        {
            Write(LevelType.LevelWarn, method.DeclaringType?.Name, method.Name, format, args, null);
        }

        public void Error(string className, string methodName, string message)
        {
            Write(LevelType.LevelError, className, methodName, message, null, null);
        }

        public void Error(string className, string methodName, string message, Exception exception)
        {
            Write(LevelType.LevelError, className, methodName, message, null, exception);
        }

        public void Error(string className, string methodName, string format, params object[] args)
        {
            Write(LevelType.LevelError, className, methodName, format, args, null);
        }

        public void Error(MethodBase method, string message)
        {
            Write(LevelType.LevelError, method.DeclaringType?.Name, method.Name, message, null, null);
        }

        public void Error(MethodBase method, string message, Exception exception)
        {
            Write(LevelType.LevelError, method.DeclaringType?.Name, method.Name, message, null, exception);
        }

        public void Error(MethodBase method, string format, params object[] args)
        {
            Write(LevelType.LevelError, method.DeclaringType?.Name, method.Name, format, args, null);
        }

        public void Fatal(string className, string methodName, string message)
        {
            Write(LevelType.LevelFatal, className, methodName, message, null, null);
        }

        public void Fatal(string className, string methodName, string message, Exception exception)
        {
            Write(LevelType.LevelFatal, className, methodName, message, null, exception);
        }

        public void Fatal(string className, string methodName, string format, params object[] args)
        {
            Write(LevelType.LevelFatal, className, methodName, format, args, null);
        }

        public void Fatal(MethodBase method, string message)
        {
            Write(LevelType.LevelFatal, method.DeclaringType?.Name, method.Name, message, null, null);
        }

        public void Fatal(MethodBase method, string message, Exception exception)
        {
            Write(LevelType.LevelFatal, method.DeclaringType?.Name, method.Name, message, null, exception);
        }

        public void Fatal(MethodBase method, string format, params object[] args)
        {
            Write(LevelType.LevelFatal, method.DeclaringType?.Name, method.Name, format, args, null);
        }

        /// <summary>
        /// One line: time, thread, level, class.method and the message, then the exception if any.
        /// </summary>
        private void Write(LevelType level, string className, string methodName, string message, object[] args, Exception exception)
        {
            // Levels rise from Off (0) to Debug (5), so a line passes when its level is at or
            // below the set one. With Warn (3) set, Error (2) is written and Info (4) is not; with
            // Off set, nothing is written.
            if (!registry.LoggingEnabled || level > registry.LoggingLevel)
            {
                return;
            }

            try
            {
                // The text is built before taking the lock, so formatting, including a
                // string.Format that throws, does not hold up other threads.
                StringBuilder line = new StringBuilder();
                // {2,-5} pads the level name to five characters, so INFO and WARN line up with
                // ERROR and FATAL.
                line.AppendFormat("{0:yyyy-MM-dd HH:mm:ss,fff} [{1}] {2,-5} {3}.{4} - ",
                    DateTime.Now, Thread.CurrentThread.ManagedThreadId, LevelName(level), className, methodName);
                line.Append(args == null ? message : string.Format(message, args));
                if (exception != null)
                {
                    // The exception's text, which includes its stack trace, starts on its own
                    // line.
                    line.AppendLine().Append(exception);
                }

                lock (lockObject)
                {
                    string file = registry.OutputFileName;
                    // Reopens when nothing is open or when the configured file name differs from
                    // the one that is open.
                    if (writer == null || writerFile != file)
                    {
                        CloseWriter();
                        // Checked before opening, because FileMode.Append creates a missing file.
                        // The header therefore goes only into a file created here, not in again on
                        // every reopen.
                        bool newFile = !File.Exists(file);
                        // Sharing read, write and delete lets other processes read, append to or
                        // remove the log while this writer holds it.
                        writer = new StreamWriter(new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8);
                        writerFile = file;
                        if (newFile)
                        {
                            // Runs only after writer and writerFile are set, because the header is
                            // written through ILogWriter.WriteLine on this same writer.
                            Diagnosis.DSSDiagnosis.Diagnosis(component, this);
                        }
                    }
                    writer.WriteLine(line.ToString());
                    // Flushed after each line so the text reaches disk even if the process ends
                    // without Dispose.
                    writer.Flush();
                    if (registry.LockingModel == LockingModelType.LockingMinimal)
                    {
                        // Minimal locking releases the file after every line; the next Write
                        // reopens it in append mode.
                        CloseWriter();
                    }
                }
            }
            catch
            {
                // ログ出力の失敗は呼出し側に返さない
            }
        }

        /// <summary>
        /// Writes a diagnosis line to the open file.
        /// </summary>
        void ILogWriter.WriteLine(string line)
        {
            // Uses writer without a null check, so call it only while Write holds the file open,
            // as during the header.
            writer.WriteLine(line);
        }

        private void CloseWriter()
        {
            // The lock keeps a settings-change close from disposing the writer in the middle of a
            // Write. Calling it from inside Write's lock is fine, because Monitor is re-entrant.
            lock (lockObject)
            {
                writer?.Dispose();
                writer = null;
                // Clearing writerFile as well forces a reopen even when the configured file name
                // has not changed.
                writerFile = null;
            }
        }

        private static string LevelName(LevelType level)
        {
            // Write only receives Fatal through Debug, so the default case stands for Debug.
            switch (level)
            {
                case LevelType.LevelFatal: return "FATAL";
                case LevelType.LevelError: return "ERROR";
                case LevelType.LevelWarn: return "WARN";
                case LevelType.LevelInfo: return "INFO";
                default: return "DEBUG";
            }
        }
    }
}
