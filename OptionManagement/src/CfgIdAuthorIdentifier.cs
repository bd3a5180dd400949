using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Author identification: whether it is on, how the author is identified, and the login ID.
    /// </summary>
    public class CfgIdAuthorIdentifier : CfgElementBase
    {
        private const string cstrEnableXPath = "/Author/Enable";
        private const string cstrTypeXPath = "/Author/Type";
        private const string cstrLoginIDXPath = "/Author/LoginID";

        public CfgIdAuthorIdentifier(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiEnable { get { return getUintValue(cstrEnableXPath); } set { setValue(cstrEnableXPath, value.ToString()); } }

        public uint uiType { get { return getUintValue(cstrTypeXPath); } set { setValue(cstrTypeXPath, value.ToString()); } }

        public string strLoginID { get { return getValue(cstrLoginIDXPath); } set { setValue(cstrLoginIDXPath, value); } }
    }
}
