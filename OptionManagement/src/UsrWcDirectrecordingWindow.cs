using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: the direct recording window.
    /// </summary>
    public class UsrWcDirectrecordingWindow : XmlData
    {
        public UsrWcDirectrecordingWindow(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
