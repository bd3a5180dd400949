using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 203 (PedalCustomForRS32).
    /// </summary>
    public class CfgDvElmtPedalCustomForRS32 : CfgDvElement
    {
        public CfgDvElmtPedalCustomForRS32(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
