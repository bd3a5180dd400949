using System;
using System.Collections.Generic;

namespace DSS.DeviceOperation
{
	public class AdvancedNetworkList : ICloneable
	{
		/// <summary>
		/// 5D: WiFi
		/// </summary>
		public OnOffSetting wifiSetting;

		/// <summary>
		/// (lockinfo for 5D-1 wifiSetting)
		/// </summary>
		public LockSetting wifiLockSetting;

		/// <summary>
		/// 5E: Send Dictations
		/// </summary>
		public OnOffSetting sendDictationsSetting;

		/// <summary>
		/// (lockinfo for 5E-1 sendDictationsSetting)
		/// </summary>
		public LockSetting sendDictationsLockSetting;

		/// <summary>
		/// 5F: Network List
		/// </summary>
		public List<AbstractNetworkList> networkListSetting = new List<AbstractNetworkList>();

		/// <summary>
		/// (lockinfo for 5F-1 networkListSetting)
		/// </summary>
		public LockSetting networkListLockSetting;

		/// <summary>
		/// This is a shallow copy that shares networkListSetting with the original. DeepClone
		/// copies each entry.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// The lock and on/off settings are copied by value. Only the network list needs cloning
		/// entry by entry.
		/// </summary>
		public AdvancedNetworkList DeepClone()
		{
			AdvancedNetworkList obj = new AdvancedNetworkList();
			obj.wifiSetting                = wifiSetting;
			obj.wifiLockSetting            = wifiLockSetting;
			obj.sendDictationsSetting      = sendDictationsSetting;
			obj.sendDictationsLockSetting  = sendDictationsLockSetting;
			obj.networkListLockSetting     = networkListLockSetting;
			obj.networkListSetting         = CloneNetworkListSetting();
			return obj;
		}

		/// <summary>
		/// NetworkListをDeep copyしてListにして返す
		/// </summary>
		/// <returns></returns>
		public List<AbstractNetworkList> CloneNetworkListSetting()
		{
			List<AbstractNetworkList> list = new List<AbstractNetworkList>();
			foreach(AbstractNetworkList networkList in networkListSetting)
			{
				// Entries with IEEE802_1X security must be NetworkListEnterprise and all others
				// NetworkListBasic. An entry whose class does not match its securityType throws
				// InvalidCastException here.
				if(networkList.securityType == NetworkSecurityType.IEEE802_1X)
				{
					list.Add((NetworkListEnterprise)((NetworkListEnterprise)networkList).Clone());
				}
				else
				{
					list.Add((NetworkListBasic)((NetworkListBasic)networkList).Clone());
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Wi-Fi接続セキュリティ設定
	/// </summary>
	public abstract class AbstractNetworkList : ICloneable
	{
		/// <summary>
		/// notLoadDeviceのときのIndex
		/// </summary>
		public const ushort INDEX_NOT_LOAD_DEVICE = 0xFFFF;

		/// <summary>
		/// Network Name
		/// </summary>
		public string networkName;

		/// <summary>
		/// Index on the device
		/// </summary>
		public ushort indexFromDevice = INDEX_NOT_LOAD_DEVICE;

		/// <summary>
		/// セキュリティ設定タイプ
		/// </summary>
		public NetworkSecurityType securityType;

		// Constructor
		protected AbstractNetworkList()
		{
		}

		/// <summary>
		/// MemberwiseClone copies the runtime type, so a NetworkListEnterprise or NetworkListBasic
		/// comes back as the same subclass with all its fields. The strings are shared, which does
		/// no harm because strings are immutable.
		/// </summary>
		public object Clone()
		{
			// includes only value type.
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// Wi-Fi接続セキュリティ設定
	/// </summary>
	public class NetworkListBasic : AbstractNetworkList
	{
		// Constructor
		public NetworkListBasic()
		{
		}

		/// <summary>
		/// Security Key
		/// </summary>
		public string securityKey = null;
	}

	/// <summary>
	/// Wi-Fi接続セキュリティ設定
	/// </summary>
	public class NetworkListEnterprise : AbstractNetworkList
	{
		public string anonymousId;
		public string caCertificateFilename;
		public string caCertificateName;
		public EAPMethod eapMethod;
		public string id;
		public string password;
		public Phase2Auth phase2Auth;
		public string userCertificateFilename;
		public string userCertificateName;
		public string userCertificatePassword;

		// Constructor
		public NetworkListEnterprise()
		{
		}
	}
}
