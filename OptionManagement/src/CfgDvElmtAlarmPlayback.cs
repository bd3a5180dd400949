using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 4 (AlarmPlayback).
    /// </summary>
    public class CfgDvElmtAlarmPlayback : CfgDvElement
    {
        public CfgDvElmtAlarmPlayback(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
