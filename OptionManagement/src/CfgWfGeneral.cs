/*
 * Reads and writes the ResolveFilename value of the General workflow section as a number. A
 * missing or non-numeric element reads as 0, and a missing element ignores writes.
 */
using System.Xml;

namespace OptionManagement
{
    /// <summary>
    /// Workflow: general settings.
    /// </summary>
    public class CfgWfGeneral : CfgElementBase
    {
        private const string cstrResolveFilenameXPath = "/General/ResolveFilename";

        public CfgWfGeneral(XmlDocument xmlDoc) : base(xmlDoc) { }

        public uint uiResolveFilename { get { return getUintValue(cstrResolveFilenameXPath); } set { setValue(cstrResolveFilenameXPath, value.ToString()); } }
    }
}
