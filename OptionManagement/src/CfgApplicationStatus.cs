/*
 * Typed read/write view of an ApplicationStatus XML document. Each property maps to one fixed
 * XPath under /ApplicationStatus and goes through the XmlData value helpers. The PatchVersion and
 * StartupWizard setters first add their element, seeded with "0", when the document lacks it, so
 * documents without those elements can still take the value. The module version and start time
 * setters have no such step, and the start time is write-only.
 */
using System.Xml;
using System.Xml.XPath;
using Common;

namespace OptionManagement
{
	public class CfgApplicationStatus : XmlData
	{
		private const string strModuleVersionXPath  = "/ApplicationStatus/ModuleVersion";
		private const string strLastStartedDateTimeXPath   = "/ApplicationStatus/LastStartedDateTime";

        private const string strPatchVersionXPath = "/ApplicationStatus/PatchVersion";
        private const string strStartupWizardXPath = "/ApplicationStatus/StartupWizard";

		public CfgApplicationStatus(XmlDocument xmlDoc): base(xmlDoc){}

		public string		strModuleVersion      { get {return getValue( strModuleVersionXPath );}
												   set {setValue( strModuleVersionXPath , value     );}}

        public System.DateTime dtLastStartedDateTime
        {
            set
            {
                // DateTimeString.GetString produces the stored text; there is no getter here to
                // read it back.
                string temp = DateTimeString.GetString(value);
                setValue(strLastStartedDateTimeXPath, temp);
            }
        }

        public uint uiPatchVersion
        {
            get { return getUintValue(strPatchVersionXPath); }
            set {

                // Without this step setValue would have no node at this XPath to write into.
                if (getXmlNode(strPatchVersionXPath) == null)
                {
                    XmlDocument XML = this.XML;
                    // Selecting from the document node finds the root only if it is named
                    // ApplicationStatus; otherwise this is null and AppendChild throws.
                    XmlNode ApplicationStatus = XML.SelectSingleNode("ApplicationStatus");
                    XmlElement PatchVersionElement = XML.CreateElement("PatchVersion");
                    // The seed "0" is replaced at once by the setValue call below; it only gives
                    // that call a node to write into.
                    PatchVersionElement.InnerText = "0";
                    ApplicationStatus.AppendChild(PatchVersionElement);
                }
                
                setValue(strPatchVersionXPath, value.ToString()); 
            }
        }

        public uint uiStartupWizard {
            get { return getUintValue(strStartupWizardXPath); }
            set
            {

                // Same create-if-missing step as uiPatchVersion, done before setValue writes the
                // new element.
                if(getXmlNode( strStartupWizardXPath ) == null)
                {
                    XmlDocument XML = this.XML;
                    XmlNode ApplicationStatus = XML.SelectSingleNode( "ApplicationStatus" );
                    XmlElement StartupWizardElement = XML.CreateElement( "StartupWizard" );
                    StartupWizardElement.InnerText = "0";
                    ApplicationStatus.AppendChild(StartupWizardElement);
                }

                setValue( strStartupWizardXPath, value.ToString() ); 
            }
        }

	} // end of public class CfgApplicationStatus : XmlData
} // end of namespace OptionManagement
