using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 3 (General).
    /// </summary>
    public class CfgDvElmtGeneral : CfgDvElement
    {
        public CfgDvElmtGeneral(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
