/*
 * Exposes the Import section of the workflow options with the same value set as the Download
 * section, minus the file selection prompt. The covered values are the job data prompt, deleting
 * originals and locked files, renaming, the rename separator and the ordered rename format items.
 * Every path starts at /Import, because the section arrives as a document with Import as its root.
 * Numbers go through getUintValue and are written back as decimal text.
 */
using System.Collections;
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: importing dictations from a folder.
    /// </summary>
    public class CfgWfImport : CfgElementBase
    {
        private const string cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath = "/Import/DisplayJobDataPromptForDataEveryTimeAFileIsDownloaded";
        private const string cstrDeleteDeleteOriginalXPath = "/Import/DeleteOriginal";
        private const string cstrDeleteDisplayConfirmationDialogXPath = "/Import/DeleteDisplayConfirmationDialog";
        private const string cstrDeleteDeleteLockedDSSFileXPath = "/Import/DeleteLockedDSSFile";
        private const string cstrRenameXPath = "/Import/Rename";
        private const string cstrRenameFormatSeparatorXPath = "/Import/RenameFormatSeparator";
        private const string cstrRenameFormatXPath = "/Import/RenameFormat/Item";

        public CfgWfImport(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// The element name is the same one the Download section uses. A missing element or text
        /// such as "on" reads as 0, and writing to an absent element changes nothing.
        /// </summary>
        public uint uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded { get { return getUintValue(cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath); } set { setValue(cstrDisplayJobDataPromptForDataEveryTimeAFileIsDownloadedXPath, value.ToString()); } }

        public uint uiDeleteDeleteOriginal { get { return getUintValue(cstrDeleteDeleteOriginalXPath); } set { setValue(cstrDeleteDeleteOriginalXPath, value.ToString()); } }

        public uint uiDeleteDisplayConfirmationDialog { get { return getUintValue(cstrDeleteDisplayConfirmationDialogXPath); } set { setValue(cstrDeleteDisplayConfirmationDialogXPath, value.ToString()); } }

        public uint uiDeleteDeleteLockedDSSFile { get { return getUintValue(cstrDeleteDeleteLockedDSSFileXPath); } set { setValue(cstrDeleteDeleteLockedDSSFileXPath, value.ToString()); } }

        /// <summary>
        /// The rename flag and the separator below are plain numbers; nothing here limits their
        /// range.
        /// </summary>
        public uint uiRename { get { return getUintValue(cstrRenameXPath); } set { setValue(cstrRenameXPath, value.ToString()); } }

        public uint uiRenameFormatSeparator { get { return getUintValue(cstrRenameFormatSeparatorXPath); } set { setValue(cstrRenameFormatSeparatorXPath, value.ToString()); } }

        /// <summary>Parts of the new file name, in order.</summary>
        public ArrayList arrRenameFormat
        {
            get
            {
                ArrayList arrResult = new ArrayList();
                // Item texts are collected in document order into a new list on each read, and no
                // Item children gives an empty list. The list is a copy, so editing it does not
                // rename anything in the document.
                foreach (XmlNode xNode in getXmlNodes(cstrRenameFormatXPath))
                {
                    arrResult.Add(xNode.InnerText);
                }
                return arrResult;
            }
        }
    }
}
