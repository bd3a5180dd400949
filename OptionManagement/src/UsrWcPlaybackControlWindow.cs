using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: the playback control window.
    /// </summary>
    public class UsrWcPlaybackControlWindow : XmlData
    {
        public UsrWcPlaybackControlWindow(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
