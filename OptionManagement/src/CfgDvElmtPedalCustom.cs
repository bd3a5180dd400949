using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 201 (PedalCustom).
    /// </summary>
    public class CfgDvElmtPedalCustom : CfgDvElement
    {
        public CfgDvElmtPedalCustom(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
