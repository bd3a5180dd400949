using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// The preference file (window layouts and other settings).
    /// </summary>
    public class OdAppliData : XmlData
    {
        public OdAppliData(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
