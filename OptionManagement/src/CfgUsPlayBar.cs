using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// User settings: playback control.
    /// </summary>
    public class CfgUsPlayBar : CfgElementBase
    {
        public CfgUsPlayBar(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
