/*
 * Gives each protocol library one way to run an operation and record its outcome. Run clears the
 * last error, runs the body and turns any exception into a result code through Fail. Fail stores
 * the code, text and exception that GetLatestLibErrorCode, GetLatestLibErrorText and error() read
 * back. Operations a subclass does not override also go through Fail, with OTHER, so callers get a
 * failed result instead of an exception.
 */
using System;
using System.Collections.Generic;
using DSS.Mail;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Common part of the protocol libraries behind SOLLATRAMail: the last error, the cancel
    /// callback, and the operations a protocol does not offer (they answer OTHER).
    /// </summary>
    public abstract class SOLLATRAMailLibrary : IDSSMail
    {
        protected ISollatraLog m_logger;
        private int m_errorCode;
        private string m_errorText = string.Empty;
        /// <summary>
        /// Null until a failure is recorded, and reset to null at the start of each Run.
        /// </summary>
        private SOLLATRAMailException m_error;

        protected SOLLATRAMailLibrary(ISollatraLog logger)
        {
            m_logger = logger;
        }

        public abstract EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam);
        public abstract EnumSOLLATRAMailResult Disconnect();

        public virtual EnumSOLLATRAMailResult Send(SendMailParams sendparam) { return Unsupported(nameof(Send)); }
        public virtual EnumSOLLATRAMailResult SearchList(ref string[] listProfile) { return Unsupported(nameof(SearchList)); }
        public virtual EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime) { return Unsupported(nameof(Recvlist)); }
        public virtual EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime) { return Unsupported(nameof(Recvlist)); }
        public virtual EnumSOLLATRAMailResult Recvfile(RecvMailParams message, RecvMailFile fileItem) { return Unsupported(nameof(Recvfile)); }
        public virtual EnumSOLLATRAMailResult Deletemail(RecvMailParams recvparam) { return Unsupported(nameof(Deletemail)); }
        public virtual EnumSOLLATRAMailResult Addrlist(ref MailAddresses addrlist) { return Unsupported(nameof(Addrlist)); }
        public virtual EnumSOLLATRAMailResult Addrlist(AddressBook selectaddressbook, ref MailAddresses addrlist) { return Unsupported(nameof(Addrlist)); }
        public virtual EnumSOLLATRAMailResult AddrBookList(ref AddressBook[] addrList) { return Unsupported(nameof(AddrBookList)); }

        /// <summary>最後に発生したエラーコード (0 = エラーなし, それ以外は失敗した結果の値)</summary>
        public int GetLatestLibErrorCode { get { return m_errorCode; } }
        /// <summary>最後に発生したエラーテキスト</summary>
        public string GetLatestLibErrorText { get { return m_errorText; } }
        public CheckRecvlistCancelDelegate CheckRecvlistCancel { get; set; }
        public SOLLATRAMailException error() { return m_error; }

        /// <summary>
        /// 受信一覧の取得を中断するか
        /// </summary>
        protected bool IsRecvlistCanceled()
        {
            // A null callback counts as not cancelled.
            return CheckRecvlistCancel != null && CheckRecvlistCancel();
        }

        /// <summary>
        /// Runs one operation and keeps its error. A refused sign-in gives CONFIG_AUTHENTICATE, an
        /// Outlook wrapper error its own result, any other failure FAILED.
        /// </summary>
        protected EnumSOLLATRAMailResult Run(string operation, Func<EnumSOLLATRAMailResult> body)
        {
            // Clearing first means a successful run leaves code 0, empty text and no exception,
            // even after an earlier failure.
            m_errorCode = 0;
            m_errorText = string.Empty;
            m_error = null;
            try
            {
                return body();
            }
            catch (Exception e)
            {
                // The checks run in order so that a MailKit sign-in failure or a wrapper error
                // gets its own result. Any other exception keeps FAILED.
                EnumSOLLATRAMailResult result = EnumSOLLATRAMailResult.FAILED;
                if (e is MailKit.Security.AuthenticationException)
                {
                    result = EnumSOLLATRAMailResult.CONFIG_AUTHENTICATE;
                }
                else if (e is GalraZoException)
                {
                    // The wrapper's own code is passed through; for example, the one-argument
                    // constructor gives FAILED.
                    result = ((GalraZoException)e).Result;
                }
                // Logging is skipped when no logger was given. The exception is caught here and
                // not rethrown.
                m_logger?.Error(GetType().Name, operation, e.Message, e);
                return Fail(result, e.Message, e);
            }
        }

        /// <summary>
        /// 失敗を記録して結果を返す
        /// </summary>
        protected EnumSOLLATRAMailResult Fail(EnumSOLLATRAMailResult result, string message, Exception e = null)
        {
            // The stored code is the integer value of the failed result.
            m_errorCode = (int)result;
            m_errorText = message;
            m_error = new SOLLATRAMailException(result, message, e);
            return result;
        }

        private EnumSOLLATRAMailResult Unsupported(string operation)
        {
            // For example, SOLLATRAMailSmtp.Send returns OTHER with the text "SOLLATRAMailSmtp
            // does not offer Send".
            return Fail(EnumSOLLATRAMailResult.OTHER, GetType().Name + " does not offer " + operation);
        }
    }
}
