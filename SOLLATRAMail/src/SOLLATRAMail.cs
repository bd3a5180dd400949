/*
 * Puts several mail-protocol libraries behind one class and passes each operation on to the one
 * chosen when connecting. Connect calls Init, which builds an SMTP, POP3, IMAP or Outlook library
 * from the mail type and stores it in m_mailLib. The other operations hand their arguments to that
 * library and turn any exception into a SYSTEMERROR result, keeping the exception in m_myError.
 * error() later reports either the library's own error or that kept exception. Folder keys set
 * before Connect are passed on during Connect, and Disconnect clears the library and type. Two
 * small static classes answer dialog and protocol questions for Outlook only.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DSS.Mail;
using SOLLATRA.SOLLATRALogger;
using SOLLATRA.Mail;
using SOLLATRA.Mail.EMail;
using SOLLATRAMailOAuth;

namespace SOLLATRA.Mail
{
    #region --- 送信メール関連クラス群

    /// <summary>
    /// Factory for the address-selection dialog, which only the Outlook library supplies.
    /// </summary>
    public class ShowAddressDlg
    {
        /// <summary>
        /// Only OUTLOOK produces a dialog; every other type returns null, so callers must check for
        /// null before using the result.
        /// </summary>
        public static IDSSMailShowAddressDlg Create(EnumMailType eType)
        {
            if (eType == EnumMailType.OUTLOOK)
            {
                return SOLLATRAMailOutlook.CreateInstance();
            }
            return null;
        }
    }

    #endregion

    /// <summary>
    /// Static check of whether a mail protocol can be used, answered only for Outlook.
    /// </summary>
    public class EnableCheckMailProtocol
    {
        /// <summary>
        /// Returns true only when the type is OUTLOOK and the Outlook instance reports its protocol
        /// enabled; any other type, or an exception while asking, gives false.
        /// </summary>
        public static bool IsEnableProtocol(EnumMailType eType)
        {
            // The logger is obtained outside the try, so an exception from LogManager reaches the
            // caller instead of turning into false.
            ISollatraLog logger = LogManager.GetFileLogger(ComponentType.COM_COMMON);
            logger.Info(nameof(EnableCheckMailProtocol), nameof(IsEnableProtocol), "start");
            try
            {
                if (eType == EnumMailType.OUTLOOK)
                {
                    return SOLLATRAMailOutlook.CreateInstance().IsEnableProtocol();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and control falls through to the final
                // false.
                logger.Error(nameof(EnableCheckMailProtocol), nameof(IsEnableProtocol), "fatal", e);
            }
            return false;
        }
    }

    /// <summary>
    /// Emailクラス
    /// </summary>
    public class SOLLATRAMail : IDSSMail, IDSSMapi
    {
        /// <summary>
        /// Exception caught by the most recent failing call on this wrapper; most operations reset
        /// it to null first, so error() reports only the latest call's own failure.
        /// </summary>
        private SOLLATRAMailException m_myError;
        /// <summary>
        /// Protocol library chosen by Init; null before Connect, after Disconnect and after an Init
        /// exception, and every forwarding method dereferences it.
        /// </summary>
        private IDSSMail m_mailLib;
        /// <summary>
        /// OTHER until Init records a type; used in error messages and exposed through MailType.
        /// </summary>
        private EnumMailType m_eMailType;
        /// <summary>
        /// Folder keys stored by SetTargetInboxKeyList; the array reference itself is kept and
        /// later passed by ref to a MAPI-capable library in Connect.
        /// </summary>
        private string[] m_targetInboxKeyList;
        /// <summary>
        /// Set once in the constructor; if LogManager throws it stays null, and later calls then
        /// fail on their first log call and return SYSTEMERROR.
        /// </summary>
        private ISollatraLog m_logger;

        /// <summary>
        /// A logger failure here is not thrown but stored in m_myError, so construction always
        /// completes.
        /// </summary>
        public SOLLATRAMail()
        {
            m_eMailType = EnumMailType.OTHER;
            try
            {
                m_logger = LogManager.GetFileLogger(ComponentType.COM_COMMON);
                // ToString() serves as both the class tag and the message of this log entry.
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), ToString());
            }
            catch (Exception e)
            {
                m_myError = new SOLLATRAMailException(EnumSOLLATRAMailResult.SYSTEMERROR, "SOLLATRAMail Constractor Error ", e);
            }
        }

        #region メール情報ハンドル

        #region IDSSMail Members
        /// <summary>
        /// 取り込み対象フォルダ設定
        /// </summary>
        /// <param name="targetInboxKeyList"></param>
        public void SetTargetInboxKeyList(ref string[] targetInboxKeyList)
        {
            // Only stored here; the list reaches the library at the next Connect, so setting it
            // after connecting does not affect the current library.
            m_targetInboxKeyList = targetInboxKeyList;
        }
        /// <summary>
        /// 取り込み対象フォルダ
        /// </summary>
        /// <returns></returns>
        public List<OutlookInboxInfo> GetAllInboxInfoList()
        {
            // Stays null when nothing is connected or the current library does not implement
            // IDSSMapi (for example SMTP).
            List<OutlookInboxInfo> allInboxInfoList = null;
            if (m_mailLib != null && m_mailLib is IDSSMapi)
            {
                allInboxInfoList = ((IDSSMapi)m_mailLib).GetAllInboxInfoList();
            }
            return allInboxInfoList;
        }

        /// <summary>
        /// メール接続
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="connectparam"></param>
        /// <returns>EnumSOLLATRAMailResult 値</returns>
        public EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam)
        {
            // Connects in three steps: Init picks the library, MAPI-capable libraries get the
            // folder list, and the library's own Connect runs. m_myError is not reset here, so an
            // earlier error stays visible to error() after a successful Connect.
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SYSTEMERROR;
            try
            {
                // Logs the mail type and user name at debug level; the password is not logged.
                m_logger.Debug(ToString(), MethodInfo.GetCurrentMethod().ToString(), $"Connect:{eType.ToString()}:{connectparam.userName}");
                // Init assigns a new library to m_mailLib. For an unknown type it returns OTHER
                // and the previous library stays in place, and that OTHER is returned without
                // connecting.
                ret = Init(eType);
                if (ret == EnumSOLLATRAMailResult.SUCCESS)
                {
                    //IDSSMapi時は取り込み対象フォルダ設定
                    if (m_mailLib is IDSSMapi)
                    {
                        ((IDSSMapi)m_mailLib).SetTargetInboxKeyList(ref m_targetInboxKeyList);
                    }
                    // Runs only after Init succeeded and the folder list was handed over, so the
                    // OAuth step happens just before the library connects.
                    if(connectparam.IsOutlook)
                    {
                        // The OAuth token replaces the password in this call's copy of
                        // MailConnect (a struct), which the library then connects with; the
                        // caller's copy keeps its password.
                        SOLLATRAMailOAuth.OAuthOutlook.GetInstance().ExecuteOAuthAndSetTokenToPassword(ref connectparam.password);
                    }
                    // The library's result becomes the result of Connect.
                    ret = m_mailLib.Connect(eType, connectparam);
                }
                // Logged on every path that does not throw, including when Init returned a
                // failure.
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Connect end");
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                // The message uses m_eMailType, which already holds the new type if Init got as
                // far as recording it.
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Connect Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// メール切断
        /// </summary>
        /// <returns>EnumSOLLATRAMailResult</returns>
        public EnumSOLLATRAMailResult Disconnect()
        {
            // Reports success when nothing is connected, so calling Disconnect twice is harmless.
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Disconnect");
                if (m_mailLib == null)
                {
                    ret = EnumSOLLATRAMailResult.SUCCESS;
                }
                else
                {
                    // A failing result from the library (as opposed to an exception) is returned,
                    // but the library is still dropped below.
                    ret = m_mailLib.Disconnect();
                }
                // Skipped if the library throws, so after an exception m_mailLib and m_eMailType
                // keep their values.
                m_mailLib = null;
                m_eMailType = EnumMailType.OTHER;
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Disconnect Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// メールを送信する
        /// </summary>
        /// <param name="sendparam"></param>
        /// <returns>EnumSOLLATRAMailResult 値</returns>
        public EnumSOLLATRAMailResult Send(SendMailParams sendparam)
        {
            // Sends through the current library. Without a prior Connect, m_mailLib is null, and
            // the resulting exception is returned as SYSTEMERROR.
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Send");
                // A body counts as empty when it is null, empty, or made only of the characters in
                // Environment.NewLine. On Windows "\r\n\r\n" trims to "" and is empty, while a
                // single space is not, since only newline characters are trimmed.
                bool bTextEmpty = false;
                string NewLine = System.Environment.NewLine;
                String strIndex = sendparam.text;
                if (String.IsNullOrEmpty(strIndex)) bTextEmpty = true;
                else if (String.IsNullOrEmpty(strIndex.Trim(NewLine.ToCharArray()))) bTextEmpty = true;
                if (bTextEmpty) {
                    // An empty body gets the attachment file names appended, e.g. "\r\n" becomes
                    // "\r\n" followed by the names; a null body concatenates as empty, leaving
                    // just the names. A null Files collection throws here and the send is reported
                    // as SYSTEMERROR.
                    sendparam.text += sendparam.Files.FileNamesString();
                }
                // The library sees the possibly extended body; its result is returned unchanged.
                ret = m_mailLib.Send(sendparam);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Send Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// アカウントを検索するよう
        /// </summary>
        /// <param name="listProfile"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult SearchList(ref string[] listProfile)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "SearchList");
                // Profile lookup is left entirely to the library; the array is filled through the
                // ref parameter.
                ret = m_mailLib.SearchList(ref listProfile);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail SearchList Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// メール一覧を取得する
        /// </summary>
        /// <param name="recvparam">取得したメール情報を格納する配列（Indexによって格納）</param>
        /// <returns>EnumSOLLATRAMailResult 値</returns>
        public EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Recvlist");
                // The caller's cancel delegate is installed on the library only for this call and
                // cleared afterwards. If the library throws, the clearing line is skipped and the
                // delegate stays set on it.
                m_mailLib.CheckRecvlistCancel = CheckRecvlistCancel;
                // Fills recvparam with messages newer than lastTime as the library interprets it.
                ret = m_mailLib.Recvlist(ref recvparam, lastTime);
                m_mailLib.CheckRecvlistCancel = null;
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Recvlist Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// フォルダ名称指定してフォルダ内のメール一覧を取得する
        /// </summary>
        /// <param name="strFolder">対象フォルダ名</param>
        /// <param name="recvparam">取得したメール情報を格納する配列（Indexによって格納）</param>
        /// <returns>EnumSOLLATRAMailResult 値</returns>
        public EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Recvlist");
                // Same install-then-clear pattern as the other Recvlist, here limited to the named
                // folder.
                m_mailLib.CheckRecvlistCancel = CheckRecvlistCancel;
                ret = m_mailLib.Recvlist(strFolder, ref recvparam, lastTime);
                m_mailLib.CheckRecvlistCancel = null;
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Recvlist Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }


        /// <summary>
        /// 添付ファイルを取得する
        /// </summary>
        /// <param name="message"></param>
        /// <param name="fileItem"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult Recvfile(RecvMailParams message, RecvMailFile fileItem)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Recvfile");
                // Passes the message and attachment item on as they are; where the file ends up is
                // decided by the library.
                ret = m_mailLib.Recvfile(message, fileItem);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Recvfile Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }
        /// <summary>
        /// フォルダ上で移動を行った際に「自動的に」index番号が
        /// 変更されてしまう。これはインターフェイスを変えられない
        /// ために、pop3の時にここでMessageIddを使って
        /// messageIdをつかってルール取り込み時チェックを  invalid indexが エラーにならないように 
        /// フォルダ内をMessageID順に検索して本来のIndexにしてindexを
        /// 書き換える
        /// </summary>
        /// <param name="recvparam"></param>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult GetMessageId(RecvMailParams recvparam, ref int messageId)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "GetMessageId");
                // For POP3 the library looks up the message number again, because moving messages
                // renumbers them and a stale index would fail.
                if (m_mailLib is SOLLATRAMailPop)
                {
                    ret = ((SOLLATRAMailPop)m_mailLib).GetMessageId(recvparam, ref messageId);
                }
                else
                {
                    // For every other library the ID already stored in recvparam is returned as is
                    // and counts as success.
                    messageId = recvparam.nMessageID;
                    ret = EnumSOLLATRAMailResult.SUCCESS;
                }
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                // The exception is kept in m_myError with the mail type for error() to report.
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Deletemail Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }
        /// <summary>
        /// 引数のメール情報を削除する。
        /// </summary>
        /// <param name="recvparam"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult Deletemail(RecvMailParams recvparam)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Deletemail");
                // Deletion is left to the library; recvparam identifies the message as Recvlist
                // returned it.
                ret = m_mailLib.Deletemail(recvparam);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Deletemail Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// メールアドレス帳情報を取得
        /// </summary>
        /// <param name="addrlist"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult Addrlist(ref MailAddresses addrlist)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Addrlist");
                // Fills addrlist from the library's address source without naming a book.
                ret = m_mailLib.Addrlist(ref addrlist);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Addrlist Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }
        /// <summary>
        /// メールアドレス帳情報を取得
        /// </summary>
        /// <param name="selectaddressbook"></param>
        /// <param name="addrlist"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult Addrlist(AddressBook selectaddressbook, ref MailAddresses addrlist)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "Addrlist");
                // Same as the other Addrlist, but reads only from the address book given.
                ret = m_mailLib.Addrlist(selectaddressbook, ref addrlist);
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail Addrlist Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }
        /// <summary>
        /// アドレス帳一覧を取得
        /// </summary>
        /// <param name="addrList"></param>
        /// <returns></returns>
        public EnumSOLLATRAMailResult AddrBookList(ref AddressBook[] addrList)
        {
            EnumSOLLATRAMailResult ret = EnumSOLLATRAMailResult.SUCCESS;
            m_myError = null;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), "AddrBookList");
                // Fills addrList with the available address books; an empty or null result is
                // whatever the library returns.
                ret = m_mailLib.AddrBookList(ref addrList); 
            }
            catch (Exception e)
            {
                ret = EnumSOLLATRAMailResult.SYSTEMERROR;
                m_myError = new SOLLATRAMailException(ret, "SOLLATRAMail AddrBookList Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// 最後に発生したエラーコードを取得
        /// </summary>
        /// <returns></returns>
        public int Lasterror()
        {
            // -1 means no code could be read (no library or an exception); unlike the operations,
            // this does not reset m_myError.
            int result = -1;
            try
            {
                result = m_mailLib.GetLatestLibErrorCode;
            }
            catch (Exception e)
            {
                m_myError = new SOLLATRAMailException(EnumSOLLATRAMailResult.SYSTEMERROR, "SOLLATRAMail Lasterror Error " + m_eMailType.ToString(), e);
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                }
            }
            return result;
        }
        /// <summary>
        /// 最後に発生したエラーコードを取得
        /// </summary>
        public int GetLatestLibErrorCode
        {
            get
            {
                int result = -1;
                try
                {
                    // Same lookup as Lasterror; -1 when there is no library or reading the code
                    // throws.
                    result = m_mailLib.GetLatestLibErrorCode;
                }
                catch (Exception e)
                {
                    m_myError = new SOLLATRAMailException(EnumSOLLATRAMailResult.SYSTEMERROR, "SOLLATRAMail GetLatestLibErrorCode Error " + m_eMailType.ToString(), e);
                    if (m_logger != null)
                    {
                        m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 最後に発生したエラーテキストを取得
        /// </summary>
        public string GetLatestLibErrorText
        {
            get
            {
                // An empty string is returned when there is no library or the library throws.
                string result = string.Empty;
                try
                {
                    result = m_mailLib.GetLatestLibErrorText;
                }
                catch (Exception e)
                {
                    m_myError = new SOLLATRAMailException(EnumSOLLATRAMailResult.SYSTEMERROR, "SOLLATRAMail GetLatestLibErrorText Error " + m_eMailType.ToString(), e);
                    if (m_logger != null)
                    {
                        m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), MethodInfo.GetCurrentMethod().ToString(), e);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Caller-supplied cancel check, passed to the library only while a Recvlist call runs.
        /// </summary>
        public CheckRecvlistCancelDelegate CheckRecvlistCancel { get; set; }

        /// <summary>
        /// 最後に発生したエラーの例外を返却
        /// </summary>
        /// <returns></returns>
        public SOLLATRAMailException error()
        {
            // error() never returns null; it always returns an exception object.
            SOLLATRAMailException outException = null;
            // A nonzero library error code takes precedence, so the library's own exception wins
            // over m_myError. This check is outside any try, so a library that throws here makes
            // error() throw.
            if (m_mailLib != null && m_mailLib.GetLatestLibErrorCode != 0)
            {
                outException = m_mailLib.error();
            }
            else if (m_myError != null)
            {
                outException = m_myError;
            }
            else
            {
                // When nothing failed, a placeholder with FAILED and an empty inner exception is
                // returned.
                outException = new SOLLATRAMailException(EnumSOLLATRAMailResult.FAILED," ", new Exception());
            }
            return outException;

        }

        #endregion

        #endregion


        /// <summary>
        /// 変数とオブジェクトの初期化
        /// </summary>
        /// <param name="mailType"></param>
        /// <returns></returns>
        EnumSOLLATRAMailResult Init(EnumMailType mailType)
        {
            // Each call replaces m_mailLib with a new library for the requested type.
            EnumSOLLATRAMailResult ret;
            try
            {
                m_logger.Info(ToString(), MethodInfo.GetCurrentMethod().ToString(), mailType.ToString());
                ret = EnumSOLLATRAMailResult.SUCCESS;
                // SMTP, POP3, IMAP and OUTLOOK each get a library; any other value falls to
                // default.
                switch (mailType)
                {
                    case EnumMailType.SMTP:
                        m_mailLib = CreateSMTP();
                        break;
                    case EnumMailType.POP3:
                        m_mailLib = CreatePOP();
                        break;
                    case EnumMailType.IMAP:
                        m_mailLib = CreateIMAP();
                        break;
                    case EnumMailType.OUTLOOK:
                        m_mailLib = CreateOutlook();
                        break;
                    default:
                        // An unsupported type returns OTHER and leaves m_mailLib unchanged.
                        ret = EnumSOLLATRAMailResult.OTHER;
                        break;
                }
                // The type is recorded even when default was taken, so MailType can name a type
                // that has no matching library.
                m_eMailType = mailType;
            }
            catch (Exception e)
            {
                // If building a library throws, type and library are cleared, and SUBMAIL_ERROR
                // makes Connect skip connecting.
                m_eMailType = EnumMailType.OTHER;
                m_mailLib = null;
                ret = EnumSOLLATRAMailResult.SUBMAIL_ERROR;
                if (m_logger != null)
                {
                    m_logger.Fatal(ToString(), MethodInfo.GetCurrentMethod().ToString(), e.ToString(), e);
                }
            }
            return ret;
        }

        /// <summary>
        /// Outlookのデフォルトでのプロファイル
        /// </summary>
        /// <returns></returns>
        public static string GetDefalutProfileName()
        {
            // Asks a freshly obtained Outlook instance, whatever this wrapper is connected to, so
            // it works before Connect.
            return SOLLATRAMailOutlook.CreateInstance().GetDefalutProfileName();
        }

        // メールプロトコルのライブラリ取得群

        IDSSMail CreateSMTP()
        {
            // The SMTP, POP3 and IMAP libraries are new instances that share this wrapper's
            // logger.
            return new SOLLATRAMailSmtp(m_logger);
        }
        IDSSMail CreatePOP()
        {
            return new SOLLATRAMailPop(m_logger);
        }
        IDSSMail CreateIMAP()
        {
            return new SOLLATRAMailImap(m_logger);
        }
        IDSSMail CreateOutlook()
        {
            // Outlook comes from its own factory method and takes no logger.
            return SOLLATRAMailOutlook.CreateInstance();
        }
        /// <summary>
        /// OTHER before Connect, after Disconnect and after an Init exception; otherwise the type
        /// last given to Init.
        /// </summary>
        public EnumMailType MailType { get { return m_eMailType; } }
    }
}
