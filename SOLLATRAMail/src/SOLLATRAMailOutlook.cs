/*
 * Receives mail from Outlook through one static wrapper shared by all instances, so logging on or
 * off in one instance affects the others. Connect logs on to the profile named by hostName, and
 * SetTargetInboxKeyList picks the store IDs that SearchList hands out. Recvlist lists a store's
 * mails newer than a given time, and Recvfile saves an attachment found by the entry ID kept as
 * the mail's UID. Connect, Disconnect, Recvlist and Recvfile run inside Run, so their failures
 * become result codes.
 */
using System;
using System.Collections.Generic;
using DSS.Mail;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlook library behind SOLLATRAMail: receives from the inboxes of the profile's message
    /// stores through the Outlook wrapper. The target keys are store IDs; a mail's UID is its
    /// entry ID.
    /// </summary>
    public class SOLLATRAMailOutlook : SOLLATRAMailLibrary, IDSSMapi, IDSSMailShowAddressDlg
    {
        /// <summary>Outlook COM OM のラッパー (静的使用)</summary>
        private static readonly IOutlookObjectWrapper s_wrapper = new OutlookObjectWrapper();

        private string[] m_targetInboxKeyList;

        /// <summary>
        /// The private constructor forces creation through CreateInstance.
        /// </summary>
        private SOLLATRAMailOutlook() : base(LogManager.GetFileLogger(ComponentType.GalraZo))
        {
        }

        public static SOLLATRAMailOutlook CreateInstance()
        {
            return new SOLLATRAMailOutlook();
        }

        /// <summary>
        /// Outlookが使えるか
        /// </summary>
        public bool IsEnableProtocol()
        {
            return s_wrapper.ExistsOutlookApplication();
        }

        /// <summary>
        /// Outlookのデフォルトのプロファイル名
        /// </summary>
        public string GetDefalutProfileName()
        {
            return s_wrapper.DefaultProfileName;
        }

        /// <summary>
        /// プロファイル (hostName) にログオンする
        /// </summary>
        public override EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam)
        {
            return Run(nameof(Connect), () =>
            {
                // hostName carries the Outlook profile name here, not a server.
                s_wrapper.Logon(connectparam.hostName, connectparam.password);
                if (!s_wrapper.IsConnectedSession())
                {
                    // The one-argument GalraZoException gives FAILED, which Run returns as the
                    // result.
                    throw new GalraZoException("No Outlook session for the profile " + connectparam.hostName);
                }
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Disconnect()
        {
            return Run(nameof(Disconnect), () =>
            {
                s_wrapper.Logoff();
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public void SetTargetInboxKeyList(ref string[] targetInboxKeyList)
        {
            // The array reference is kept, not copied, so later changes the caller makes to it
            // show up in SearchList.
            m_targetInboxKeyList = targetInboxKeyList;
        }

        public List<OutlookInboxInfo> GetAllInboxInfoList()
        {
            // Runs outside Run, so a wrapper exception here reaches the caller instead of becoming
            // a result code.
            List<OutlookInboxInfo> inboxes = new List<OutlookInboxInfo>();
            // Read once and passed to each GetStoreInfo call, so every store is compared against
            // the same default ID.
            string defaultStoreID = s_wrapper.DefaultStoreID;
            for (int i = 0; i < s_wrapper.StoresCount; i++)
            {
                MailStore store = s_wrapper.GetStoreInfo(i, defaultStoreID);
                inboxes.Add(new OutlookInboxInfo { StoreID = store.StoreID, DisplayName = store.DisplayName, IsDefault = store.IsDefault });
            }
            return inboxes;
        }

        /// <summary>
        /// 取り込み対象のストア (未設定ならデフォルトのストア)
        /// </summary>
        public override EnumSOLLATRAMailResult SearchList(ref string[] listProfile)
        {
            // With no targets set, or an empty list, the default store's ID becomes the only key;
            // for example, null targets give { DefaultStoreID }. Nothing here goes through Run, so
            // the last error stays as it was.
            listProfile = (m_targetInboxKeyList != null && m_targetInboxKeyList.Length != 0)
                ? m_targetInboxKeyList : new string[] { s_wrapper.DefaultStoreID };
            return EnumSOLLATRAMailResult.SUCCESS;
        }

        public override EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime)
        {
            // The overload without a folder reads the default store.
            return Recvlist(s_wrapper.DefaultStoreID, ref recvparam, lastTime);
        }

        /// <summary>
        /// Adds the store inbox's mails received after lastTime.
        /// </summary>
        public override EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime)
        {
            // A ref parameter cannot be used inside a lambda, so it is copied to a local. The
            // local refers to the same object, so Add still reaches the caller's list.
            RecvMailParamses list = recvparam;
            return Run(nameof(Recvlist), () =>
            {
                foreach (IOutlookMail mail in s_wrapper.GetReceivedMailList(strFolder))
                {
                    // Cancellation is checked before each mail. Mails already added stay in the
                    // list, and the call still returns SUCCESS.
                    if (IsRecvlistCanceled())
                    {
                        break;
                    }
                    // The comparison is strict, so a mail received exactly at lastTime is skipped.
                    if (mail.ReceivedTime > lastTime)
                    {
                        list.Add(new RecvMailParams
                        {
                            From = mail.Sender,
                            to = mail.ToList,
                            cc = mail.CcList,
                            subject = mail.Subject,
                            text = mail.Body,
                            date = mail.ReceivedTime,
                            Files = new List<string>(mail.AttachmentsNameList),
                            Mailer = mail.Mailer,
                            UID = mail.EntryId,
                        });
                    }
                }
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Recvfile(RecvMailParams message, RecvMailFile fileItem)
        {
            return Run(nameof(Recvfile), () =>
            {
                // message.UID is the entry ID that Recvlist stored for the mail.
                s_wrapper.GetMailFromId(message.UID).SaveAttachFile(fileItem.FileName, fileItem.FilePath);
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }
    }
}
