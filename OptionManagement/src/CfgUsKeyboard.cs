using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// User settings: keyboard shortcuts.
    /// </summary>
    public class CfgUsKeyboard : CfgElementBase
    {
        public CfgUsKeyboard(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
