using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 106 (AdmSecurity).
    /// </summary>
    public class CfgDvElmtAdmSecurity : CfgDvElement
    {
        public CfgDvElmtAdmSecurity(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
