namespace OptionManagement
{
    /// <summary>
    /// Workflow: one option item of a worktype.
    /// </summary>
    public class CfgWfOptionItem
    {
        public string strLabel;
        public uint uiEnable;
        public string strDefault;
        /// <summary>Initial display (1 no initial value, 2 the default value, 3 entered each time).</summary>
        public uint uiInitDisplay;
        public uint uiScanStart;
        public uint uiScanEnd;
        public string strValueInputLastTime;
    }
}
