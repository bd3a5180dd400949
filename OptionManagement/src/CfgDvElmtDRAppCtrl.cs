using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 302 (DRAppCtrl).
    /// </summary>
    public class CfgDvElmtDRAppCtrl : CfgDvElement
    {
        public CfgDvElmtDRAppCtrl(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
