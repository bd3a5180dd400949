using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 8 (Display).
    /// </summary>
    public class CfgDvElmtDisplay : CfgDvElement
    {
        public CfgDvElmtDisplay(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
