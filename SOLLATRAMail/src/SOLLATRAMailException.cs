/*
 * Carries the failed result code together with the message and the exception that caused it. Fail
 * builds one of these for each failure it records.
 */
using System;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// メールライブラリの例外
    /// </summary>
    public class SOLLATRAMailException : Exception
    {
        public SOLLATRAMailException(EnumSOLLATRAMailResult result, string message, Exception innerException)
            : base(message, innerException)
        {
            Result = result;
        }

        /// <summary>処理結果</summary>
        public EnumSOLLATRAMailResult Result { get; private set; }
    }
}
