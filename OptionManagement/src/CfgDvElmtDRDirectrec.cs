using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 303 (DRDirectrec).
    /// </summary>
    public class CfgDvElmtDRDirectrec : CfgDvElement
    {
        public CfgDvElmtDRDirectrec(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
