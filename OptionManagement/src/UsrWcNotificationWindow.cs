using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: the notification window.
    /// </summary>
    public class UsrWcNotificationWindow : XmlData
    {
        public UsrWcNotificationWindow(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
