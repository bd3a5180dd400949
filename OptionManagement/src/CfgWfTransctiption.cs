/*
 * Reads and writes the Transcription section: two numeric values about opening a word processor,
 * and the word processor itself as text. Paths start at /Transcription because the section is its
 * own document.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: the word processor opened for transcription.
    /// </summary>
    public class CfgWfTransctiption : CfgElementBase
    {
        private const string cstrOpenWordProcessorXPath = "/Transcription/OpenWordProcessor";
        private const string cstrOpenWordProcessorValueXPath = "/Transcription/OpenWordProcessorValue";
        private const string cstrOpenWordProcessorWordProcessorXPath = "/Transcription/WordProcessor";

        public CfgWfTransctiption(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiOpenWordProcessor { get { return getUintValue(cstrOpenWordProcessorXPath); } set { setValue(cstrOpenWordProcessorXPath, value.ToString()); } }

        /// <summary>
        /// Numeric like the flag above: unparseable text reads as 0, and the setter writes decimal
        /// text.
        /// </summary>
        public uint uiOpenWordProcessorValue { get { return getUintValue(cstrOpenWordProcessorValueXPath); } set { setValue(cstrOpenWordProcessorValueXPath, value.ToString()); } }

        /// <summary>
        /// Returned exactly as stored. A missing element gives an empty string rather than null,
        /// and a null written here is stored as empty text.
        /// </summary>
        public string strOpenWordProcessorWordProcessor { get { return getValue(cstrOpenWordProcessorWordProcessorXPath); } set { setValue(cstrOpenWordProcessorWordProcessorXPath, value); } }
    }
}
