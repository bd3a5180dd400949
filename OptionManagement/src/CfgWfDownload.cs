/*
 * Exposes the Download section of the workflow options through typed properties. The flags cover
 * the job data prompt, the file selection prompt, deleting originals and locked files, and
 * renaming, and a separate list holds the ordered rename format items. Each flag is an element
 * holding a decimal number: getUintValue reads it and setValue writes it back as decimal text. The
 * paths begin at /Download because the manager hands the section out as a document whose root is
 * the Download element. The rename format is read-only here and is rebuilt on each access.
 */
using System.Collections;
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: downloading dictations from a recorder.
    /// </summary>
    public class CfgWfDownload : CfgElementBase
    {
        private const string cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath = "/Download/DisplayJobDataPromptForDataEveryTimeAFileIsDownloaded";
        private const string cstrAutoDownloadOptionPromptForSelectingTheFileToDownloadXPath = "/Download/PromptForSelectingTheFileToDownload";
        private const string cstrDeleteDeleteOriginalXPath = "/Download/DeleteOriginal";
        private const string cstrDeleteDisplayConfirmationDialogXPath = "/Download/DeleteDisplayConfirmationDialog";
        private const string cstrDeleteDeleteLockedDSSFileXPath = "/Download/DeleteLockedDSSFile";
        private const string cstrRenameXPath = "/Download/Rename";
        private const string cstrRenameFormatSeparatorXPath = "/Download/RenameFormatSeparator";
        private const string cstrRenameFormatXPath = "/Download/RenameFormat/Item";

        public CfgWfDownload(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// Reads 0 when the element is missing or its text is not an unsigned number, e.g. "yes" or
        /// "-1". The setter has no effect when the element is absent, because setValue's result is
        /// dropped.
        /// </summary>
        public uint uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded { get { return getUintValue(cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath); } set { setValue(cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath, value.ToString()); } }

        public uint uiAutoDownloadOptionPromptForSelectingTheFileToDownload { get { return getUintValue(cstrAutoDownloadOptionPromptForSelectingTheFileToDownloadXPath); } set { setValue(cstrAutoDownloadOptionPromptForSelectingTheFileToDownloadXPath, value.ToString()); } }

        public uint uiDeleteDeleteOriginal { get { return getUintValue(cstrDeleteDeleteOriginalXPath); } set { setValue(cstrDeleteDeleteOriginalXPath, value.ToString()); } }

        public uint uiDeleteDisplayConfirmationDialog { get { return getUintValue(cstrDeleteDisplayConfirmationDialogXPath); } set { setValue(cstrDeleteDisplayConfirmationDialogXPath, value.ToString()); } }

        public uint uiDeleteDeleteLockedDSSFile { get { return getUintValue(cstrDeleteDeleteLockedDSSFileXPath); } set { setValue(cstrDeleteDeleteLockedDSSFileXPath, value.ToString()); } }

        public uint uiRename { get { return getUintValue(cstrRenameXPath); } set { setValue(cstrRenameXPath, value.ToString()); } }

        /// <summary>
        /// The separator is stored and returned as a number, not as a character. As with the other
        /// values, an absent element reads as 0.
        /// </summary>
        public uint uiRenameFormatSeparator { get { return getUintValue(cstrRenameFormatSeparatorXPath); } set { setValue(cstrRenameFormatSeparatorXPath, value.ToString()); } }

        /// <summary>Parts of the new file name, in order.</summary>
        public ArrayList arrRenameFormat
        {
            get
            {
                ArrayList arrResult = new ArrayList();
                // Item children are returned as their text in document order, and an empty
                // RenameFormat gives an empty list. Adding to or removing from the returned list
                // leaves the document as it was.
                foreach (XmlNode xNode in getXmlNodes(cstrRenameFormatXPath))
                {
                    arrResult.Add(xNode.InnerText);
                }
                return arrResult;
            }
        }
    }
}
