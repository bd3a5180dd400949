/*
 * Wraps a Device XML document whose ElementList holds Element nodes, each tagged with a numeric
 * type and an id attribute. Reading hstElementList splits every Element into its own XmlDocument
 * and wraps it in the typed class for its type code, keyed by the id text. Assigning a Hashtable
 * rebuilds ElementList by copying each wrapper's content back in. Encrypt and Decrypt rewrite the
 * PIN code of element 6 and the folder passwords of element 9 in place through Cryptogram, but
 * only for a fixed set of model names. Typed element objects are detached copies, so edits reach
 * this document only when the table is assigned back.
 */
using System;
using System.Collections;
using System.Xml;
using Common;

namespace OptionManagement
{
    public partial class CfgDvDevice : XmlData
    {
        /// <summary>
        /// Codes stored in each Element's type attribute. Both hstElementList switches must list a
        /// code: if the getter lacks it, that element is dropped when reading; if the setter lacks
        /// it, an Element is written with attributes but no content.
        /// </summary>
        public enum DeviceElemantType
        {
            Basic = 1,
            Template = 2,
            General = 3,
            AlarmPlayback = 4,
            VoiceGuidance = 5,
            Playback = 6,
            Recording = 7,
            Display = 8,
            TimerRecording = 9,
            MscPlayback = 10,
			TmpJobData = 11,

			// Common
            CmnGeneral = 101,
            CmnRecording = 102,
            CmnDisplay = 103,


            // Administration
            AdmGeneral = 104,
            AdmDisplay = 105,
            AdmSecurity = 106,
            AdmAuthorList = 107,
            AdmWorktypeList = 108,
            AdmFolder = 109,
            AdmDictation = 110,
            AdmButton = 111,
            AdmHandsFree = 112,
            ButtonFunction = 113,


            CmnDisplayForDS7000 = 114,

            PedalCustom = 201,
            PedalCustomForRS31 = 202,
            PedalCustomForRS32 = 203,

            DRCustomize = 301,
            DRAppCtrl = 302,
            DRDirectrec = 303,
            DRGlobal = 304,
            DRTemplateApp = 305
        }

        /// <summary>
        /// The root Device element's name attribute; the AdmFolder case and Encrypt/Decrypt branch
        /// on its value.
        /// </summary>
        private const string cstrDeviceNameXPath = "/Device/@name";

        /// <summary>
        /// Selects the Element nodes themselves for reading; the container path below is the one
        /// used when writing.
        /// </summary>
        private const string cstrDeviceXPath = "/Device/ElementList/Element";

        private const string cstrDeviceListXPath = "/Device/ElementList";

        /// <summary>
        /// Attribute names on each Element node; the id value becomes the Hashtable key as text,
        /// not as a number.
        /// </summary>
        private const string cstrElementType = "type";
        
        private const string cstrElementId = "id";
        
        private const string cstrTagElement = "Element";

        /// <summary>
        /// Exact, case-sensitive names that switch AdmFolder to its DS-7000 wrapper and turn on
        /// Encrypt/Decrypt.
        /// </summary>
        private const string deviceNameDS7000 = "DS-7000";

        private const string deviceNameDS3500 = "DS-3500";

        public CfgDvDevice(XmlDocument xmlDoc) : base(xmlDoc) { }

        /// <summary>
        /// Reads the name attribute from the document on every access, so a change made through the
        /// setter takes effect on the next table read.
        /// </summary>
        public string strName
        {
            get { return getValue(cstrDeviceNameXPath); }
            set { setValue(cstrDeviceNameXPath, value); }
        }

        public Hashtable hstElementList
        {
            get
            {
                // A new Hashtable and new wrappers are built on every read, so two reads give
                // independent objects over separate copies of the XML.
                Hashtable clstResult = new Hashtable();
                foreach (XmlNode clsXmlNode in getXmlNodes(cstrDeviceXPath))
                {
                    // LoadXml of the node's OuterXml makes a standalone document whose root is
                    // this Element, attributes included; the wrapper shares no nodes with this
                    // device's document.
                    XmlDocument clsXmlDocument = new XmlDocument();
                    clsXmlDocument.LoadXml(clsXmlNode.OuterXml);

                    // uint.Parse throws if the type text is not an unsigned integer, which aborts
                    // the whole read. A parsed code with no case, for example type="12", matches
                    // nothing, and that element is left out of the table without error.
                    switch (uint.Parse(getAttValue(clsXmlNode, cstrElementType)))
                    {
                        case (uint)DeviceElemantType.Basic:
                            CfgDvElmtBasic clsObject01 = new CfgDvElmtBasic(clsXmlDocument);
                            // Hashtable.Add throws ArgumentException on a repeated key, so two
                            // Elements with the same id text fail the entire read; ids "6" and
                            // "06" count as different keys.
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject01);
                            break;
                        case (uint)DeviceElemantType.Template:
                            CfgDvElmtTemplate clsObject02 = new CfgDvElmtTemplate(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject02);
                            break;
                        case (uint)DeviceElemantType.General:
                            CfgDvElmtGeneral clsObject03 = new CfgDvElmtGeneral(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject03);
                            break;
                        case (uint)DeviceElemantType.AlarmPlayback:
                            CfgDvElmtAlarmPlayback clsObject04 = new CfgDvElmtAlarmPlayback(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject04);
                            break;
                        case (uint)DeviceElemantType.VoiceGuidance:
                            CfgDvElmtVoiceGuidance clsObject05 = new CfgDvElmtVoiceGuidance(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject05);
                            break;
                        case (uint)DeviceElemantType.Playback:
                            CfgDvElmtPlayback clsObject06 = new CfgDvElmtPlayback(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject06);
                            break;
                        case (uint)DeviceElemantType.Recording:
                            CfgDvElmtRecording clsObject07 = new CfgDvElmtRecording(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject07);
                            break;
                        case (uint)DeviceElemantType.Display:
                            CfgDvElmtDisplay clsObject08 = new CfgDvElmtDisplay(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject08);
                            break;
                        case (uint)DeviceElemantType.TimerRecording:
                            CfgDvElmtTimerRecording clsObject09 = new CfgDvElmtTimerRecording(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject09);
                            break;
                        case (uint)DeviceElemantType.MscPlayback:
                            CfgDvElmtMscPlayback clsObject10 = new CfgDvElmtMscPlayback(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject10);
                            break;
                        case (uint)DeviceElemantType.TmpJobData:
                            CfgDvElmtTmpJobData clsObject11 = new CfgDvElmtTmpJobData(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject11);
                            break;
                        case (uint)DeviceElemantType.CmnGeneral:
                            CfgDvElmtCmnGeneral clsObject101 = new CfgDvElmtCmnGeneral(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject101);
                            break;
                        case (uint)DeviceElemantType.CmnRecording:
                            CfgDvElmtCmnRecording clsObject102 = new CfgDvElmtCmnRecording(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject102);
                            break;
                        case (uint)DeviceElemantType.CmnDisplay:
                            CfgDvElmtCmnDisplay clsObject103 = new CfgDvElmtCmnDisplay(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject103);
                            break;
                        case (uint)DeviceElemantType.AdmGeneral:
                            CfgDvElmtAdmGeneral clsObject104 = new CfgDvElmtAdmGeneral(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject104);
                            break;
                        case (uint)DeviceElemantType.AdmDisplay:
                            CfgDvElmtAdmDisplay clsObject105 = new CfgDvElmtAdmDisplay(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject105);
                            break;
                        case (uint)DeviceElemantType.AdmSecurity:
                            CfgDvElmtAdmSecurity clsObject106 = new CfgDvElmtAdmSecurity(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject106);
                            break;
                        case (uint)DeviceElemantType.AdmAuthorList:
                            CfgDvElmtAdmAuthorList clsObject107 = new CfgDvElmtAdmAuthorList(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject107);
                            break;
                        case (uint)DeviceElemantType.AdmWorktypeList:
                            CfgDvElmtAdmWorktypeList clsObject108 = new CfgDvElmtAdmWorktypeList(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject108);
                            break;
                        case (uint)DeviceElemantType.AdmFolder:
                            // strName is read again from the document for each such element.
                            // DS-7000 and DS-3500 devices get the CfgDvElmtAdmFolderForDS7000
                            // wrapper, held in a variable typed as its CfgDvElmtAdmFolder base.
                            if (strName == deviceNameDS7000 || strName == deviceNameDS3500)
                            {
                                CfgDvElmtAdmFolder clsObject109 = new CfgDvElmtAdmFolderForDS7000(clsXmlDocument);
                                clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject109);
                            }
                            else
                            {
                                CfgDvElmtAdmFolder clsObject109 = new CfgDvElmtAdmFolder(clsXmlDocument);
                                clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject109);
                            }
                            break;
                        case (uint)DeviceElemantType.AdmDictation:
                            CfgDvElmtAdmDictation clsObject110 = new CfgDvElmtAdmDictation(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject110);
                            break;
                        case (uint)DeviceElemantType.AdmButton:
                            CfgDvElmtAdmButton clsObject111 = new CfgDvElmtAdmButton(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject111);
                            break;
                        case (uint)DeviceElemantType.AdmHandsFree:
                            CfgDvElmtAdmHandsFree clsObject112 = new CfgDvElmtAdmHandsFree(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject112);
                            break;
                        case (uint)DeviceElemantType.ButtonFunction:
                            CfgDvElmtButtonFunction clsObject113 = new CfgDvElmtButtonFunction(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject113);
                            break;

                        // DS-7000
                        case (uint)DeviceElemantType.CmnDisplayForDS7000:
                            CfgDvElmtCmnDisplayForDS7000 clsObject114 = new CfgDvElmtCmnDisplayForDS7000(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject114);
                            break;

                        // Codes 201–203 and 301–305 follow the same pattern as the rest: one
                        // wrapper class per code, keyed by the id text.
                        case (uint)DeviceElemantType.PedalCustom:
                            CfgDvElmtPedalCustom clsObject201 = new CfgDvElmtPedalCustom(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject201);
                            break;
                        case (uint)DeviceElemantType.PedalCustomForRS31:
                            CfgDvElmtPedalCustomForRS31 clsObject202 = new CfgDvElmtPedalCustomForRS31(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject202);
                            break;
                        case (uint)DeviceElemantType.PedalCustomForRS32:
                            CfgDvElmtPedalCustomForRS32 clsObject203 = new CfgDvElmtPedalCustomForRS32(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject203);
                            break;
                        case (uint)DeviceElemantType.DRCustomize:
                            CfgDvElmtDRCustomize clsObject301 = new CfgDvElmtDRCustomize(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject301);
                            break;
                        case (uint)DeviceElemantType.DRAppCtrl:
                            CfgDvElmtDRAppCtrl clsObject302 = new CfgDvElmtDRAppCtrl(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject302);
                            break;
                        case (uint)DeviceElemantType.DRDirectrec:
                            CfgDvElmtDRDirectrec clsObject303 = new CfgDvElmtDRDirectrec(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject303);
                            break;
                        case (uint)DeviceElemantType.DRGlobal:
                            CfgDvElmtDRGlobal clsObject304 = new CfgDvElmtDRGlobal(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject304);
                            break;
                        case (uint)DeviceElemantType.DRTemplateApp:
                            CfgDvElmtDRTemplateApp clsObject305 = new CfgDvElmtDRTemplateApp(clsXmlDocument);
                            clstResult.Add(getAttValue(clsXmlNode, cstrElementId), clsObject305);
                            break;

                    }
                }
                // Only elements with recognized type codes appear, so the count can be smaller
                // than the number of Element nodes.
                return clstResult;
            }
            set
            {
                XmlElement clsXmlElement;
                // The ElementList container must exist; if getXmlNode finds none, reading
                // OwnerDocument on it throws before anything changes.
                XmlNode clsXmlNodeList = getXmlNode(cstrDeviceListXPath);
                // New Element nodes are created from the container's own document so that they can
                // be appended to it.
                XmlDocument clsXmlDocument = clsXmlNodeList.OwnerDocument;
                // removeChild receives the container before the loop; the loop then appends one
                // Element per table entry to that same node.
                removeChild(ref clsXmlNodeList);

                // Hashtable order is not defined, so Element nodes may come out in a different
                // order than they were read; entry keys are not used.
                foreach (DictionaryEntry entry in value)
                {
                    // Each value must be a CfgDvElement or the cast throws; an exception partway
                    // through keeps the Elements already appended.
                    CfgDvElement clsElmt = (CfgDvElement)entry.Value;

                    clsXmlElement = clsXmlDocument.CreateElement(cstrTagElement);
                    // Type and id come from the wrapper's own /Element/@type and /Element/@id, not
                    // from the table key, so changing only a key changes nothing that is written.
                    clsXmlElement.SetAttribute(cstrElementType, clsElmt.uiType.ToString());
                    clsXmlElement.SetAttribute(cstrElementId, clsElmt.uiId.ToString());

                    // The cast in each case must fit the wrapper's class; a type attribute that
                    // disagrees with the object's class throws InvalidCastException.
                    switch (clsElmt.uiType)
                    {
                        case (uint)DeviceElemantType.Basic:
                            CfgDvElmtBasic clsObject01 = (CfgDvElmtBasic)clsElmt;
                            // For wrappers built by the getter, FirstChild is the Element root,
                            // since their documents were loaded from an element's OuterXml alone.
                            // Its InnerXml copies only the child content; the attributes were set
                            // just above.
                            clsXmlElement.InnerXml = clsObject01.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.Template:
                            CfgDvElmtTemplate clsObject02 = (CfgDvElmtTemplate)clsElmt;
                            clsXmlElement.InnerXml = clsObject02.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.General:
                            CfgDvElmtGeneral clsObject03 = (CfgDvElmtGeneral)clsElmt;
                            clsXmlElement.InnerXml = clsObject03.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AlarmPlayback:
                            CfgDvElmtAlarmPlayback clsObject04 = (CfgDvElmtAlarmPlayback)clsElmt;
                            clsXmlElement.InnerXml = clsObject04.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.VoiceGuidance:
                            CfgDvElmtVoiceGuidance clsObject05 = (CfgDvElmtVoiceGuidance)clsElmt;
                            clsXmlElement.InnerXml = clsObject05.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.Playback:
                            CfgDvElmtPlayback clsObject06 = (CfgDvElmtPlayback)clsElmt;
                            clsXmlElement.InnerXml = clsObject06.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.Recording:
                            CfgDvElmtRecording clsObject07 = (CfgDvElmtRecording)clsElmt;
                            clsXmlElement.InnerXml = clsObject07.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.Display:
                            CfgDvElmtDisplay clsObject08 = (CfgDvElmtDisplay)clsElmt;
                            clsXmlElement.InnerXml = clsObject08.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.TimerRecording:
                            CfgDvElmtTimerRecording clsObject09 = (CfgDvElmtTimerRecording)clsElmt;
                            clsXmlElement.InnerXml = clsObject09.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.MscPlayback:
                            CfgDvElmtMscPlayback clsObject10 = (CfgDvElmtMscPlayback)clsElmt;
                            clsXmlElement.InnerXml = clsObject10.XML.FirstChild.InnerXml;
                            break;
						case (uint)DeviceElemantType.TmpJobData:
							CfgDvElmtTmpJobData clsObject11 = (CfgDvElmtTmpJobData)clsElmt;
							clsXmlElement.InnerXml = clsObject11.XML.FirstChild.InnerXml;
							break;
                        case (uint)DeviceElemantType.CmnGeneral:
                            CfgDvElmtCmnGeneral clsObject101 = (CfgDvElmtCmnGeneral)clsElmt;
                            clsXmlElement.InnerXml = clsObject101.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.CmnRecording:
                            CfgDvElmtCmnRecording clsObject102 = (CfgDvElmtCmnRecording)clsElmt;
                            clsXmlElement.InnerXml = clsObject102.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.CmnDisplay:
                            CfgDvElmtCmnDisplay clsObject103 = (CfgDvElmtCmnDisplay)clsElmt;
                            clsXmlElement.InnerXml = clsObject103.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmGeneral:
                            CfgDvElmtAdmGeneral clsObject104 = (CfgDvElmtAdmGeneral)clsElmt;
                            clsXmlElement.InnerXml = clsObject104.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmDisplay:
                            CfgDvElmtAdmDisplay clsObject105 = (CfgDvElmtAdmDisplay)clsElmt;
                            clsXmlElement.InnerXml = clsObject105.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmSecurity:
                            CfgDvElmtAdmSecurity clsObject106 = (CfgDvElmtAdmSecurity)clsElmt;
                            clsXmlElement.InnerXml = clsObject106.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmAuthorList:
                            CfgDvElmtAdmAuthorList clsObject107 = (CfgDvElmtAdmAuthorList)clsElmt;
                            clsXmlElement.InnerXml = clsObject107.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmWorktypeList:
                            CfgDvElmtAdmWorktypeList clsObject108 = (CfgDvElmtAdmWorktypeList)clsElmt;
                            clsXmlElement.InnerXml = clsObject108.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmFolder:
                            // The cast to the base class also accepts the DS-7000 folder wrapper
                            // that the getter creates.
                            CfgDvElmtAdmFolder clsObject109 = (CfgDvElmtAdmFolder)clsElmt;
                            clsXmlElement.InnerXml = clsObject109.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmDictation:
                            CfgDvElmtAdmDictation clsObject110 = (CfgDvElmtAdmDictation)clsElmt;
                            clsXmlElement.InnerXml = clsObject110.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmButton:
                            CfgDvElmtAdmButton clsObject111 = (CfgDvElmtAdmButton)clsElmt;
                            clsXmlElement.InnerXml = clsObject111.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.AdmHandsFree:
                            CfgDvElmtAdmHandsFree clsObject112 = (CfgDvElmtAdmHandsFree)clsElmt;
                            clsXmlElement.InnerXml = clsObject112.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.ButtonFunction:
                            CfgDvElmtButtonFunction clsObject113 = (CfgDvElmtButtonFunction)clsElmt;
                            clsXmlElement.InnerXml = clsObject113.XML.FirstChild.InnerXml;
                            break;

                        // DS-7000
                        case (uint)DeviceElemantType.CmnDisplayForDS7000:
                            CfgDvElmtCmnDisplayForDS7000 clsObject114 = (CfgDvElmtCmnDisplayForDS7000)clsElmt;
                            clsXmlElement.InnerXml = clsObject114.XML.FirstChild.InnerXml;
                            break;

                        case (uint)DeviceElemantType.PedalCustom:
                            CfgDvElmtPedalCustom clsObject201 = (CfgDvElmtPedalCustom)clsElmt;
                            clsXmlElement.InnerXml = clsObject201.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.PedalCustomForRS31:
                            CfgDvElmtPedalCustomForRS31 clsObject202 = (CfgDvElmtPedalCustomForRS31)clsElmt;
                            clsXmlElement.InnerXml = clsObject202.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.PedalCustomForRS32:
                            CfgDvElmtPedalCustomForRS32 clsObject203 = (CfgDvElmtPedalCustomForRS32)clsElmt;
                            clsXmlElement.InnerXml = clsObject203.XML.FirstChild.InnerXml;
                            break;

                        case (uint)DeviceElemantType.DRCustomize:
                            CfgDvElmtDRCustomize clsObject301 = (CfgDvElmtDRCustomize)clsElmt;
                            clsXmlElement.InnerXml = clsObject301.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.DRAppCtrl:
                            CfgDvElmtDRAppCtrl clsObject302 = (CfgDvElmtDRAppCtrl)clsElmt;
                            clsXmlElement.InnerXml = clsObject302.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.DRDirectrec:
                            CfgDvElmtDRDirectrec clsObject303 = (CfgDvElmtDRDirectrec)clsElmt;
                            clsXmlElement.InnerXml = clsObject303.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.DRGlobal:
                            CfgDvElmtDRGlobal clsObject304 = (CfgDvElmtDRGlobal)clsElmt;
                            clsXmlElement.InnerXml = clsObject304.XML.FirstChild.InnerXml;
                            break;
                        case (uint)DeviceElemantType.DRTemplateApp:
                            CfgDvElmtDRTemplateApp clsObject305 = (CfgDvElmtDRTemplateApp)clsElmt;
                            clsXmlElement.InnerXml = clsObject305.XML.FirstChild.InnerXml;
                            break;

                    }

                    // Appended only after its attributes and content are filled in.
                    clsXmlNodeList.AppendChild(clsXmlElement);
                }


            }
        }

        /// <summary>
        /// Encrypts the secret values in place within this document. It returns false at the first
        /// failure and does not roll back values already changed. Nothing marks a value as
        /// encrypted, so calling it twice encrypts twice and then needs two Decrypt calls.
        /// </summary>
        internal bool Encrypt()
        {
            // Devices outside the five listed models succeed at once with no change to the
            // document.
            if(string.Compare(this.strName , CfgDvDevice.ModelNameDS5000) != 0
                && string.Compare(this.strName, CfgDvDevice.ModelNameDS3400) != 0
                && string.Compare(this.strName, deviceNameDS7000) != 0
                && string.Compare(this.strName, deviceNameDS3500) != 0
                && string.Compare(this.strName, CfgDvDevice.ModelNameDS5500) != 0 )
            {
                return true;
            }


            // The XPath compares @id numerically, so both id="6" and id="06" match this step.
            string strPath = "Device/ElementList/Element[@id=6]/PINcode";
            string pinCode = this.getValue(strPath);
            // A missing or empty PIN is left alone, and the folder step still runs.
            if (!string.IsNullOrEmpty(pinCode))
            {
                try
                {
                    Cryptogram cry = new Cryptogram();
                    string encodepinCode;
                    // A false result from ExecEncrypt, or any thrown exception, returns false
                    // before the folder passwords are touched.
                    if (!cry.ExecEncrypt(pinCode, out encodepinCode))
                    {
                        return false;
                    }
                    if (!this.setValue(strPath, encodepinCode))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Each Folder under element 9's folder list is handled; its Password child is edited
            // directly on the node, not through setValue.
            strPath = "Device/ElementList/Element[@id=9]/FolderDesign/FolderList/Folder";
            var node = this.getXmlNodes(strPath);
            // An empty node list is not null, so a device with no folders still reaches the final
            // true.
            if (node == null)
            {
                return false;
            }
            foreach (XmlNode nd in node)
            {
                var T = (nd as XmlNode).SelectSingleNode("Password");
                // A Folder without a Password child ends the run with false; the PIN and earlier
                // folders stay encrypted.
                if (T == null)
                {
                    return false;
                }

                // Empty passwords stay empty, and Decrypt skips them the same way.
                if (!string.IsNullOrEmpty(T.InnerText))
                {
                    try
                    {
                        Cryptogram cry = new Cryptogram();
                        string encodeFolderPas;
                        // Each password is encrypted with its own Cryptogram; a failure returns
                        // false, and folders already handled stay changed.
                        if (!cry.ExecEncrypt(T.InnerText, out encodeFolderPas))
                        {
                            return false;
                        }
                        T.InnerText = encodeFolderPas;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }

            // Reached only when the PIN step passed and every folder had a Password child that was
            // either encrypted or empty.
            return true;
        }

        /// <summary>
        /// Mirror of Encrypt: it uses ExecDecrypt on the same two places, in the same order, with
        /// the same model check and the same stop-at-first-failure rule.
        /// </summary>
        internal bool Decrypt()
        {
            if (string.Compare(this.strName, CfgDvDevice.ModelNameDS5000) != 0
                   && string.Compare(this.strName, CfgDvDevice.ModelNameDS3400) != 0
                    && string.Compare(this.strName, deviceNameDS7000) != 0
                && string.Compare(this.strName, deviceNameDS3500) != 0
               && string.Compare(this.strName, CfgDvDevice.ModelNameDS5500) != 0)
            {
                return true;
            }




            string strPath = "Device/ElementList/Element[@id=6]/PINcode";
            string pinCode = this.getValue(strPath);
            // An empty PIN is skipped, as in Encrypt, so an empty stored value passes through both
            // directions unchanged.
            if (!string.IsNullOrEmpty(pinCode))
            {
                try
                {
                    Cryptogram cry = new Cryptogram();
                    string decodepinCode;
                    // A false result or exception here returns false before any folder password is
                    // decrypted.
                    if (!cry.ExecDecrypt(pinCode, out decodepinCode))
                    {
                        return false;
                    }
                    if (!this.setValue(strPath, decodepinCode))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
           
            strPath = "Device/ElementList/Element[@id=9]/FolderDesign/FolderList/Folder";
            var node = this.getXmlNodes(strPath);
            // Same null check as Encrypt; an empty folder list still ends with true.
            if(node == null)
            {
                return false;
            }
            foreach (XmlNode nd in node)
            {
                var T = (nd as XmlNode).SelectSingleNode("Password");
                if (T == null)
                {
                    // A missing Password stops the run with false after the PIN and earlier
                    // folders have already been decrypted.
                    return false;
                }

                if (!string.IsNullOrEmpty(T.InnerText))
                {
                    try
                    {
                        Cryptogram cry = new Cryptogram();
                        string decodeFolderPas;
                        if (!cry.ExecDecrypt(T.InnerText, out decodeFolderPas))
                        {
                            return false; 
                        }
                        // Written straight into the node, so the change is part of this document
                        // with no further call.
                        T.InnerText = decodeFolderPas;
                    }
                    catch (Exception)
                    {
                        return false;   
                    }
                }
            }

            return true;
        }

    }
}
