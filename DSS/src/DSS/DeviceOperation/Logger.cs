/*
 * Static logging helpers for the device operation component: each gets the file logger for
 * COT_DEVICEOPERATION from LogManager and forwards the call at the INFO, WARN, ERROR or DEBUG
 * level. Only the write is inside try, and its exceptions are swallowed, so logging failures do
 * not reach the caller. The logger is fetched again on every call rather than kept.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Reflection;

    using DSS.DSSLogger;

    internal class Logger
    {
        /// <summary>
        /// INFOログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">メッセージ</param>
        internal static void LogInfo(MethodBase method, string message)
        {
            // This lookup sits outside the try, so only exceptions from log.Info are swallowed.
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Info(method, message);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// INFOログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="format">書式指定文字列</param>
        /// <param name="args">オブジェクトの配列</param>
        internal static void LogInfo(MethodBase method, string format, params object[] args)
        {
            // A call that passes only a message binds to the single-string overload above, because
            // C# prefers the non-params form, so the text is never treated as a format string
            // there.
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Info(method, format, args);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// WARNログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">メッセージ</param>
        internal static void LogWarn(MethodBase method, string message)
        {
            // Same pattern as the INFO helpers at WARN level.
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Warn(method, message);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// WARNログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="format">書式指定文字列</param>
        /// <param name="args">オブジェクトの配列</param>
        internal static void LogWarn(MethodBase method, string format, params object[] args)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Warn(method, format, args);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// WARNログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="ex">エラー例外</param>
        internal static void LogWarn(MethodBase method, Exception ex)
        {
            // With a string and an Exception, overload resolution picks the (method, message, ex)
            // overload, not the params one, so the exception is logged with an empty message.
            Logger.LogWarn(method, string.Empty, ex);
        }

        /// <summary>
        /// WARNログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">付帯事項</param>
        /// <param name="ex">エラー例外</param>
        internal static void LogWarn(MethodBase method, string message, Exception ex)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                // Passes the exception to the logger as its own argument rather than as a format
                // argument.
                log.Warn(method, message, ex);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// ERRORログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">メッセージ</param>
        internal static void LogError(MethodBase method, string message)
        {
            // The ERROR overloads follow the same pattern: lookup outside the try, the write
            // inside, and failures discarded.
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Error(method, message);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// ERRORログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="format">書式指定文字列</param>
        /// <param name="args">オブジェクトの配列</param>
        internal static void LogError(MethodBase method, string format, params object[] args)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Error(method, format, args);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// ERRORログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">付帯事項</param>
        /// <param name="ex">エラー例外</param>
        internal static void LogError(MethodBase method, string message, Exception ex)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                log.Error(method, message, ex);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// ERRORログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="ex">エラー例外</param>
        internal static void LogError(MethodBase method, Exception ex)
        {
            // Binds to the (method, message, ex) overload, the same as the WARN version, with an
            // empty message.
            Logger.LogError(method, string.Empty, ex);
        }

        /// <summary>
        /// DEBUGログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="message">メッセージ</param>
        internal static void LogDebug(MethodBase method, string message)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                // DEBUG entries take the declaring type name and the method name separately; if
                // method or its DeclaringType is null, the exception is swallowed and the entry is
                // dropped.
                log.Debug(method.DeclaringType.Name, method.Name, message);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }

        /// <summary>
        /// DEBUGログ出力
        /// </summary>
        /// <param name="method">出力元メソッド</param>
        /// <param name="format">書式指定文字列</param>
        /// <param name="args">オブジェクトの配列</param>
        internal static void LogDebug(MethodBase method, string format, params object[] args)
        {
            IDssLog log = LogManager.GetFileLogger(ComponentType.COT_DEVICEOPERATION);

            try
            {
                // Format and arguments go to the logger unformatted; a format error inside the
                // logger is swallowed like any other.
                log.Debug(method.DeclaringType.Name, method.Name, format, args);
            }
            catch (Exception)
            {
                // 握りつぶし
            }
        }
    }
}
