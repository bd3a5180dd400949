using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 109 (AdmFolder).
    /// </summary>
    public class CfgDvElmtAdmFolder : CfgDvElement
    {
        public CfgDvElmtAdmFolder(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
