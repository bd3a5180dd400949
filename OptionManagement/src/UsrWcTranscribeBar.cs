/*
 * Maps the transcribe bar's position, height and one dialog setting onto four elements under the
 * transcribe_bar root of the base class's document, each property reading and writing its own
 * element by absolute XPath. UtilDataManager holds an instance and hands it to
 * SetUsrWcTranscribeBar in WriteOptionData.
 */
using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: position and behaviour of the transcribe bar.
    /// </summary>
    public class UsrWcTranscribeBar : XmlData
    {
        private const string cstrPositionXXPath = "/transcribe_bar/PositionX";
        private const string cstrPositionYXPath = "/transcribe_bar/PositionY";
        private const string cstrSizeHeightXPath = "/transcribe_bar/SizeHeight";
        private const string cstrChangeStatusDialogTranscribeNextFileXPath = "/transcribe_bar/ChangeStatusDialogTranscribeNextFile";

        public UsrWcTranscribeBar(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// Each setter stores the decimal text of the value, so an X of 120 is written as "120".
        /// </summary>
        public uint uiPositionX { get { return getUintValue(cstrPositionXXPath); } set { setValue(cstrPositionXXPath, value.ToString()); } }

        public uint uiPositionY { get { return getUintValue(cstrPositionYXPath); } set { setValue(cstrPositionYXPath, value.ToString()); } }

        public uint uiSizeHeight { get { return getUintValue(cstrSizeHeightXPath); } set { setValue(cstrSizeHeightXPath, value.ToString()); } }

        public uint uiChangeStatusDialogTranscribeNextFile { get { return getUintValue(cstrChangeStatusDialogTranscribeNextFileXPath); } set { setValue(cstrChangeStatusDialogTranscribeNextFileXPath, value.ToString()); } }
    }
}
