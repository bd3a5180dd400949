using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 103 (CmnDisplay).
    /// </summary>
    public class CfgDvElmtCmnDisplay : CfgDvElement
    {
        public CfgDvElmtCmnDisplay(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
