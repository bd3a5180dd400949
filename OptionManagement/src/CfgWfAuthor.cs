using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Author section of a device configuration file.
    /// </summary>
    public class CfgWfAuthor : CfgElementBase
    {
        public CfgWfAuthor(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
