using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 113 (ButtonFunction).
    /// </summary>
    public class CfgDvElmtButtonFunction : CfgDvElement
    {
        public CfgDvElmtButtonFunction(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
