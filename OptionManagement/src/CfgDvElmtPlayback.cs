using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 6 (Playback).
    /// </summary>
    public class CfgDvElmtPlayback : CfgDvElement
    {
        public CfgDvElmtPlayback(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
