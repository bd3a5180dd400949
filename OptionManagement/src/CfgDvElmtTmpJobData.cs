using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 11 (TmpJobData).
    /// </summary>
    public class CfgDvElmtTmpJobData : CfgDvElement
    {
        public CfgDvElmtTmpJobData(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
