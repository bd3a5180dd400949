/*
 * Wraps the PopSmtpAddress section and turns each of its MailAddress children into a
 * CfgMfMailAddress. Each entry sits on a separate document copy, so changing an entry never
 * reaches this section's document.
 */
using System.Collections;
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Mail: the address book kept for POP3/SMTP accounts.
    /// </summary>
    public class CfgMfPopSmtpAddress : CfgElementBase
    {
        private const string cstrMailAddressXPath = "/PopSmtpAddress/MailAddress";

        public CfgMfPopSmtpAddress(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>The entries, as CfgMfMailAddress.</summary>
        public ArrayList arrMailAddress
        {
            get
            {
                ArrayList arrResult = new ArrayList();
                foreach (XmlNode xNode in getXmlNodes(cstrMailAddressXPath))
                {
                    // The node's markup becomes the root of a fresh document, which is why the
                    // entry's paths begin at /MailAddress. A new list and new copies are built on
                    // every read of the property.
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(xNode.OuterXml);
                    arrResult.Add(new CfgMfMailAddress(xd));
                }
                return arrResult;
            }
        }
    }
}
