/*
 * Holds the loaded profile and preference documents, their shipped defaults and a repository copy,
 * and maps each profile section to a typed wrapper. A Get copies the section's markup into a new
 * XmlDocument and wraps it, so the wrapper's paths start at the section element and edits stay in
 * the copy. The matching Set writes the copy's inner markup back over the live section. E-mail
 * accounts are a list keyed by ProfileId and are added, replaced and removed in the live document.
 * Version steps merge missing elements from the defaults, and a folder alias table is built from
 * the profile.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Base of the option managers: holds the loaded option documents and reads and changes their
    /// sections in memory. Each section is handed out as its own document (a copy), and a Set
    /// writes the copy's content back. OptionManager saves the files; CacheOptionManager works on
    /// a copy of the profile.
    /// </summary>
    public class IOptionManager
    {
        #region XPath

        /// <summary>
        /// This path selects an attribute node. getValue and setValue work on that attribute's
        /// text, so the version is read and written like an element value.
        /// </summary>
        private const string cstrProfileVersionXPath = "/Profile/@version";
        private const string cstrPreferenceVersionXPath = "/root/@version";
        private const string cstrIdAuthorXPath = "/Profile/IdInformation/Property/Author";
        private const string cstrIdTranscriptionistXPath = "/Profile/IdInformation/Property/Transcriptionist";
        private const string cstrApplicationStatusXPath = "/Profile/ApplicationStatus";
        private const string cstrDapModeXPath = "/Profile/DesktopApp/Mode";
        private const string cstrDapGeneralXPath = "/Profile/DesktopApp/General";
        private const string cstrDapNotificationXPath = "/Profile/DesktopApp/Notification";
        private const string cstrWfImportXPath = "/Profile/Workflow/Import";
        private const string cstrWfDownloadXPath = "/Profile/Workflow/Download";
        private const string cstrWfNotificationXPath = "/Profile/Workflow/Notification";
        private const string cstrWfVRTextCorrectionXPath = "/Profile/Workflow/VRTextCorrection";
        private const string cstrMfSendReceiveXPath = "/Profile/MailFtp/SendReceive";
        private const string cstrMfEmailProfileListXPath = "/Profile/MailFtp/EmailProfileList";
        private const string cstrMfEmailProfileXPath = "/Profile/MailFtp/EmailProfileList/EmailProfile";
        /// <summary>
        /// A format template in which {0} becomes the numeric ID. For example, 7 gives
        /// EmailProfile[ProfileId='7']. That matches an account whose ProfileId text is exactly
        /// "7", but not "07" or " 7".
        /// </summary>
        private const string cstrMfEmailProfileIdXPath = "/Profile/MailFtp/EmailProfileList/EmailProfile[ProfileId='{0}']";
        private const string cstrMfPopSmtpAddressXPath = "/Profile/MailFtp/PopSmtpAddress";
        private const string cstrMnDeviceDetectorXPath = "/Profile/DeviceManagement/DeviceDetector";
        private const string cstrUsKeyboardXPath = "/Profile/UserSettings/Keyboard";
        private const string cstrUsPlayBarXPath = "/Profile/UserSettings/PlayBar";
        /// <summary>
        /// Each Folder entry carries its alias in the alias attribute and its path as its text.
        /// </summary>
        private const string cstrFolderAliasXPath = "/Profile/FolderAlias/Folder";
        private const string cstrAttAlias = "alias";

        #endregion

        #region data

        /// <summary>The user's profile.</summary>
        protected OdProfileData odProfileData;

        /// <summary>The preference file.</summary>
        protected OdAppliData odAppliData;

        /// <summary>The shipped default profile.</summary>
        protected OdDefaultData odDefaultData;

        /// <summary>The shipped default preference file.</summary>
        protected OdDefaultAppliData odDefaultAppliData;

        /// <summary>The repository's local copy of the profile.</summary>
        protected OdProfileData odRepoLocalData;

        /// <summary>The module type as a number (1 reads preference module 1, others module 2).</summary>
        protected uint uiModelType_;

        /// <summary>The module that opened the options.</summary>
        protected ModuleType emSysMode_;

        /// <summary>Folder alias to folder path.</summary>
        protected Hashtable _hstAliasToFolder;

        /// <summary>The module type as a number.</summary>
        public uint uiModelType
        {
            // Read-only here: the value comes from uiModelType_, which only derived classes can
            // assign.
            get { return uiModelType_; }
        }

        #endregion

        #region section access

        /// <summary>A copy of the profile section at the XPath, as its own document.</summary>
        private Return GetProfileSection(string strXPath, out XmlDocument xd)
        {
            // xd stays null on every failure, so callers must check the Return before using it.
            xd = null;
            if (odProfileData == null)
            {
                return Return.retError;
            }
            // A missing profile and a missing section both give retError. SelectSingleNode takes
            // the first match, so only the first of several same-path sections is ever copied.
            XmlNode xNode = odProfileData.getXmlNode(strXPath);
            if (xNode == null)
            {
                return Return.retError;
            }
            // The copy is detached: its root is the section element itself. That is why wrapper
            // paths such as /Import/Rename begin with the section name, and why edits stay out of
            // the profile until a Set.
            xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            return Return.retSuccess;
        }

        /// <summary>Writes the content of a section copy back to the profile section at the XPath.</summary>
        private Return SetProfileSection(string strXPath, XmlData clsObj)
        {
            // A wrapper with no document, or a document with no root, is refused before anything
            // in the profile changes.
            if (odProfileData == null || clsObj == null || clsObj.XML == null || clsObj.XML.DocumentElement == null)
            {
                return Return.retError;
            }
            XmlNode xNode = odProfileData.getXmlNode(strXPath);
            if (xNode == null)
            {
                return Return.retError;
            }
            // Only the inner markup is copied back, so the live section keeps its own name and
            // attributes while the copy's root attributes are dropped. Children that the copy
            // lacks vanish from the profile. For example, a copy <Import
            // x='1'><Rename>1</Rename></Import> leaves the live Import with just
            // <Rename>1</Rename> and its old attributes.
            xNode.InnerXml = clsObj.XML.DocumentElement.InnerXml;
            return Return.retSuccess;
        }

        #endregion

        #region DesktopApp

        /// <summary>
        /// With ref, clsObj keeps its previous value on failure. The out overloads, by contrast,
        /// set it to null first.
        /// </summary>
        public Return GetCfgDapMode(ref CfgDapMode clsObj)
        {
            XmlDocument xd;
            if (GetProfileSection(cstrDapModeXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            // A new wrapper replaces the object that clsObj referred to. The caller's old wrapper
            // is not updated.
            clsObj = new CfgDapMode(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Fails when the Mode section is missing; a Set never creates a section.
        /// </summary>
        public Return SetCfgDapMode(CfgDapMode clsObj)
        {
            return SetProfileSection(cstrDapModeXPath, clsObj);
        }

        /// <summary>
        /// clsObj is non-null only when retSuccess is returned.
        /// </summary>
        public Return GetCfgDapGeneral(out CfgDapGeneral clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrDapGeneralXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            // The wrapper is built on the detached copy, so reading it later never sees changes
            // made to the profile after this call.
            clsObj = new CfgDapGeneral(xd);
            return Return.retSuccess;
        }

        public Return SetCfgDapGeneral(CfgDapGeneral clsObj)
        {
            return SetProfileSection(cstrDapGeneralXPath, clsObj);
        }

        /// <summary>
        /// Same ref pattern as GetCfgDapMode: on failure the caller's object is left untouched.
        /// </summary>
        public Return GetCfgDapNotification(ref CfgDapNotification clsObj)
        {
            XmlDocument xd;
            if (GetProfileSection(cstrDapNotificationXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgDapNotification(xd);
            return Return.retSuccess;
        }

        #endregion

        #region Workflow

        /// <summary>
        /// To change one value safely, Get the section, modify the wrapper, then pass that same
        /// wrapper to the Set. Any child missing from the wrapper's copy is removed from the
        /// profile.
        /// </summary>
        public Return GetCfgWfImport(ref CfgWfImport clsObj)
        {
            XmlDocument xd;
            if (GetProfileSection(cstrWfImportXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgWfImport(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Writes the whole Import section from the wrapper's children.
        /// </summary>
        public Return SetCfgWfImport(CfgWfImport clsObj)
        {
            return SetProfileSection(cstrWfImportXPath, clsObj);
        }

        /// <summary>
        /// clsObj is null on failure, including when the Download section is absent.
        /// </summary>
        public Return GetCfgWfDownload(out CfgWfDownload clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrWfDownloadXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgWfDownload(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Returns a wrapper over a copy of the Notification section, or null with retError.
        /// </summary>
        public Return GetCfgWfNotification(out CfgWfNotification clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrWfNotificationXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgWfNotification(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// The ref pattern: a failed lookup leaves the caller's previous wrapper in place.
        /// </summary>
        public Return GetCfgWfVRTextCorrection(ref CfgWfVRTextCorrection clsObj)
        {
            XmlDocument xd;
            if (GetProfileSection(cstrWfVRTextCorrectionXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgWfVRTextCorrection(xd);
            return Return.retSuccess;
        }

        #endregion

        #region Mail

        /// <summary>
        /// clsObj is null unless the SendReceive section exists.
        /// </summary>
        public Return GetCfgMfSendReceive(out CfgMfSendReceive clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrMfSendReceiveXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgMfSendReceive(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Replaces the SendReceive children with the wrapper's, e.g. after changing the interval
        /// on an object obtained from GetCfgMfSendReceive.
        /// </summary>
        public Return SetCfgMfSendReceive(CfgMfSendReceive clsObj)
        {
            return SetProfileSection(cstrMfSendReceiveXPath, clsObj);
        }

        /// <summary>Every e-mail account, as CfgMfEmailProfile, added to the list.</summary>
        public Return GetCfgMfEmailProfileList(ref ArrayList arrObj)
        {
            // Without a profile nothing is added and arrObj is left as it was passed.
            if (odProfileData == null)
            {
                return Return.retError;
            }
            // Accounts are appended, so a list passed in keeps its earlier items. Calling twice
            // with the same list therefore lists each account twice, while a null list is created
            // fresh.
            if (arrObj == null)
            {
                arrObj = new ArrayList();
            }
            foreach (XmlNode xNode in odProfileData.getXmlNodes(cstrMfEmailProfileXPath))
            {
                // Each account gets its own document copy. Changing a wrapper does nothing to the
                // profile until SetCfgMfEmailProfile writes it back.
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(xNode.OuterXml);
                arrObj.Add(new CfgMfEmailProfile(xd));
            }
            return Return.retSuccess;
        }

        public Return GetCfgMfEmailProfile(uint uiProfileId, out CfgMfEmailProfile clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            // If two accounts share an ID, the first in document order is the one returned.
            if (GetProfileSection(string.Format(cstrMfEmailProfileIdXPath, uiProfileId), out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgMfEmailProfile(xd);
            return Return.retSuccess;
        }

        /// <summary>Adds an account; its profile ID must not be in use.</summary>
        public Return AddCfgMfEmailProfile(CfgMfEmailProfile clsObj)
        {
            // The wrapper must have a document with a root element, since that root is what gets
            // inserted.
            if (odProfileData == null || clsObj == null || clsObj.XML == null || clsObj.XML.DocumentElement == null)
            {
                return Return.retError;
            }
            XmlNode xList = odProfileData.getXmlNode(cstrMfEmailProfileListXPath);
            // Refuses when the EmailProfileList element is missing or an account already has this
            // ID, so adding through here keeps IDs unique.
            if (xList == null || odProfileData.getXmlNode(string.Format(cstrMfEmailProfileIdXPath, clsObj.uiProfileId)) != null)
            {
                return Return.retError;
            }
            // A deep ImportNode copies the wrapper's root into the profile's document. The wrapper
            // keeps its own document, so later edits to it still need SetCfgMfEmailProfile.
            xList.AppendChild(odProfileData.XML.ImportNode(clsObj.XML.DocumentElement, true));
            return Return.retSuccess;
        }

        public Return RemoveCfgMfEmailProfile(uint uiProfileId)
        {
            // Only the first account with the ID is found and removed. A missing profile or an
            // unknown ID gives retError.
            XmlNode xNode = odProfileData == null ? null : odProfileData.getXmlNode(string.Format(cstrMfEmailProfileIdXPath, uiProfileId));
            if (xNode == null)
            {
                return Return.retError;
            }
            // The node was found under the list element, so its parent is that list and always
            // exists here.
            xNode.ParentNode.RemoveChild(xNode);
            return Return.retSuccess;
        }

        /// <summary>Replaces the account with the same profile ID.</summary>
        public Return SetCfgMfEmailProfile(CfgMfEmailProfile clsObj)
        {
            if (clsObj == null)
            {
                return Return.retError;
            }
            // The target account is chosen by the wrapper's uiProfileId. When no account has that
            // ID, nothing changes and retError is returned.
            return SetProfileSection(string.Format(cstrMfEmailProfileIdXPath, clsObj.uiProfileId), clsObj);
        }

        /// <summary>
        /// The returned wrapper splits its addresses into further independent copies, as
        /// CfgMfPopSmtpAddress shows.
        /// </summary>
        public Return GetCfgMfPopSmtpAddress(ref CfgMfPopSmtpAddress clsObj)
        {
            XmlDocument xd;
            if (GetProfileSection(cstrMfPopSmtpAddressXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgMfPopSmtpAddress(xd);
            return Return.retSuccess;
        }

        #endregion

        #region Identification, management, user settings, status

        /// <summary>
        /// Reads the Author identification section as a copy, or returns null with retError.
        /// </summary>
        public Return GetCfgIdAuthorIdentifier(out CfgIdAuthorIdentifier clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrIdAuthorXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgIdAuthorIdentifier(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Writes the author identification back in place.
        /// </summary>
        public Return SetCfgIdAuthorIdentifier(CfgIdAuthorIdentifier clsObj)
        {
            return SetProfileSection(cstrIdAuthorXPath, clsObj);
        }

        /// <summary>
        /// Reads the Transcriptionist identification section as a copy, or returns null with
        /// retError.
        /// </summary>
        public Return GetCfgIdTranscriptionistIdentifier(out CfgIdTranscriptionistIdentifier clsObj)
        {
            clsObj = null;
            XmlDocument xd;
            if (GetProfileSection(cstrIdTranscriptionistXPath, out xd) != Return.retSuccess)
            {
                return Return.retError;
            }
            clsObj = new CfgIdTranscriptionistIdentifier(xd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Writes the transcriptionist identification back in place.
        /// </summary>
        public Return SetCfgIdTranscriptionistIdentifier(CfgIdTranscriptionistIdentifier clsObj)
        {
            return SetProfileSection(cstrIdTranscriptionistXPath, clsObj);
        }

        /// <summary>
        /// These set-only sections are overwritten from a wrapper whose document root holds the new
        /// children. The target section must already exist.
        /// </summary>
        public Return SetCfgMnDeviceDetector(CfgMnDeviceDetector clsObj)
        {
            return SetProfileSection(cstrMnDeviceDetectorXPath, clsObj);
        }

        public Return SetCfgUsKeyboard(CfgUsKeyboard clsObj)
        {
            return SetProfileSection(cstrUsKeyboardXPath, clsObj);
        }

        /// <summary>
        /// The wrapper's content goes to the PlayBar element, whatever the method name suggests.
        /// </summary>
        public Return SetCfgUsPlaybackControl(CfgUsPlayBar clsObj)
        {
            return SetProfileSection(cstrUsPlayBarXPath, clsObj);
        }

        /// <summary>
        /// Replaces every child of ApplicationStatus with the wrapper's children.
        /// </summary>
        public Return SetCfgApplicationStatus(CfgApplicationStatus clsObj)
        {
            return SetProfileSection(cstrApplicationStatusXPath, clsObj);
        }

        /// <summary>Empties every value of the application status.</summary>
        public Return ClearCfgApplicationStatus()
        {
            // Without a profile, or without the status section, nothing is cleared and retError is
            // returned.
            XmlNode xNode = odProfileData == null ? null : odProfileData.getXmlNode(cstrApplicationStatusXPath);
            if (xNode == null)
            {
                return Return.retError;
            }
            foreach (XmlNode xChild in xNode.ChildNodes)
            {
                // Each direct child becomes empty text. Setting InnerText replaces all of a
                // child's content, so any nested elements are lost too, while attributes stay.
                xChild.InnerText = string.Empty;
            }
            return Return.retSuccess;
        }

        #endregion

        #region versions

        /// <summary>The version of a profile document.</summary>
        protected Return GetProfileVersion(OdProfileData odProfile, out string strVersion)
        {
            strVersion = string.Empty;
            // A missing version attribute is an error, not an empty string. This lets callers tell
            // an unversioned file from one whose version is empty.
            if (odProfile == null || odProfile.getXmlNode(cstrProfileVersionXPath) == null)
            {
                return Return.retError;
            }
            strVersion = odProfile.getValue(cstrProfileVersionXPath);
            return Return.retSuccess;
        }

        /// <summary>The version of the preference document.</summary>
        protected Return GetPreferenceVersion(out string strVersion)
        {
            strVersion = string.Empty;
            // The same rule for the preference root's version attribute.
            if (odAppliData == null || odAppliData.getXmlNode(cstrPreferenceVersionXPath) == null)
            {
                return Return.retError;
            }
            strVersion = odAppliData.getValue(cstrPreferenceVersionXPath);
            return Return.retSuccess;
        }

        protected Return UpdateConfigFile_1_0_0_0(ref string strVersion, ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            return UpdateDocument(ref strVersion, "1.1.0.0", odProfile, odDefault, cstrProfileVersionXPath);
        }

        /// <summary>
        /// Targets 1.2.0.0.
        /// </summary>
        protected Return UpdateConfigFile_1_1_0_0(ref string strVersion, ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            return UpdateDocument(ref strVersion, "1.2.0.0", odProfile, odDefault, cstrProfileVersionXPath);
        }

        /// <summary>
        /// Targets 2.0.0.0.
        /// </summary>
        protected Return UpdateConfigFile_1_2_0_0(ref string strVersion, ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            return UpdateDocument(ref strVersion, "2.0.0.0", odProfile, odDefault, cstrProfileVersionXPath);
        }

        /// <summary>
        /// Targets 2.1.0.0.
        /// </summary>
        protected Return UpdateConfigFile_2_0_0_0(ref string strVersion, ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            return UpdateDocument(ref strVersion, "2.1.0.0", odProfile, odDefault, cstrProfileVersionXPath);
        }

        /// <summary>
        /// Targets 2.2.0.0.
        /// </summary>
        protected Return UpdateConfigFile_2_1_0_0(ref string strVersion, ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            return UpdateDocument(ref strVersion, "2.2.0.0", odProfile, odDefault, cstrProfileVersionXPath);
        }

        /// <summary>
        /// Works on the odAppliData and odDefaultAppliData fields rather than on parameters, unlike
        /// the step after it.
        /// </summary>
        protected Return UpdatePreferenceFile_1_0_0_0(ref string strVersion)
        {
            return UpdateDocument(ref strVersion, "1.1.0.0", odAppliData, odDefaultAppliData, cstrPreferenceVersionXPath);
        }

        protected Return UpdatePreferenceFile_1_1_0_0(ref string strVersion, ref OdAppliData odAppli, OdDefaultAppliData odDefaultAppli)
        {
            return UpdateDocument(ref strVersion, "1.2.0.0", odAppli, odDefaultAppli, cstrPreferenceVersionXPath);
        }

        /// <summary>
        /// One migration step: elements the shipped default has and the user file lacks are added
        /// with their default values, and the version moves on to strNextVersion.
        /// </summary>
        private Return UpdateDocument(ref string strVersion, string strNextVersion, XmlData odUser, XmlData odDefault, string strVersionXPath)
        {
            // A missing document element on either side returns retError before anything changes.
            if (odUser == null || odDefault == null || odUser.XML.DocumentElement == null || odDefault.XML.DocumentElement == null)
            {
                return Return.retError;
            }
            // The merge runs before the version write. If the version attribute is missing, the
            // elements have already been added when retError is returned, and strVersion keeps its
            // old value.
            AddMissingElements(odUser.XML.DocumentElement, odDefault.XML.DocumentElement);
            if (!odUser.setValue(strVersionXPath, strNextVersion))
            {
                return Return.retError;
            }
            // The caller's version moves forward only after the document's version was written.
            strVersion = strNextVersion;
            return Return.retSuccess;
        }

        private static void AddMissingElements(XmlNode xUser, XmlNode xDefault)
        {
            // Only element children are merged, so attributes that the default has and the user
            // lacks are never added. Existing user values are never overwritten.
            foreach (XmlNode xChild in xDefault.ChildNodes)
            {
                if (xChild.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                // Matching is by name among xUser's direct children, using the first match only.
                // For example, default <A><B/><C>5</C></A> against user <A><B/></A> appends
                // <C>5</C>. A name repeated in the default is added at most once: later copies
                // find the first one appended and recurse into it.
                XmlNode xMatch = xUser.SelectSingleNode(xChild.Name);
                if (xMatch == null)
                {
                    // A node cannot be appended across documents, so the default subtree is
                    // deep-imported into the user document first.
                    xUser.AppendChild(xUser.OwnerDocument.ImportNode(xChild, true));
                }
                else
                {
                    AddMissingElements(xMatch, xChild);
                }
            }
        }

        #endregion

        #region folder alias

        /// <summary>Builds the alias table from the profile's folder alias entries.</summary>
        protected bool CreateFolderAliasTable()
        {
            // Without a profile, the previous table is kept and false is returned.
            if (odProfileData == null)
            {
                return false;
            }
            // Each call builds a new table, so aliases removed from the profile disappear from it.
            _hstAliasToFolder = new Hashtable();
            foreach (XmlNode xNode in odProfileData.getXmlNodes(cstrFolderAliasXPath))
            {
                string strAlias = odProfileData.getAttValue(xNode, cstrAttAlias);
                // Entries with no alias are skipped, and for a repeated alias the first folder
                // wins. For example, two Folder entries with alias "A" map A to the first entry's
                // text.
                if (!string.IsNullOrEmpty(strAlias) && !_hstAliasToFolder.ContainsKey(strAlias))
                {
                    _hstAliasToFolder.Add(strAlias, xNode.InnerText);
                }
            }
            return true;
        }

        #endregion

        #region network drive (mpr.dll)

        /// <summary>Network resource for WNetUseConnection.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NETRESOURCE
        {
            /// <summary>
            /// Field order and the Unicode strings follow the Win32 NETRESOURCE layout that mpr.dll
            /// reads, so reordering fields breaks the marshalling.
            /// </summary>
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        /// <summary>
        /// Win32 WNetUseConnection returns 0 on success and a Win32 error code otherwise.
        /// lpBufferSize passes the StringBuilder's capacity in characters.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern int WNetUseConnection(IntPtr hwndOwner, ref NETRESOURCE lpNetResource, string lpPassword,
            string lpUserID, uint dwFlags, StringBuilder lpAccessName, ref int lpBufferSize, out uint lpResult);

        /// <summary>
        /// Win32 WNetGetConnection fills lpRemoteName with the network name behind a local device
        /// name. lpnLength carries the buffer size in and, when that is too small, the size needed
        /// out.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern int WNetGetConnection(string lpLocalName, StringBuilder lpRemoteName, ref uint lpnLength);

        #endregion
    }
}
