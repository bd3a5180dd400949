using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// The user's profile (per Windows user).
    /// </summary>
    public class OdProfileData : XmlData
    {
        public OdProfileData(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
