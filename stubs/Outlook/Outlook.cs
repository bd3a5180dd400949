// Stand-in for Microsoft.Office.Interop.Outlook, the COM object model of the Outlook desktop program: only the
// members 009's Outlook wrappers use. Like the interop assembly these are interfaces; Outlook is not installed here,
// so nothing implements them and the wrappers find no Outlook application or session: creating the Application
// fails as it does where Outlook is not installed (its COM class is not registered).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
    public enum OlItemType { olMailItem = 0 }
    public enum OlDefaultFolders { olFolderInbox = 6 }
    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    public enum OlAddressEntryUserType { olExchangeUserAddressEntry = 0, olExchangeRemoteUserAddressEntry = 5 }
    public enum OlDefaultSelectNamesDisplayMode { olDefaultMail = 1, olDefaultSingleName = 7 }

    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        string Version { get; }
        string DefaultProfileName { get; }
        Explorer ActiveExplorer();
        NameSpace GetNamespace(string Type);
        object CreateItem(OlItemType ItemType);
    }

    /// <summary>The COM class behind <see cref="Application"/>, which is not registered here.</summary>
    public class ApplicationClass
    {
        public ApplicationClass()
        {
            // In this stub every construction throws, so new Application() (which the CoClass
            // attribute turns into new ApplicationClass()) always fails with the
            // class-not-registered COMException; the real interop class starts Outlook or attaches
            // to the running instance, and gives this error only where Outlook is not installed.
            throw new COMException("Class not registered (Outlook.Application)", unchecked((int)0x80040154));
        }
    }

    public interface Explorer
    {
        OlWindowState WindowState { get; set; }
    }

    public interface NameSpace
    {
        string CurrentProfileName { get; }
        Store DefaultStore { get; }
        Stores Stores { get; }
        AddressLists AddressLists { get; }
        void Logon(object Profile, object Password, object ShowDialog, object NewSession);
        void Logoff();
        Store GetStoreFromID(string ID);
        object GetItemFromID(string EntryIDItem, object EntryIDStore);
        SelectNamesDialog GetSelectNamesDialog();
        void SendAndReceive(bool showProgressDialog);
    }

    public interface Stores : IEnumerable
    {
        int Count { get; }
        Store this[object Index] { get; }
    }

    public interface Store
    {
        string StoreID { get; }
        string DisplayName { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface MAPIFolder
    {
        Items Items { get; }
    }

    public interface Folder : MAPIFolder
    {
    }

    public interface Items : IEnumerable
    {
    }

    public interface MailItem
    {
        Recipients Recipients { get; }
        Recipients ReplyRecipients { get; }
        string Subject { get; set; }
        string Body { get; set; }
        DateTime ReceivedTime { get; }
        Attachments Attachments { get; }
        int Size { get; }
        string EntryID { get; }
        PropertyAccessor PropertyAccessor { get; }
        string SenderEmailType { get; }
        AddressEntry Sender { get; }
        string SenderEmailAddress { get; }
        void Save();
        void Send();
    }

    public interface PropertyAccessor
    {
        dynamic GetProperty(string SchemaName);
    }

    public interface Recipients : IEnumerable
    {
        int Count { get; }
        Recipient Add(string Name);
        void Remove(int Index);
        bool ResolveAll();
    }

    public interface Recipient
    {
        int Type { get; set; }
        bool Resolved { get; }
        AddressEntry AddressEntry { get; }
        string Address { get; }
        string Name { get; }
        bool Resolve();
        void Delete();
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
        void Remove(int Index);
        Attachment Add(object Source, object Type, object Position, object DisplayName);
    }

    public interface Attachment
    {
        string FileName { get; }
        void SaveAsFile(string Path);
    }

    public interface AddressEntry
    {
        string Type { get; }
        OlAddressEntryUserType AddressEntryUserType { get; }
        PropertyAccessor PropertyAccessor { get; }
        string Address { get; }
        string Name { get; }
        ExchangeUser GetExchangeUser();
    }

    public interface ExchangeUser : AddressEntry
    {
        string PrimarySmtpAddress { get; }
    }

    public interface AddressLists : IEnumerable
    {
    }

    public interface AddressList
    {
        AddressEntries AddressEntries { get; }
    }

    public interface AddressEntries : IEnumerable
    {
        int Count { get; }
    }

    public interface SelectNamesDialog
    {
        string Caption { get; set; }
        Recipients Recipients { get; }
        void SetDefaultDisplayMode(OlDefaultSelectNamesDisplayMode defaultMode);
        bool Display();
    }
}
