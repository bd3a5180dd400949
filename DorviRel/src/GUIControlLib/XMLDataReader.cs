using System.Xml;

namespace DSS.GUIControlLib
{
    /// <summary>
    /// The GUI library's name for the update manager library's XML reader base.
    /// </summary>
    public class XMLDataReader : DSS.UpdateManagerLibrary.XMLDataReader
    {
        public XMLDataReader(XmlDocument xmlDoc) : base(xmlDoc)
        {
        }
    }
}
