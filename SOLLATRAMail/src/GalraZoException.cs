/*
 * Carries a mail result code with its message, so Run can return that code instead of FAILED.
 */
using System;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlookラッパーの例外
    /// </summary>
    public class GalraZoException : Exception
    {
        /// <summary>
        /// When only a message is given, the result defaults to FAILED.
        /// </summary>
        public GalraZoException(string message)
            : this(EnumSOLLATRAMailResult.FAILED, message)
        {
        }

        public GalraZoException(EnumSOLLATRAMailResult result, string message)
            : base(message)
        {
            Result = result;
        }

        /// <summary>処理結果</summary>
        public EnumSOLLATRAMailResult Result { get; private set; }
    }
}
