using System.Xml;

namespace Common
{
    /// <summary>
    /// Typed access to one XML document by XPath. Option classes derive from it, each reading
    /// fixed XPaths under its own root element.
    /// </summary>
    public class XmlData
    {
        /// <summary>The document behind the values.</summary>
        protected XmlDocument _xml;

        public XmlData(XmlDocument xmlDoc)
        {
            _xml = xmlDoc;
        }

        /// <summary>The document behind the values.</summary>
        public XmlDocument XML
        {
            get { return _xml; }
            set { _xml = value; }
        }

        /// <summary>Text of the node at the XPath; empty when the node is missing.</summary>
        public string getValue(string strXPath)
        {
            XmlNode xNode = getXmlNode(strXPath);
            if (xNode == null)
            {
                return string.Empty;
            }
            return xNode.InnerText;
        }

        /// <summary>Value of the node at the XPath as an unsigned number; 0 when missing or not a number.</summary>
        public uint getUintValue(string strXPath)
        {
            uint uiValue;
            if (!uint.TryParse(getValue(strXPath), out uiValue))
            {
                return 0;
            }
            return uiValue;
        }

        /// <summary>Sets the text of an existing node; false when the node is missing. Null clears it.</summary>
        public bool setValue(string strXPath, string strValue)
        {
            XmlNode xNode = getXmlNode(strXPath);
            if (xNode == null)
            {
                return false;
            }
            xNode.InnerText = strValue ?? string.Empty;
            return true;
        }

        /// <summary>The first node at the XPath, or null.</summary>
        public XmlNode getXmlNode(string strXPath)
        {
            if (_xml == null)
            {
                return null;
            }
            return _xml.SelectSingleNode(strXPath);
        }

        /// <summary>All nodes at the XPath, or null when there is no document.</summary>
        public XmlNodeList getXmlNodes(string strXPath)
        {
            if (_xml == null)
            {
                return null;
            }
            return _xml.SelectNodes(strXPath);
        }

        /// <summary>Value of an attribute of the node; empty when it is missing.</summary>
        public string getAttValue(XmlNode xNode, string strAttName)
        {
            if (xNode == null || xNode.Attributes == null)
            {
                return string.Empty;
            }
            XmlAttribute xAtt = xNode.Attributes[strAttName];
            return xAtt == null ? string.Empty : xAtt.Value;
        }

        /// <summary>Replaces the node at the XPath with a copy of the element; false when it is missing.</summary>
        public bool replaceXmlNode(string strXPath, XmlElement xElement)
        {
            XmlNode xNode = getXmlNode(strXPath);
            if (xNode == null || xNode.ParentNode == null)
            {
                return false;
            }
            XmlNode xNew = xElement.OwnerDocument == _xml ? xElement : _xml.ImportNode(xElement, true);
            xNode.ParentNode.ReplaceChild(xNew, xNode);
            return true;
        }

        /// <summary>Removes every child of the node; the node itself and its attributes stay.</summary>
        public bool removeChild(ref XmlNode xNode)
        {
            if (xNode == null)
            {
                return false;
            }
            while (xNode.HasChildNodes)
            {
                xNode.RemoveChild(xNode.FirstChild);
            }
            return true;
        }
    }
}
