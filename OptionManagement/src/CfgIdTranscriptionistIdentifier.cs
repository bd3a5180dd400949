/*
 * Reads and writes the transcriptionist identification settings as typed properties, each bound to
 * one fixed XPath through XmlData's getters and setters.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Transcriptionist identification: whether it is on, how the typist is identified, and the login ID.
    /// </summary>
    public class CfgIdTranscriptionistIdentifier : CfgElementBase
    {
        /// <summary>
        /// The XPaths start at the document root, so they match only when the section's root
        /// element is Transcriptionist.
        /// </summary>
        private const string cstrEnableXPath = "/Transcriptionist/Enable";
        private const string cstrTypeXPath = "/Transcriptionist/Type";
        private const string cstrLoginIDXPath = "/Transcriptionist/LoginID";

        public CfgIdTranscriptionistIdentifier(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// A missing or non-numeric node reads as 0; setters change only existing nodes and ignore
        /// setValue's false result.
        /// </summary>
        public uint uiEnable { get { return getUintValue(cstrEnableXPath); } set { setValue(cstrEnableXPath, value.ToString()); } }

        public uint uiType { get { return getUintValue(cstrTypeXPath); } set { setValue(cstrTypeXPath, value.ToString()); } }

        /// <summary>
        /// A missing node reads as empty, and assigning null writes empty text.
        /// </summary>
        public string strLoginID { get { return getValue(cstrLoginIDXPath); } set { setValue(cstrLoginIDXPath, value); } }
    }
}
