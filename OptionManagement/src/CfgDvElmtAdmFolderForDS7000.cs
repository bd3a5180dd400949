using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Folder element (type 109) in the DS-7000 and DS-3500 layout.
    /// </summary>
    public class CfgDvElmtAdmFolderForDS7000 : CfgDvElmtAdmFolder
    {
        public CfgDvElmtAdmFolderForDS7000(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
}
