using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 105 (AdmDisplay).
    /// </summary>
    public class CfgDvElmtAdmDisplay : CfgDvElement
    {
        public CfgDvElmtAdmDisplay(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
