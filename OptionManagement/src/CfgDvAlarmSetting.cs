/*
 * Plain data holder for one alarm entry; each property reads and writes its private field, with no
 * validation and no XML behind it. Date and time are kept as unparsed strings, and the numeric
 * settings are unsigned codes whose meaning is left to callers.
 */
namespace OptionManagement
{
    public class CfgDvAlarmSetting
    {
        /// <summary>
        /// Fields are declared two per line, and each backs the property of the same name below.
        /// </summary>
        private uint _uiNo;		private uint _uiAlarmOnOff;
		private uint _uiSchedule;		private string _strDate;
		private string _strTime;		private uint _uiPattern;
		private uint _uiSound;		private uint _uiFolderNo;
		private string _strFile;		private uint _uiVolume;

        public uint uiNo { get { return _uiNo; } set { _uiNo = value; } }
		public uint uiAlarmOnOff { get { return _uiAlarmOnOff; } set { _uiAlarmOnOff = value; } }
		public uint uiSchedule { get { return _uiSchedule; } set { _uiSchedule = value; } }
		public string strDate { get { return _strDate; } set { _strDate = value; } }
		public string strTime { get { return _strTime; } set { _strTime = value; } }
		public uint uiVolume { get { return _uiVolume; } set { _uiVolume = value; } }
		public uint uiPattern { get { return _uiPattern; } set { _uiPattern = value; } }
		public uint uiSound { get { return _uiSound; } set { _uiSound = value; } }
		public uint uiFolderNo { get { return _uiFolderNo; } set { _uiFolderNo = value; } }
        public string strFile { get { return _strFile; } set { _strFile = value; } }
	}
}
