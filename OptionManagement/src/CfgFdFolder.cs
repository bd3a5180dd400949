/*
 * Wraps one folder's settings document, whose root element is Folder, and reads or writes each
 * setting at a fixed absolute XPath through the getValue, getUintValue and setValue helpers of the
 * base class. Most settings come in three parts: the value itself at /Folder/X, and the group and
 * user it is locked to at /Folder/XGroup and /Folder/XUser. All three parts are read and written
 * independently. The class has no fields of its own, so each get goes back to the document and
 * each set calls setValue directly. Text settings are strings; numeric ones are uint and are
 * written back as their decimal text.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Folder design: the settings of one folder, and the group or user each setting is locked to.
    /// </summary>
    public class CfgFdFolder : CfgElementBase
    {
        /// <summary>
        /// Each path starts at the root /Folder, so these paths match only when the document's root
        /// element is named Folder. Element names are matched exactly as written, including the
        /// spellings Buckup, Supprot and Notifiacation. Changing any string here changes which
        /// element is read and written, so stored documents would no longer line up.
        /// </summary>
        private const string cstrAutoDownloadGroupXPath = "/Folder/AutoDownloadGroup";
        private const string cstrAutoDownloadUserXPath = "/Folder/AutoDownloadUser";
        private const string cstrBuckupGroupXPath = "/Folder/BuckupGroup";
        private const string cstrBuckupUserXPath = "/Folder/BuckupUser";
        private const string cstrCleaningGroupXPath = "/Folder/CleaningGroup";
        private const string cstrCleaningUserXPath = "/Folder/CleaningUser";
        private const string cstrEncryptionFormatGroupXPath = "/Folder/EncryptionFormatGroup";
        private const string cstrEncryptionFormatUserXPath = "/Folder/EncryptionFormatUser";
        private const string cstrEncryptionGroupXPath = "/Folder/EncryptionGroup";
        private const string cstrEncryptionUserXPath = "/Folder/EncryptionUser";
        private const string cstrFormatConversionGroupXPath = "/Folder/FormatConversionGroup";
        private const string cstrFormatConversionUserXPath = "/Folder/FormatConversionUser";
        private const string cstrNameGroupXPath = "/Folder/NameGroup";
        private const string cstrNameUserXPath = "/Folder/NameUser";
        private const string cstrOwnershipGroupXPath = "/Folder/OwnershipGroup";
        private const string cstrOwnershipUserXPath = "/Folder/OwnershipUser";
        /// <summary>
        /// Password sits among the lock entries but has no group or user entries of its own.
        /// </summary>
        private const string cstrPasswordXPath = "/Folder/Password";
        private const string cstrPathGroupXPath = "/Folder/PathGroup";
        private const string cstrPathUserXPath = "/Folder/PathUser";
        private const string cstrPurgeGroupXPath = "/Folder/PurgeGroup";
        private const string cstrPurgeUserXPath = "/Folder/PurgeUser";
        /// <summary>
        /// SupprotDocumentType is the only setting whose own value is kept as text rather than
        /// uint; its group and user entries follow it.
        /// </summary>
        private const string cstrSupprotDocumentTypeXPath = "/Folder/SupprotDocumentType";
        private const string cstrSupprotDocumentTypeGroupXPath = "/Folder/SupprotDocumentTypeGroup";
        private const string cstrSupprotDocumentTypeUserXPath = "/Folder/SupprotDocumentTypeUser";
        private const string cstrSyncFolderNameGroupXPath = "/Folder/SyncFolderNameGroup";
        private const string cstrSyncFolderNameUserXPath = "/Folder/SyncFolderNameUser";
        /// <summary>
        /// Each path from here on holds a number, read through getUintValue and written as decimal
        /// text.
        /// </summary>
        private const string cstrAutoDownloadXPath = "/Folder/AutoDownload";
        private const string cstrBuckupXPath = "/Folder/Buckup";
        private const string cstrCleaningXPath = "/Folder/Cleaning";
        /// <summary>
        /// Cleaning is spread over four elements: the Cleaning value, an option, and a period with
        /// its unit kept as two separate numbers.
        /// </summary>
        private const string cstrCleaningOptionXPath = "/Folder/CleaningOption";
        private const string cstrCleaningPeriodXPath = "/Folder/CleaningPeriod";
        private const string cstrCleaningUnitXPath = "/Folder/CleaningUnit";
        private const string cstrEnabledXPath = "/Folder/Enabled";
        private const string cstrEncryptionXPath = "/Folder/Encryption";
        private const string cstrEncryptionFormatXPath = "/Folder/EncryptionFormat";
        private const string cstrFormatConversionXPath = "/Folder/FormatConversion";
        private const string cstrFormatConversionAudioFormatXPath = "/Folder/FormatConversionAudioFormat";
        private const string cstrFormatConversionOriginalDeletionXPath = "/Folder/FormatConversionOriginalDeletion";
        private const string cstrNotifiacationXPath = "/Folder/Notifiacation";
        private const string cstrOwnershipXPath = "/Folder/Ownership";
        /// <summary>
        /// Purge follows the same layout as Cleaning, with its period and its unit kept as separate
        /// elements.
        /// </summary>
        private const string cstrPurgeXPath = "/Folder/Purge";
        private const string cstrPurgePeriodXPath = "/Folder/PurgePeriod";
        private const string cstrPurgeUnitXPath = "/Folder/PurgeUnit";
        private const string cstrSyncFolderNameXPath = "/Folder/SyncFolderName";

        /// <summary>
        /// Hands the document to the base class; every property then goes through the base helpers
        /// on each access.
        /// </summary>
        public CfgFdFolder(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// The Group and User properties pair up per setting. For AutoDownload,
        /// strAutoDownloadGroup and strAutoDownloadUser name the group and user the lock applies
        /// to, while uiAutoDownload holds the value itself. Each of the three is a separate
        /// element, so setting the value leaves its group and user entries untouched, and the
        /// reverse.
        /// </summary>
        public string strAutoDownloadGroup { get { return getValue(cstrAutoDownloadGroupXPath); } set { setValue(cstrAutoDownloadGroupXPath, value); } }

        public string strAutoDownloadUser { get { return getValue(cstrAutoDownloadUserXPath); } set { setValue(cstrAutoDownloadUserXPath, value); } }

        public string strBuckupGroup { get { return getValue(cstrBuckupGroupXPath); } set { setValue(cstrBuckupGroupXPath, value); } }

        public string strBuckupUser { get { return getValue(cstrBuckupUserXPath); } set { setValue(cstrBuckupUserXPath, value); } }

        public string strCleaningGroup { get { return getValue(cstrCleaningGroupXPath); } set { setValue(cstrCleaningGroupXPath, value); } }

        public string strCleaningUser { get { return getValue(cstrCleaningUserXPath); } set { setValue(cstrCleaningUserXPath, value); } }

        public string strEncryptionFormatGroup { get { return getValue(cstrEncryptionFormatGroupXPath); } set { setValue(cstrEncryptionFormatGroupXPath, value); } }

        public string strEncryptionFormatUser { get { return getValue(cstrEncryptionFormatUserXPath); } set { setValue(cstrEncryptionFormatUserXPath, value); } }

        public string strEncryptionGroup { get { return getValue(cstrEncryptionGroupXPath); } set { setValue(cstrEncryptionGroupXPath, value); } }

        public string strEncryptionUser { get { return getValue(cstrEncryptionUserXPath); } set { setValue(cstrEncryptionUserXPath, value); } }

        public string strFormatConversionGroup { get { return getValue(cstrFormatConversionGroupXPath); } set { setValue(cstrFormatConversionGroupXPath, value); } }

        public string strFormatConversionUser { get { return getValue(cstrFormatConversionUserXPath); } set { setValue(cstrFormatConversionUserXPath, value); } }

        /// <summary>
        /// Name and Path have only their group and user entries in this class; no property here
        /// reads the folder's name or path themselves.
        /// </summary>
        public string strNameGroup { get { return getValue(cstrNameGroupXPath); } set { setValue(cstrNameGroupXPath, value); } }

        public string strNameUser { get { return getValue(cstrNameUserXPath); } set { setValue(cstrNameUserXPath, value); } }

        public string strOwnershipGroup { get { return getValue(cstrOwnershipGroupXPath); } set { setValue(cstrOwnershipGroupXPath, value); } }

        public string strOwnershipUser { get { return getValue(cstrOwnershipUserXPath); } set { setValue(cstrOwnershipUserXPath, value); } }

        /// <summary>
        /// The text is passed to setValue and returned from getValue with no change made in this
        /// class.
        /// </summary>
        public string strPassword { get { return getValue(cstrPasswordXPath); } set { setValue(cstrPasswordXPath, value); } }

        public string strPathGroup { get { return getValue(cstrPathGroupXPath); } set { setValue(cstrPathGroupXPath, value); } }

        public string strPathUser { get { return getValue(cstrPathUserXPath); } set { setValue(cstrPathUserXPath, value); } }

        public string strPurgeGroup { get { return getValue(cstrPurgeGroupXPath); } set { setValue(cstrPurgeGroupXPath, value); } }

        public string strPurgeUser { get { return getValue(cstrPurgeUserXPath); } set { setValue(cstrPurgeUserXPath, value); } }

        /// <summary>
        /// The property passes the string straight to setValue; nothing here checks the format of
        /// the document type value.
        /// </summary>
        public string strSupprotDocumentType { get { return getValue(cstrSupprotDocumentTypeXPath); } set { setValue(cstrSupprotDocumentTypeXPath, value); } }

        public string strSupprotDocumentTypeGroup { get { return getValue(cstrSupprotDocumentTypeGroupXPath); } set { setValue(cstrSupprotDocumentTypeGroupXPath, value); } }

        public string strSupprotDocumentTypeUser { get { return getValue(cstrSupprotDocumentTypeUserXPath); } set { setValue(cstrSupprotDocumentTypeUserXPath, value); } }

        public string strSyncFolderNameGroup { get { return getValue(cstrSyncFolderNameGroupXPath); } set { setValue(cstrSyncFolderNameGroupXPath, value); } }

        public string strSyncFolderNameUser { get { return getValue(cstrSyncFolderNameUserXPath); } set { setValue(cstrSyncFolderNameUserXPath, value); } }

        /// <summary>
        /// The uint properties write value.ToString(), so setting uiAutoDownload to 1 stores the
        /// text 1. Reading depends on getUintValue converting the element text back to a number.
        /// </summary>
        public uint uiAutoDownload { get { return getUintValue(cstrAutoDownloadXPath); } set { setValue(cstrAutoDownloadXPath, value.ToString()); } }

        public uint uiBuckup { get { return getUintValue(cstrBuckupXPath); } set { setValue(cstrBuckupXPath, value.ToString()); } }

        public uint uiCleaning { get { return getUintValue(cstrCleaningXPath); } set { setValue(cstrCleaningXPath, value.ToString()); } }

        public uint uiCleaningOption { get { return getUintValue(cstrCleaningOptionXPath); } set { setValue(cstrCleaningOptionXPath, value.ToString()); } }

        /// <summary>
        /// uiCleaningPeriod and uiCleaningUnit are independent: writing 30 to the period stores the
        /// text 30 and leaves CleaningUnit as it was, so a changed interval needs both written.
        /// </summary>
        public uint uiCleaningPeriod { get { return getUintValue(cstrCleaningPeriodXPath); } set { setValue(cstrCleaningPeriodXPath, value.ToString()); } }

        public uint uiCleaningUnit { get { return getUintValue(cstrCleaningUnitXPath); } set { setValue(cstrCleaningUnitXPath, value.ToString()); } }

        public uint uiEnabled { get { return getUintValue(cstrEnabledXPath); } set { setValue(cstrEnabledXPath, value.ToString()); } }

        public uint uiEncryption { get { return getUintValue(cstrEncryptionXPath); } set { setValue(cstrEncryptionXPath, value.ToString()); } }

        public uint uiEncryptionFormat { get { return getUintValue(cstrEncryptionFormatXPath); } set { setValue(cstrEncryptionFormatXPath, value.ToString()); } }

        public uint uiFormatConversion { get { return getUintValue(cstrFormatConversionXPath); } set { setValue(cstrFormatConversionXPath, value.ToString()); } }

        /// <summary>
        /// The conversion format is stored here as a bare number rather than an enum, so whatever
        /// numeric code is set is written as is.
        /// </summary>
        public uint uiFormatConversionAudioFormat { get { return getUintValue(cstrFormatConversionAudioFormatXPath); } set { setValue(cstrFormatConversionAudioFormatXPath, value.ToString()); } }

        public uint uiFormatConversionOriginalDeletion { get { return getUintValue(cstrFormatConversionOriginalDeletionXPath); } set { setValue(cstrFormatConversionOriginalDeletionXPath, value.ToString()); } }

        public uint uiNotifiacation { get { return getUintValue(cstrNotifiacationXPath); } set { setValue(cstrNotifiacationXPath, value.ToString()); } }

        public uint uiOwnership { get { return getUintValue(cstrOwnershipXPath); } set { setValue(cstrOwnershipXPath, value.ToString()); } }

        public uint uiPurge { get { return getUintValue(cstrPurgeXPath); } set { setValue(cstrPurgeXPath, value.ToString()); } }

        public uint uiPurgePeriod { get { return getUintValue(cstrPurgePeriodXPath); } set { setValue(cstrPurgePeriodXPath, value.ToString()); } }

        public uint uiPurgeUnit { get { return getUintValue(cstrPurgeUnitXPath); } set { setValue(cstrPurgeUnitXPath, value.ToString()); } }

        /// <summary>
        /// uiSyncFolderName is numeric, while its lock entries strSyncFolderNameGroup and
        /// strSyncFolderNameUser are text, like every other group and user entry.
        /// </summary>
        public uint uiSyncFolderName { get { return getUintValue(cstrSyncFolderNameXPath); } set { setValue(cstrSyncFolderNameXPath, value.ToString()); } }
    }
}
