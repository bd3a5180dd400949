/*
 * Hides the Outlook object model behind one interface, so the Outlook library works with store
 * IDs, entry IDs and wrapped mail objects.
 */
using System.Collections.Generic;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlook COM OM のラッパー
    /// </summary>
    public interface IOutlookObjectWrapper
    {
        string Version { get; }
        string CurrentProfileName { get; }
        string DefaultProfileName { get; }
        string DefaultStoreID { get; }
        int StoresCount { get; }
        void OnQuitOutlook();
        void StartOutlookProcess();
        void Logon(string hostname, string password);
        void Logoff();
        /// <summary>
        /// Checked right after Logon to tell whether the profile gave a session.
        /// </summary>
        bool IsConnectedSession();
        MailStore GetStoreInfo(int storeIndex, string defaultStoreID);
        bool ExistsOutlookApplication();
        List<IOutlookMail> GetReceivedMailList(string storeID);
        /// <summary>
        /// entryID is the UID that Recvlist stored for the mail.
        /// </summary>
        IOutlookMail GetMailFromId(string entryID);
        IOutlookAddressDialog GetAddressDialog();
        IOutlookMail CreateMailItem();
        void SendReceive();
        string GetSmtpAddress(string displayName);
    }
}
