using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 9 (TimerRecording).
    /// </summary>
    public class CfgDvElmtTimerRecording : CfgDvElement
    {
        public CfgDvElmtTimerRecording(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
