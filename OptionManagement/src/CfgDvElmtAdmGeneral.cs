using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 104 (AdmGeneral).
    /// </summary>
    public class CfgDvElmtAdmGeneral : CfgDvElement
    {
        public CfgDvElmtAdmGeneral(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
