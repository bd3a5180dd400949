using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 111 (AdmButton).
    /// </summary>
    public class CfgDvElmtAdmButton : CfgDvElement
    {
        public CfgDvElmtAdmButton(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
