using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 108 (AdmWorktypeList).
    /// </summary>
    public class CfgDvElmtAdmWorktypeList : CfgDvElement
    {
        public CfgDvElmtAdmWorktypeList(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
