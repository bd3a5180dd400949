using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 101 (CmnGeneral).
    /// </summary>
    public class CfgDvElmtCmnGeneral : CfgDvElement
    {
        public CfgDvElmtCmnGeneral(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
