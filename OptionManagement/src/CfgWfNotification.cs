/*
 * Reads and writes the three values of the Notification section: whether new dictations are
 * announced, whether the window closes by itself, and the closing time. Each value is stored as
 * decimal text.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: the new-dictation notification window.
    /// </summary>
    public class CfgWfNotification : CfgElementBase
    {
        private const string cstrNotificationNotifyNewDictationXPath = "/Notification/NotifyNewDictation";
        private const string cstrNotificationAutoClosingXPath = "/Notification/AutoClosing";
        private const string cstrNotificationClosingTimeXPath = "/Notification/ClosingTime";

        public CfgWfNotification(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiNotificationNotifyNewDictation { get { return getUintValue(cstrNotificationNotifyNewDictationXPath); } set { setValue(cstrNotificationNotifyNewDictationXPath, value.ToString()); } }

        public uint uiNotificationAutoClosing { get { return getUintValue(cstrNotificationAutoClosingXPath); } set { setValue(cstrNotificationAutoClosingXPath, value.ToString()); } }

        /// <summary>
        /// The closing time is a plain unsigned number with no unit or range check here. A missing
        /// element reads as 0, and its setter then does nothing.
        /// </summary>
        public uint uiNotificationClosingTime { get { return getUintValue(cstrNotificationClosingTimeXPath); } set { setValue(cstrNotificationClosingTimeXPath, value.ToString()); } }
    }
}
