using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// The shipped default profile.
    /// </summary>
    public class OdDefaultData : XmlData
    {
        public OdDefaultData(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
