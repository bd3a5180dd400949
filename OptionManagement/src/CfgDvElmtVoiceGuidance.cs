using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 5 (VoiceGuidance).
    /// </summary>
    public class CfgDvElmtVoiceGuidance : CfgDvElement
    {
        public CfgDvElmtVoiceGuidance(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
