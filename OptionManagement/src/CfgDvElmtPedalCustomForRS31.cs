using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 202 (PedalCustomForRS31).
    /// </summary>
    public class CfgDvElmtPedalCustomForRS31 : CfgDvElement
    {
        public CfgDvElmtPedalCustomForRS31(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
