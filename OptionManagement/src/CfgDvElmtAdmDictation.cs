using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 110 (AdmDictation).
    /// </summary>
    public class CfgDvElmtAdmDictation : CfgDvElement
    {
        public CfgDvElmtAdmDictation(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
