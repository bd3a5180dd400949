using System.Xml;
using Common;

namespace OptionManagement
{
    /// <summary>
    /// Preference: the text correction window.
    /// </summary>
    public class UsrWcTextCorrectionWindow : XmlData
    {
        public UsrWcTextCorrectionWindow(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
