using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 1 (Basic).
    /// </summary>
    public class CfgDvElmtBasic : CfgDvElement
    {
        public CfgDvElmtBasic(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
