using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 107 (AdmAuthorList).
    /// </summary>
    public class CfgDvElmtAdmAuthorList : CfgDvElement
    {
        public CfgDvElmtAdmAuthorList(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
