using System;
using System.Collections.Generic;
using OlyAudComLib;

namespace DSS.DeviceOperation
{
	/// <summary>
	/// Wireless download options, including the per-item Rename flags and a download path for each
	/// voice folder.
	/// </summary>
	public class AdvancedWirelessDownload : ICloneable
	{
		#region 20150304    DRシステム化搭載 START

		/// <summary>
		/// 5C-1 Wireless Download
		/// </summary>
		public OnOffSetting wirelessDownloadSetting;

		/// <summary>
		/// 5C-1 Wireless Downloadのロック情報
		/// </summary>
		public LockSetting wirelessDownloadLockSetting;

		/// <summary>
		/// 5C-2 Host Name
		/// </summary>
		public string hostName;

		/// <summary>
		/// 5C-3 Port
		/// </summary>
		public ushort port;

		/// <summary>
		/// 5C-4 Clock Synchronization
		/// </summary>
		public OnOffSetting clockSynchronizatiionSetting;

		/// <summary>
		/// 5C-6 Dealete Condition
		/// </summary>
		public DownloadDeleteCondition deleteCondition;

		/// <summary>
		/// 5C-7 Delete Purge Days
		/// </summary>
		public ushort deletePurgeDays;

		/// <summary>
		/// 5C-8 WAV Conversion
		/// </summary>
		public OnOffSetting wavConversion;

		/// <summary>
		/// 5C-9 WAV  Conversion Sound Quality
		/// </summary>
		public WAVConversionSoundQuality wavConversionSoundQuality;

		/// <summary>
		/// Download先パス
		/// </summary>
		public Dictionary<DeviceVoiceFolderNo, string> downloadPath = new Dictionary<DeviceVoiceFolderNo, string>();

		public bool downloadPathWrite = true;

		/// <summary>
		/// Rename : AUTHOR ID
		/// </summary>
		public byte ren_authorId;

		/// <summary>
		/// Rename : Completed Date
		/// </summary>
		public byte ren_completedDate;

		/// <summary>
		/// Rename : Created Date
		/// </summary>
		public byte ren_createdDate;

		/// <summary>
		/// Rename : Dowmloaded Date
		/// </summary>
		public byte ren_downloadedDate;

		/// <summary>
		/// Rename : File Name
		/// </summary>
		public byte ren_fileName;

		/// <summary>
		/// Rename : Job Number
		/// </summary>
		public byte ren_jobNumber;

		/// <summary>
		/// Rename : option item1
		/// </summary>
		public byte ren_optionItem1;

		/// <summary>
		/// Rename : option item10
		/// </summary>
		public byte ren_optionItem10;

		/// <summary>
		/// Rename : option item2
		/// </summary>
		public byte ren_optionItem2;

		/// <summary>
		/// Rename : option item3
		/// </summary>
		public byte ren_optionItem3;

		/// <summary>
		/// Rename : option item4
		/// </summary>
		public byte ren_optionItem4;

		/// <summary>
		/// Rename : option item5
		/// </summary>
		public byte ren_optionItem5;

		/// <summary>
		/// Rename : option item6
		/// </summary>
		public byte ren_optionItem6;

		/// <summary>
		/// Rename : option item7
		/// </summary>
		public byte ren_optionItem7;

		/// <summary>
		/// Rename : option item8
		/// </summary>
		public byte ren_optionItem8;

		/// <summary>
		/// Rename : option item9
		/// </summary>
		public byte ren_optionItem9;

		/// <summary>
		/// Rename : Priority
		/// </summary>
		public byte ren_priority;

		/// <summary>
		/// Rename : Priority Level
		/// </summary>
		public byte ren_priorityLevel;

		/// <summary>
		/// Rename : Rename Separator
		/// </summary>
		public RenameSeparator renameSeparator;

		/// <summary>
		/// Rename : WORK TYPE ID
		/// </summary>
		public byte ren_workTypeId;

		/// <summary>
		/// Rename : Download
		/// </summary>
		public OnOffSetting renameDownload;

		#endregion

		#region ICloneable メンバ

		/// <summary>
		/// This is a shallow copy: the clone shares the downloadPath dictionary, so adding or
		/// changing a path on a copy also changes the original.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion
	}

	/// <summary>
	/// Wraps the download settings together with the file type restriction and the folder password.
	/// </summary>
	public class AdvancedWirelessDownloadEx : ICloneable
	{
		#region 20150304    DRシステム化搭載 START
		/// <summary>
		/// Setting of restricting the file type(EMR/DS2)
		/// </summary>
		public DownloadSetting downloadFileTypes;

		#endregion

		/// <summary>
		/// Password for folder setting(encrypt for some data)
		/// </summary>
		public EncryptionPassword folderPassword;

		/// <summary>
		/// Additonal field for download setting
		/// </summary>
		public AdvancedWirelessDownload advancedWirelessDownload = new AdvancedWirelessDownload();

		#region ICloneable メンバ

		/// <summary>
		/// This is a shallow copy: the clone shares the same advancedWirelessDownload instance and
		/// its downloadPath, so edits made through a copy reach the original.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion
	}
}
