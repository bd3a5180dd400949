using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device option element of type 10 (MscPlayback).
    /// </summary>
    public class CfgDvElmtMscPlayback : CfgDvElement
    {
        public CfgDvElmtMscPlayback(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
