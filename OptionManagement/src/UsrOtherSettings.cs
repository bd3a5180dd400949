/*
 * Maps two other-settings values onto elements under the other_settings root of the base class's
 * document, each property reading and writing one element by absolute XPath.
 */
using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: other settings of the module.
    /// </summary>
    public class UsrOtherSettings : XmlData
    {
        private const string cstrImportDialogDefaultSettingXPath = "/other_settings/ImportDialogDefaultSetting";
        private const string cstrAdditionalFormatXPath = "/other_settings/AdditionalFormat";

        public UsrOtherSettings(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// The setter stores the value as decimal text, so 5 is written as "5".
        /// </summary>
        public uint uiImportDialogDefaultSetting { get { return getUintValue(cstrImportDialogDefaultSettingXPath); } set { setValue(cstrImportDialogDefaultSettingXPath, value.ToString()); } }

        public string strAdditionalFormat { get { return getValue(cstrAdditionalFormatXPath); } set { setValue(cstrAdditionalFormatXPath, value); } }
    }
}
