/*
 * Reads and writes the font settings of the VRTextCorrection section: an enable flag as a number,
 * and the size and type as text.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: the font of the speech recognition text correction window.
    /// </summary>
    public class CfgWfVRTextCorrection : CfgElementBase
    {
        private const string cstrFontEnableXPath = "/VRTextCorrection/FontEnable";
        private const string cstrFontSizeXPath = "/VRTextCorrection/FontSize";
        private const string cstrFontTypeXPath = "/VRTextCorrection/FontType";

        public CfgWfVRTextCorrection(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiFontEnable { get { return getUintValue(cstrFontEnableXPath); } set { setValue(cstrFontEnableXPath, value.ToString()); } }

        /// <summary>
        /// Despite the ui prefix, the size and the type below are strings that are stored and
        /// returned unparsed. Either one is empty when its element is missing.
        /// </summary>
        public string uiFontSize { get { return getValue(cstrFontSizeXPath); } set { setValue(cstrFontSizeXPath, value); } }

        public string uiFontType { get { return getValue(cstrFontTypeXPath); } set { setValue(cstrFontTypeXPath, value); } }
    }
}
