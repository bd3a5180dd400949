using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 112 (AdmHandsFree).
    /// </summary>
    public class CfgDvElmtAdmHandsFree : CfgDvElement
    {
        public CfgDvElmtAdmHandsFree(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
