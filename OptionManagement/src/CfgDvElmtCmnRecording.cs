using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 102 (CmnRecording).
    /// </summary>
    public class CfgDvElmtCmnRecording : CfgDvElement
    {
        public CfgDvElmtCmnRecording(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
