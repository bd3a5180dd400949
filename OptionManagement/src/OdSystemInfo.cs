namespace OptionManagement
{
    /// <summary>
    /// System values read at start-up.
    /// </summary>
    public class OdSystemInfo
    {
        /// <summary>Task number of the old CD program.</summary>
        public uint uiOldCDTaskNumb;

        /// <summary>Task number of the old program.</summary>
        public uint uiOldTaskNumb;

        /// <summary>DSSOLE OLE type.</summary>
        public uint uiOLE;

        /// <summary>Language id.</summary>
        public string strLanguage;

        public OdSystemInfo(uint oldCDTaskNumb, uint oldTaskNumb)
        {
            uiOldCDTaskNumb = oldCDTaskNumb;
            uiOldTaskNumb = oldTaskNumb;
        }
    }
}
