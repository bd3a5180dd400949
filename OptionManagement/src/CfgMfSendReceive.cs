/*
 * Reads and writes the automatic-receive flag and the receive interval of the SendReceive section
 * as unsigned numbers, which are stored as decimal text.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Mail: automatic receiving.
    /// </summary>
    public class CfgMfSendReceive : CfgElementBase
    {
        private const string cstrReceiveIntervalAutomaticallyReceiveXPath = "/SendReceive/AutomaticallyReceive";
        private const string cstrReceiveIntervalIntervalXPath = "/SendReceive/Interval";

        public CfgMfSendReceive(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// A missing element, or text that is not an unsigned number such as "-5", reads as 0. The
        /// setter writes value.ToString() and discards setValue's false, so writing to an absent
        /// element changes nothing.
        /// </summary>
        public uint uiReceiveIntervalAutomaticallyReceive { get { return getUintValue(cstrReceiveIntervalAutomaticallyReceiveXPath); } set { setValue(cstrReceiveIntervalAutomaticallyReceiveXPath, value.ToString()); } }

        public uint uiReceiveIntervalInterval { get { return getUintValue(cstrReceiveIntervalIntervalXPath); } set { setValue(cstrReceiveIntervalIntervalXPath, value.ToString()); } }
    }
}
