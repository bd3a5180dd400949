using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 7 (Recording).
    /// </summary>
    public class CfgDvElmtRecording : CfgDvElement
    {
        public CfgDvElmtRecording(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
