using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 2 (Template).
    /// </summary>
    public class CfgDvElmtTemplate : CfgDvElement
    {
        public CfgDvElmtTemplate(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
