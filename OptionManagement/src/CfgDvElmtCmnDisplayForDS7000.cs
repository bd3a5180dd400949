using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 114 (CmnDisplayForDS7000).
    /// </summary>
    public class CfgDvElmtCmnDisplayForDS7000 : CfgDvElement
    {
        public CfgDvElmtCmnDisplayForDS7000(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
