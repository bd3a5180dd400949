using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Worktype section of a device configuration file.
    /// </summary>
    public class CfgWfWorktype : CfgElementBase
    {
        public CfgWfWorktype(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
