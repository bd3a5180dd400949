/*
 * Typed view of a Notification settings document exposing one sound-notification flag, stored as
 * "True"/"False" text.
 */
using System;
using System.Xml;

namespace OptionManagement
{
    public class CfgDapNotification : CfgElementBase
    {
        private const string cstrEnableSoundNotificationXPath = "/Notification/EnableSoundNotification";

        public bool EnableSoundNotification
        {
            get
            {
                var strValue = getValue(cstrEnableSoundNotificationXPath);
                var boolValue = false;
                try
                {
                    // Anything Boolean.Parse rejects, including a missing value, reads as false.
                    boolValue = Boolean.Parse(strValue);
                }
                catch
                {
                    boolValue = false;
                }

                return boolValue;
            }
            set { setValue(cstrEnableSoundNotificationXPath, value.ToString()); }
        }

        public CfgDapNotification(XmlDocument xmlDoc) : base(xmlDoc) { } 
    }
}
