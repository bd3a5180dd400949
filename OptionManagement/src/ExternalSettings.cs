using DSS.DSSLogger;
using System;
using System.Linq;

namespace OptionManagement
{
	/// <summary>
	/// class for static methods about reading registries for DORVETROExternalSettings
	/// </summary>
	public static class ExternalSettings
	{
		/// <summary>
		/// enum for bitflags for registry
		/// </summary>
		enum DORVETROExternalSettings : UInt32
		{
			/// <summary>
			/// 1 bit: Enable Remote Operation without network connection
			/// </summary>
			Enable_Standalone_RemoteEnv = (UInt32)(0x1 << 0),

			/// <summary>
			/// 2 bit: Disable UDP License Check
			/// </summary>
			Disable_UDP_License_Check = (UInt32)(0x1 << 1),

			/// <summary>
			/// 3 bit: Disable Software Update
			/// </summary>
			Disable_Software_Update = (UInt32)(0x1 << 2),

			/// <summary>
			/// 4 bit: Disable Recoder Firmware Update
			/// </summary>
			Disable_Firmware_Update = (UInt32)(0x1 << 3),

			/// <summary>
			/// 5 bit: Disable Startup Wizard
			/// </summary>
			Disable_Startup_Wizard = (UInt32)(0x1 << 4),

			/// <summary>
			/// 6 bit: Disable Device Setup Wizard
			/// </summary>
			Disable_DeviceSetup_Wizard = (UInt32)(0x1 << 5),

			/// <summary>
			/// 7 bit: Disable Wireless Downloader AutoStart
			/// </summary>
			Disable_WD_AutoStart = (UInt32)(0x1 << 6),
		}

		/// <summary>
		/// static constructor of ExternalSettings
		/// read data from registry in constructor
		/// </summary>
		static ExternalSettings()
		{
			// The value is read once per process, on the first use of this class, with 0 as the
			// default. Registry changes made later are not seen until restart, and a negative int
			// is reinterpreted as its unsigned bits.
			dorvetro_external_settings = (UInt32)RegistryAccessor<int>.GetRegistryValue(RegType.HKEY_LOCAL_MACHINE, @"SOFTWARE\Minoza\ODMSR7\ExternalSettings", "DORVETROExternalSettings", 0);
		}

		/// <summary>
		/// check is the flag valid
		/// </summary>
		/// <param name="data">loaded data</param>
		/// <param name="flag">bit of flag</param>
		/// <returns>valid or not</returns>
		static bool IsValidFlag(UInt32 data, UInt32 flag)
		{
			// Returns true only when every bit of flag is set in data; each flag here is a single
			// bit, for example 0x5 & 0x4 equals 0x4, which means software update is disabled.
			if ((data & flag) != flag)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Is Enabled StandaloneRemoteEnv
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsEnabledStandaloneRemoteEnv()
		{
			// Always returns true, whatever the Enable_Standalone_RemoteEnv bit in the registry
			// says.
			return true;
		}

		/// <summary>
		/// Is Disabled UDPLicenseCheck
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledUDPLicenseCheck()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_UDP_License_Check);
		}

		/// <summary>
		/// Is Disabled SoftwareUpdate
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledSoftwareUpdate()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_Software_Update);
		}

		/// <summary>
		/// Is Disabled FirmwareUpdate
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledFirmwareUpdate()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_Firmware_Update);
		}

		/// <summary>
		/// Is Disabled StartupWizard
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledStartupWizard()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_Startup_Wizard);
		}

		/// <summary>
		/// Is Disabled DeviceSetupWizard
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledDeviceSetupWizard()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_DeviceSetup_Wizard);
		}

		/// <summary>
		/// Is Disabled Wireless Downloader AutoStart
		/// </summary>
		/// <returns>Valid or not</returns>
		public static bool IsDisabledWirelessDownloaderAutoStart()
		{
			return IsValidFlag(dorvetro_external_settings, (UInt32)DORVETROExternalSettings.Disable_WD_AutoStart);
		}

		/// <summary>
		/// data of registry
		/// </summary>
		static UInt32 dorvetro_external_settings;
	}
}
