/*
 * Abstract base for device element wrappers whose document root is an Element node. It exposes
 * that root's type and id attributes as uint, which CfgDvDevice uses to write attributes and to
 * choose casts.
 */
using System.Xml;

namespace OptionManagement
{
   public abstract class CfgDvElement : CfgElementBase
    {
        public uint uiType { get { return getUintValue(cstrElementTypeXPath); } set { setValue(cstrElementTypeXPath, value.ToString()); } }

        public uint uiId { get { return getUintValue(cstrElementIdXPath); } set { setValue(cstrElementIdXPath, value.ToString()); } }

        private const string cstrElementTypeXPath = "/Element/@type";
        private const string cstrElementIdXPath = "/Element/@id";

        public CfgDvElement(XmlDocument xmlDoc) : base(xmlDoc) { }
    }
    
   
   

}
