using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 301 (DRCustomize).
    /// </summary>
    public class CfgDvElmtDRCustomize : CfgDvElement
    {
        public CfgDvElmtDRCustomize(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
