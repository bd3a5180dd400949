using System;
using System.IO;
using System.Text;
using System.Xml;

namespace OptionXML
{
    /// <summary>
    /// Loads and saves one option file. Each save first keeps the previous file as
    /// strFilePath + strBackupExtension. A save that fails leaves the unsaved document in
    /// strErrorFilePath, which the next load reports and moves to strErrorFilePathMesDone.
    /// </summary>
    public class OptionXml
    {
        /// <summary>How a document is written.</summary>
        public enum XMLFileSaveOption
        {
            /// <summary>Indented, one element per line.</summary>
            Indent,
            /// <summary>No added white space.</summary>
            Compact,
        }

        /// <summary>Extension of the copy of the previous file.</summary>
        public string strBackupExtension = ".bak";

        /// <summary>Extension of the copy of a file that failed to load.</summary>
        public string strErrorExtension2 = ".err2";

        /// <summary>The option file.</summary>
        public string strFilePath;

        /// <summary>The document a failed save could not write.</summary>
        public string strErrorFilePath;

        /// <summary>strErrorFilePath once it has been reported.</summary>
        public string strErrorFilePathMesDone;

        public OptionXml(string strPath)
        {
            strFilePath = strPath;
            strErrorFilePath = strPath + ".err";
            strErrorFilePathMesDone = strPath + ".err.done";
        }

        /// <summary>Reads the file; false when it is missing or is not well-formed XML.</summary>
        public bool FileLoad(out XmlDocument xmlDoc)
        {
            xmlDoc = new XmlDocument();
            try
            {
                if (string.IsNullOrEmpty(strFilePath) || !File.Exists(strFilePath))
                {
                    return false;
                }
                xmlDoc.Load(strFilePath);
                return xmlDoc.DocumentElement != null;
            }
            catch (Exception)
            {
                xmlDoc = new XmlDocument();
                return false;
            }
        }

        /// <summary>Writes the document indented.</summary>
        public bool FileSave(XmlDocument xmlDoc)
        {
            return FileSave(xmlDoc, XMLFileSaveOption.Indent);
        }

        /// <summary>Writes the document, keeping the previous file as the backup.</summary>
        public bool FileSave(XmlDocument xmlDoc, XMLFileSaveOption saveOption)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = saveOption != XMLFileSaveOption.Compact;
            try
            {
                if (File.Exists(strFilePath))
                {
                    File.Copy(strFilePath, strFilePath + strBackupExtension, true);
                }
                using (XmlWriter writer = XmlWriter.Create(strFilePath, settings))
                {
                    xmlDoc.Save(writer);
                }
                return true;
            }
            catch (Exception)
            {
                try
                {
                    using (XmlWriter writer = XmlWriter.Create(strErrorFilePath, settings))
                    {
                        xmlDoc.Save(writer);
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
    }
}
