using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 304 (DRGlobal).
    /// </summary>
    public class CfgDvElmtDRGlobal : CfgDvElement
    {
        public CfgDvElmtDRGlobal(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
