using System;
using System.Collections.Generic;

namespace DSS.DeviceOperation
{
	/// <summary>
	/// Mail settings: the list of mail profiles plus the lock, preset and delete settings.
	/// </summary>
	public class AdvancedMail : ICloneable
	{
		#region 20150304    DRシステム化搭載 START

		private List<ProfileList> profileList_ = new List<ProfileList>();

		/// <summary>
		/// The setter stores the given list as it is, so the caller and this object share it.
		/// Assigning null makes DeepClone throw when it walks the list.
		/// </summary>
		public List<ProfileList> profileList
		{
			get { return profileList_; }
			set { profileList_= value; }
		}

		public LockSetting emailProfileLockSetting;
		public LockSetting mailPresetLockSetting;
		public string mailPresetSubject;
		public string mailPresetMessage;
		public LockSetting mailDeleteLockSetting;

		/// <summary>
		/// 5B-3 MAIL : Send and Delete Condition
		/// </summary>
		public SendDeleteCondition mailDeleteSetting;

		/// <summary>
		/// 5B-4 MAIL : Delete Purge Days
		/// </summary>
		public ushort deletePurgeDays;

		#endregion
		#region ICloneable メンバ

		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		/// <summary>
		/// Copies every member and gives the copy its own profile list. ProfileList.Clone is a
		/// memberwise copy, which is enough for entries that hold only strings and values.
		/// </summary>
		public AdvancedMail DeepClone()
		{
			AdvancedMail obj = new AdvancedMail();
			obj.emailProfileLockSetting = emailProfileLockSetting;
			obj.profileList = new List<ProfileList>();

			foreach (ProfileList list in profileList)
			{
				obj.profileList.Add((ProfileList)list.Clone());
			}

			obj.mailPresetLockSetting = mailPresetLockSetting;
			obj.mailPresetSubject = mailPresetSubject;
			obj.mailPresetMessage = mailPresetMessage;
			obj.mailDeleteLockSetting = mailDeleteLockSetting;
			obj.mailDeleteSetting = mailDeleteSetting;
			obj.deletePurgeDays = deletePurgeDays;

			return obj;
		}
	}

	/// <summary>
	/// One mail profile: the outgoing server, plus the POP3 incoming server and the logon
	/// credentials.
	/// </summary>
	public class ProfileList : ICloneable
	{
		/// <summary>
		/// 25 and 110 are the standard SMTP and POP3 ports.
		/// </summary>
		public ushort port = 25;
		public string profileName;

		public ushort incomingPort = 110;

		/// <summary>
		/// 書き込み時のみ利用するOfficerID.
		/// ※ただし、セキュリティ運用モードが個別モードか否かで動作が異なる
		/// セキュリティ運用モードがグループモードならば利用しない（未使用＝0xFFFF）
		/// セキュリティ運用モードが個別モードならば利用する
		/// </summary>
		public ushort profileListAuthorId;

		/// <summary>
		/// Language and Representation of this value can be changed by InstalledModel.
		/// </summary>
		public string authorId;

		/// <summary>
		/// MAIL ADDRESS
		/// </summary>
		public string emailAddress;

		/// <summary>
		/// SERVER NAME
		/// </summary>
		public string serverName;

		/// <summary>
		/// SECURITY TYPE
		/// </summary>
		public ProfileSecurityType securityType;

		/// <summary>
		/// Authentication
		/// </summary>
		public OnOffSetting authentication;

		/// <summary>
		/// LOGON TYPE
		/// </summary>
		public ProfileSMTPAuthenticationType logonType;

		/// <summary>
		/// LOGON USING ACCOUNT NAME
		/// </summary>
		public string logonUsingAccountName;

		/// <summary>
		/// LOGON USING PASSWORD
		/// </summary>
		public string logonUsingPassword;

		/// <summary>
		/// INCOMMING SERVER NAME(Pop3)
		/// </summary>
		public string incomingServerName;

		/// <summary>
		/// INCOMMING SECURITY TYPE(Pop3)
		/// </summary>
		public ProfileSecurityType incomingSecurityType;

		/// <summary>
		/// INCOMMING ACCOUNT NAME(Pop3)
		/// </summary>
		public string incomingAccountName;

		/// <summary>
		/// INCOMMING PASSWORD(Pop3)
		/// </summary>
		public string incomingPassword;

		#region ICloneable メンバ

		public object Clone()
		{
			// This class only includes value type members.
			return MemberwiseClone();
		}

		#endregion
	}
}
