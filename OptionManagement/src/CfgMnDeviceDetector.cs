using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Device management: automatic device detection.
    /// </summary>
    public class CfgMnDeviceDetector : CfgElementBase
    {
        public CfgMnDeviceDetector(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
