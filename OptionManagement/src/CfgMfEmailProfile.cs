/*
 * Wraps one e-mail account's settings document, rooted at EmailProfile, and maps each setting to a
 * fixed absolute XPath read and written through the base class helpers, with numbers as uint and
 * text as strings. The list of IMAP4 folders is read-only here: arrSelectedInbox gathers the text
 * of every SelectedInbox/Inbox element into a fresh list. Port, SSL and sending-server settings
 * sit under the Detail element and are reached through the nested Detail class. clsDetail builds
 * that class from this profile's XML on every access.
 */
using System.Collections.Generic;
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Mail: one e-mail account (receiving server, sending server and the receive state).
    /// </summary>
    public class CfgMfEmailProfile : CfgElementBase
    {
        /// <summary>
        /// All paths start at /EmailProfile, so they match only a document whose root element is
        /// EmailProfile; the spelling Incomming is matched exactly as written.
        /// </summary>
        private const string cstrProfileIdXPath = "/EmailProfile/ProfileId";
        private const string cstrProfileDefaultXPath = "/EmailProfile/ProfileDefault";
        private const string cstrProtocolXPath = "/EmailProfile/Protocol";
        private const string cstrWebMailTypeXPath = "/EmailProfile/WebMailType";
        private const string cstrProfileNameXPath = "/EmailProfile/ProfileName";
        private const string cstrAccountNameXPath = "/EmailProfile/AccountName";
        private const string cstrPasswordXPath = "/EmailProfile/Password";
        private const string cstrServerInformationIncommingXPath = "/EmailProfile/ServerInformationIncomming";
        private const string cstrServerInformationOutgoingXPath = "/EmailProfile/ServerInformationOutgoing";
        private const string cstrLastDateTimeXPath = "/EmailProfile/LastDateTime";
        /// <summary>
        /// Unlike the other paths, this one can match many Inbox elements under SelectedInbox, and
        /// it is used only with getXmlNodes.
        /// </summary>
        private const string cstrSelectedInboxXPath = "/EmailProfile/SelectedInbox/Inbox";

        /// <summary>
        /// The class has no fields of its own, so every property reads and writes through the base
        /// on each access.
        /// </summary>
        public CfgMfEmailProfile(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiProfileId { get { return getUintValue(cstrProfileIdXPath); } set { setValue(cstrProfileIdXPath, value.ToString()); } }

        public uint uiProfileDefault { get { return getUintValue(cstrProfileDefaultXPath); } set { setValue(cstrProfileDefaultXPath, value.ToString()); } }

        /// <summary>1 POP3, 2 IMAP4, 6 Outlook.</summary>
        public uint uiProtocol { get { return getUintValue(cstrProtocolXPath); } set { setValue(cstrProtocolXPath, value.ToString()); } }

        public uint uiWebMailType { get { return getUintValue(cstrWebMailTypeXPath); } set { setValue(cstrWebMailTypeXPath, value.ToString()); } }

        public string strProfileName { get { return getValue(cstrProfileNameXPath); } set { setValue(cstrProfileNameXPath, value); } }

        public string strAccountName { get { return getValue(cstrAccountNameXPath); } set { setValue(cstrAccountNameXPath, value); } }

        public string strPassword { get { return getValue(cstrPasswordXPath); } set { setValue(cstrPasswordXPath, value); } }

        public string strServerInformationIncomming { get { return getValue(cstrServerInformationIncommingXPath); } set { setValue(cstrServerInformationIncommingXPath, value); } }

        public string strServerInformationOutgoing { get { return getValue(cstrServerInformationOutgoingXPath); } set { setValue(cstrServerInformationOutgoingXPath, value); } }

        /// <summary>When mail was last received from this account (empty before the first time).</summary>
        public string strLastDateTime { get { return getValue(cstrLastDateTimeXPath); } set { setValue(cstrLastDateTimeXPath, value); } }

        /// <summary>The IMAP4 folders to receive from.</summary>
        public List<string> arrSelectedInbox
        {
            // There is no setter, and the list is built fresh on each get, so adding to it or
            // removing from it changes nothing in the document.
            get
            {
                List<string> arrResult = new List<string>();
                // Each matched Inbox element adds its InnerText as one entry. Two Inbox elements
                // holding INBOX and Archive give a two-entry list. If no nodes come back, the
                // result is an empty list, not null.
                foreach (XmlNode xNode in getXmlNodes(cstrSelectedInboxXPath))
                {
                    arrResult.Add(xNode.InnerText);
                }
                return arrResult;
            }
        }

        /// <summary>Port, SSL and sending server details, kept in the same document.</summary>
        public Detail clsDetail
        {
            // A new Detail is made on every get, wrapping this profile's XML. Its paths sit under
            // /EmailProfile/Detail, so they need the same EmailProfile root.
            get { return new Detail(XML); }
        }

        /// <summary>
        /// Port, SSL and sending server details of an e-mail account.
        /// </summary>
        public class Detail : CfgElementBase
        {
            /// <summary>
            /// SMTP and POP each get a port, an SSL entry and an SSL mode, stored as three separate
            /// uint elements.
            /// </summary>
            private const string cstrPortSettingSMTPPortXPath = "/EmailProfile/Detail/SMTPPort";
            private const string cstrPortSettingSMTPSSLXPath = "/EmailProfile/Detail/SMTPSSL";
            private const string cstrPortSettingSMTPSSLModeXPath = "/EmailProfile/Detail/SMTPSSLMode";
            private const string cstrPortSettingPOPPortXPath = "/EmailProfile/Detail/POPPort";
            private const string cstrPortSettingPOPSSLXPath = "/EmailProfile/Detail/POPSSL";
            private const string cstrPortSettingPOPSSLModeXPath = "/EmailProfile/Detail/POPSSLMode";
            /// <summary>
            /// The outgoing-server entries keep an authentication number, the server choice, and
            /// the sending server's own name and password as separate elements.
            /// </summary>
            private const string cstrOutgoingServerAuthenticationXPath = "/EmailProfile/Detail/OutgoingServerAuthentication";
            private const string cstrOutgoingServerValueXPath = "/EmailProfile/Detail/OutgoingServerValue";
            private const string cstrOutgoingServerNameXPath = "/EmailProfile/Detail/OutgoingServerName";
            private const string cstrOutgoingServerPassXPath = "/EmailProfile/Detail/OutgoingServerPass";
            private const string cstrDeliveryServerSaveXPath = "/EmailProfile/Detail/DeliveryServerSave";
            private const string cstrOAuthXPath = "/EmailProfile/Detail/OAuth";

            public Detail(XmlDocument xmlDoc) : base(xmlDoc) { }

            /// <summary>
            /// Ports are written as decimal text, so setting uiPortSettingSMTPPort to 587 stores
            /// 587; reading depends on getUintValue converting the element text back.
            /// </summary>
            public uint uiPortSettingSMTPPort { get { return getUintValue(cstrPortSettingSMTPPortXPath); } set { setValue(cstrPortSettingSMTPPortXPath, value.ToString()); } }

            public uint uiPortSettingSMTPSSL { get { return getUintValue(cstrPortSettingSMTPSSLXPath); } set { setValue(cstrPortSettingSMTPSSLXPath, value.ToString()); } }

            public uint uiPortSettingSMTPSSLMode { get { return getUintValue(cstrPortSettingSMTPSSLModeXPath); } set { setValue(cstrPortSettingSMTPSSLModeXPath, value.ToString()); } }

            public uint uiPortSettingPOPPort { get { return getUintValue(cstrPortSettingPOPPortXPath); } set { setValue(cstrPortSettingPOPPortXPath, value.ToString()); } }

            public uint uiPortSettingPOPSSL { get { return getUintValue(cstrPortSettingPOPSSLXPath); } set { setValue(cstrPortSettingPOPSSLXPath, value.ToString()); } }

            public uint uiPortSettingPOPSSLMode { get { return getUintValue(cstrPortSettingPOPSSLModeXPath); } set { setValue(cstrPortSettingPOPSSLModeXPath, value.ToString()); } }

            public uint uiOutgoingServerAuthentication { get { return getUintValue(cstrOutgoingServerAuthenticationXPath); } set { setValue(cstrOutgoingServerAuthenticationXPath, value.ToString()); } }

            /// <summary>1 same as the receiving server, 2 own settings, 3 the POP3 receiving server.</summary>
            public uint uiOutgoingServerValue { get { return getUintValue(cstrOutgoingServerValueXPath); } set { setValue(cstrOutgoingServerValueXPath, value.ToString()); } }

            /// <summary>
            /// These two strings are passed to setValue unchanged; nothing in this class ties them
            /// to uiOutgoingServerValue.
            /// </summary>
            public string strOutgoingServerName { get { return getValue(cstrOutgoingServerNameXPath); } set { setValue(cstrOutgoingServerNameXPath, value); } }

            public string strOutgoingServerPass { get { return getValue(cstrOutgoingServerPassXPath); } set { setValue(cstrOutgoingServerPassXPath, value); } }

            public uint uiDeliveryServerSave { get { return getUintValue(cstrDeliveryServerSaveXPath); } set { setValue(cstrDeliveryServerSaveXPath, value.ToString()); } }

            /// <summary>
            /// Like every Detail property, uiOAuth reads and writes its element on each access, and
            /// the object keeps no value of its own.
            /// </summary>
            public uint uiOAuth { get { return getUintValue(cstrOAuthXPath); } set { setValue(cstrOAuthXPath, value.ToString()); } }
        }
    }
}
