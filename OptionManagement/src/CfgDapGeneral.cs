/*
 * Typed view of a General settings document: the data folder path as plain text, and a dictation
 * list update flag stored as "True"/"False" text.
 */
using System;
using System.Xml;

namespace OptionManagement
{
    public class CfgDapGeneral : CfgElementBase
    {
        /// <summary>
        /// Data storage path XPath
        /// </summary>
        private const string cstrDataFolderPathXPath = "/General/DataFolderPath";

        /// <summary>
        /// Update partial rendering of the dictation file list
        /// </summary>
        private const string cstrUpdateDictationListViewPathXPath = "/General/UpdateDictationListView";


        public string DataFolderPath
        {
            get { return getValue(cstrDataFolderPathXPath); }
            set { setValue(cstrDataFolderPathXPath, value.ToString()); }
        }

        public CfgDapGeneral(XmlDocument xmlDoc) : base(xmlDoc) { } 

        public bool UpdateDictationListView
        {
            get
            {
                var strValue = getValue(cstrUpdateDictationListViewPathXPath);
                var boolValue = false;
                try
                {
                    // Boolean.Parse accepts only "True" or "False" in any case, with surrounding
                    // whitespace allowed; null, empty or other text throws and falls back to
                    // false.
                    boolValue = Boolean.Parse(strValue);
                }
                catch
                {
                    boolValue = false;
                }

                return boolValue;
            }
            // bool.ToString writes "True" or "False", which the getter parses back.
            set { setValue(cstrUpdateDictationListViewPathXPath, value.ToString()); }
        }

    }
}
