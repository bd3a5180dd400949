using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Base of the option sections: each section is its own document, read by XPaths from its
    /// root element.
    /// </summary>
    public class CfgElementBase : XmlData
    {
        public CfgElementBase(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
