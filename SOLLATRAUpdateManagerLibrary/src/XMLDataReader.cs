using System.Xml;

namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// Base of the classes that read and write values of an XML document by XPath.
    /// </summary>
    public class XMLDataReader
    {
        /// <summary>
        /// The document read and written.
        /// </summary>
        protected XmlDocument _xml;

        public XMLDataReader(XmlDocument xmlDoc)
        {
            _xml = xmlDoc;
        }

        public XmlDocument XML
        {
            get { return _xml; }
        }

        /// <summary>
        /// Text of the node at xpath; empty when there is none.
        /// </summary>
        protected string getValue(string xpath)
        {
            XmlNode node = _xml.SelectSingleNode(xpath);
            return (node == null) ? string.Empty : node.InnerText;
        }

        /// <summary>
        /// Sets the text of the node at xpath, creating the elements of the path when missing.
        /// </summary>
        protected void setValue(string xpath, string value)
        {
            XmlNode node = _xml.SelectSingleNode(xpath) ?? initNode(_xml, xpath);
            node.InnerText = value;
        }

        /// <summary>
        /// Returns the element at path (names separated by '/'), creating each missing one.
        /// </summary>
        protected XmlNode initNode(XmlDocument xmlDoc, string path)
        {
            XmlNode node = xmlDoc;
            foreach (string name in path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                XmlNode child = node.SelectSingleNode(name);
                if (child == null)
                {
                    child = node.AppendChild(xmlDoc.CreateElement(name));
                }
                node = child;
            }
            return node;
        }
    }
}
