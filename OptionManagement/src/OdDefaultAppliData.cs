using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// The shipped default preference file.
    /// </summary>
    public class OdDefaultAppliData : XmlData
    {
        public OdDefaultAppliData(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
