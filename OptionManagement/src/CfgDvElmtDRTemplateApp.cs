using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 305 (DRTemplateApp).
    /// </summary>
    public class CfgDvElmtDRTemplateApp : CfgDvElement
    {
        public CfgDvElmtDRTemplateApp(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
