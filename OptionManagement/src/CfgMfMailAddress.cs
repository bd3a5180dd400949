/*
 * Wraps one MailAddress element that has been loaded as a document of its own. The name and
 * address properties read and write its Name and Address children by absolute path, and a missing
 * child reads as an empty string.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Mail: one address book entry.
    /// </summary>
    public class CfgMfMailAddress : CfgElementBase
    {
        private const string cstrNameXPath = "/MailAddress/Name";
        private const string cstrAddressXPath = "/MailAddress/Address";

        public CfgMfMailAddress(XmlDocument xmlDoc) : base(xmlDoc) { }

        public string strName { get { return getValue(cstrNameXPath); } set { setValue(cstrNameXPath, value); } }

        public string strAddress { get { return getValue(cstrAddressXPath); } set { setValue(cstrAddressXPath, value); } }
    }
}
