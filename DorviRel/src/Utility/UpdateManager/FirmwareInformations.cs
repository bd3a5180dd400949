/*
 * Keeps an XML file of firmware packages, with one package element per connected device under a
 * firmware root, plus a check date. Load reads the file into the base reader and falls back to an
 * empty document if reading fails. The constructor then adds a declaration, the root and a
 * check_date node when nothing was read. Each package element is copied into its own
 * FirmwareInformation, keyed by its name attribute in InformationList. Save writes each entry's
 * module XML back into the matching package element and then writes the whole document over the
 * file, so every package element needs a dictionary entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DorviRel.Utility.UpdateManager
{
    public class FirmwareInformations : DSS.UpdateManagerLibrary.XMLDataReader
    {
        private const string cROOT = "firmware";
        private const string cCHECK_DATE = "firmware/check_date";
        //Package
        private const string cPACKAGE_NODE_NAME = "package";
        private const string cPACKAGE = "firmware/package";
        private const string cATTRIBUTE_PACKAGE_NAME = "name";
        private const string cATTRIBUTE_PACKAGE_TYPE = "type";


        /// <summary>
        /// Relative XPath to the name attribute of a package element; its Value is the dictionary
        /// key.
        /// </summary>
        private const string cDEVICE_NAME = "@name";

        /// <summary>
        /// Has no access modifier, so it is private and Load is the way in. An empty document gets
        /// a declaration, the firmware root and check_date before the packages are read.
        /// </summary>
        FirmwareInformations(System.Xml.XmlDocument xmlDoc, string path)
            :
            base(xmlDoc)
        {
            path_ = path;
            if (XML.ChildNodes.Count == 0)
            {
                System.Xml.XmlNode declaration = XML.CreateXmlDeclaration("1.0", "UTF-8", null);
                XML.AppendChild(declaration);
                initNode(_xml, cROOT);
                initNode(_xml, cCHECK_DATE);
            }
            LoadFirmwareInformation();
        }

        /// <summary>
        /// Path of the XML file that Save truncates and rewrites; its directory plus firmware is
        /// the path passed to each FirmwareInformation.
        /// </summary>
        string path_;

        public string updaterInfoFilePath_;

        private Dictionary<string, FirmwareInformation> connectedDeviceList_ = new Dictionary<string, FirmwareInformation>();
        /// <summary>
        /// List of the Firmware information opend from xml file. This list is used to check file version.
        /// </summary>
        public Dictionary<string, FirmwareInformation> InformationList { get { return connectedDeviceList_; } }
        public DateTime CheckDate
        {
            get
            {
                // An absent or empty check_date yields DateTime's default value (year 1, midnight)
                // instead of being parsed.
                string dateString = getValue(cCHECK_DATE);
                if (string.IsNullOrEmpty(dateString))
                {
                    return new DateTime();
                }
                else
                {
                    return OptionManagement.DateTimeString.GetValue(dateString);
                }
            }
            set
            {
            }
        }

        public void LoadFirmwareInformation()
        {
            System.Xml.XmlNodeList classNodeAll = _xml.SelectNodes(cPACKAGE);
            // Cleared first so that a reload rebuilds the dictionary from the XML instead of
            // adding to it.
            connectedDeviceList_.Clear();

            foreach (System.Xml.XmlNode classNode in classNodeAll)
            {
                string deviceName = classNode.SelectSingleNode(cDEVICE_NAME).Value;

                System.Xml.XmlDocument fwXmlDoc = new System.Xml.XmlDocument();
                // Each package is copied into a standalone document, so its FirmwareInformation
                // does not edit _xml directly; Save copies its XML back.
                fwXmlDoc.LoadXml(classNode.OuterXml);
                // For a file at C:\data\fw.xml this passes C:\data\firmware.
                FirmwareInformation fw = new FirmwareInformation(fwXmlDoc, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path_), cROOT));
                // Two package elements with the same name make Add throw ArgumentException.
                connectedDeviceList_.Add(deviceName, fw);
            }
        }

        public static FirmwareInformations Load(string path)
        {
            DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Load firmware information.");
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            try
            {
                using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    xml.Load(stream);
                }
            }
            catch (System.IO.FileNotFoundException fe)
            {
                DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Firmware managemnt File not found", fe);
                //送信データがない場合は正常にデータがloadできないので、そのまま返す（何もしない）
            }
            catch (Exception e)
            {
                DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), "Other exception", e);
            }
            // On a missing or unreadable file, xml stays empty, so the constructor builds a fresh
            // structure instead of failing.
            return new FirmwareInformations(xml, path);
        }

        public void UpdateCheckDate()
        {
            try
            {
                // Today has a zero time part, so only the date is stored.
                setValue(cCHECK_DATE, OptionManagement.DateTimeString.GetString(System.DateTime.Today));
                Save(); // XML file to write

            }
            catch (Exception e)
            {
                DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
        }

        public void AddConnectedDevice(string deviceName, FirmUpDevice.DeviceType deviceType)
        {
            DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Info(System.Reflection.MethodBase.GetCurrentMethod(), string.Format("deviceName {0}:{1}", deviceType.ToString(), deviceName));
            // A name already in the dictionary is ignored, which keeps one package element per
            // device.
            if (!connectedDeviceList_.ContainsKey(deviceName))
            {
                System.Xml.XmlNode firmwareNode = _xml.SelectSingleNode(cROOT);

                System.Xml.XmlNode xmlNodeNew = _xml.CreateElement(cPACKAGE_NODE_NAME);
                System.Xml.XmlAttribute attrName = _xml.CreateAttribute(cATTRIBUTE_PACKAGE_NAME);
                attrName.Value = deviceName;
                xmlNodeNew.Attributes.Append(attrName);

                //Get Device Type and Save
                System.Xml.XmlAttribute attrType = _xml.CreateAttribute(cATTRIBUTE_PACKAGE_TYPE);
                attrType.Value = deviceType.ToString();
                xmlNodeNew.Attributes.Append(attrType);

                // Appends the new element as the root's last child.
                firmwareNode.InsertAfter(xmlNodeNew, firmwareNode.LastChild);
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(xmlNodeNew.OuterXml);
                FirmwareInformation fw = new FirmwareInformation(xmlDoc, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path_), cROOT));
                // The entry must exist before Save, which looks up the name of every package
                // element in the dictionary.
                connectedDeviceList_.Add(deviceName, fw);

                Save();
            }
        }

        public void RemoveConnectedDevice(string targetDeviceName)
        {
            DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Info(System.Reflection.MethodBase.GetCurrentMethod(), string.Format("deviceName {0}", targetDeviceName));
            if (connectedDeviceList_.ContainsKey(targetDeviceName))
            {

                System.Xml.XmlNodeList classNodeAll = _xml.SelectNodes(cPACKAGE);
                foreach (System.Xml.XmlNode classNode in classNodeAll)
                {
                    string deviceName = classNode.SelectSingleNode(cDEVICE_NAME).Value;
                    if (deviceName == targetDeviceName)
                    {
                        //xml上のdisconnectされたデバイスのノードを外す
                        classNode.ParentNode.RemoveChild(classNode);
                        connectedDeviceList_.Remove(targetDeviceName);
                        // Only the first matching element is removed.
                        break;
                    }
                }
                Save();
            }
        }

        public void Save()
        {
            using (System.IO.FileStream writer = new System.IO.FileStream(path_, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
            {
                try
                {
                    // Truncating is needed because OpenOrCreate keeps the old bytes, and a shorter
                    // document would otherwise leave a tail of the previous content.
                    writer.SetLength(0);
                    System.Xml.XmlNodeList classNodeAll = _xml.SelectNodes(cPACKAGE);
                    foreach (System.Xml.XmlNode classNode in classNodeAll)
                    {
                        string deviceName = classNode.SelectSingleNode(cDEVICE_NAME).Value;

                        // connectedDeviceList_ is Tree Structure. So copy node to keep it.
                        classNode.InnerXml = connectedDeviceList_[deviceName].moduleInfoXML;
                    }
                    _xml.Save(writer);
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so callers such as AddConnectedDevice
                    // and UpdateCheckDate do not see a failed write.
                    DSS.UpdateManagerLibrary.UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
                }
            }
        }

        /// <summary>
        /// aplication に接続した device の persistence を新しいものに更新します。
        /// </summary>
        /// <param name="packageName">device 名</param>
        /// <param name="latestVersion">通知メッセージで入手した新バージョン</param>
        public void UpdatePackage(string packageName, DSS.UpdateManagerLibrary.ModuleInformation latestVersion)
        {
            // Changes only the in-memory entry, which reaches the file on the next Save. An
            // unknown name throws KeyNotFoundException.
            connectedDeviceList_[packageName].Copy(latestVersion);
        }

    }

}
