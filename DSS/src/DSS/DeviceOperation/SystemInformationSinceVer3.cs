/*
 * Reads and writes the recorder's menu settings (General, Playback, Recording, Display) through
 * two settings objects from the audio command library. One object is a read buffer filled from the
 * device. The other is a write buffer that is created the first time a Set method needs it and
 * collects staged values. Each Set method first re-reads the current values through the matching
 * Get method and stages only fields the device reports as supported. Unless the caller asks to
 * stage only, it then transfers the write buffer and refreshes the read buffer so later reads show
 * what the device accepted. Active-media and author-ID changes are announced to at most one
 * subscriber each, and Dispose releases the library objects and drops those subscribers.
 */
using System;
using System.Reflection;
using OlyAudComLib;


namespace DSS.DeviceOperation
{
	/// <summary>
	/// This class is in execution of the reading processing and the holding of information about System Information.
	/// </summary>
	public partial class SystemInformationSinceVer3 : IDisposable
	{
		#region Private Member

		/// <summary>
		/// Set once by Dispose(bool), so a second Dispose or a finalizer run after Dispose does
		/// nothing more.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// IOADvrDevice interface pointer of OA/DVR Audio Command Library
		/// </summary>
		private IOADvrDevice                ioaDvr                    = null;
		
		/// <summary>
		/// Structure (IOADvrCapabilities2 interface) with Capabilities of OA/DVR Audio Command Library
		/// </summary>
		private IOADvrCapabilities2         dvrCapabilities           = null;
		
		/// <summary>
		/// Structure (IOADvrSettings3 interface) with Settings of OA/DVR Audio Command Library
		/// </summary>
		private IOADvrSettings3             dvrSettingsForGet         = null;
		
		/// <summary>
		/// Structure (IOADvrSettings3 interface) with Settings of OA/DVR Audio Command Library
		/// </summary>
		private IOADvrSettings3             dvrSettingsForSet         = null;
		
		private RecorderInformation         recorderInformationClass  = null;
		
		//Call events
		
		private StorageDevice.DelegateChangeActiveMedia keepActiveMediaChangeNotify = null;
		/// <summary>
		/// These fields hold the one handler added to each event, so the private Unsubscribe
		/// methods can remove exactly that delegate.
		/// </summary>
		private Device.DelegateAuthorIDChangeNotify     keepAuthorIDChangeNotify    = null;

		private AdvancedGeneralSetting keepAdvancedGeneral = new AdvancedGeneralSetting();

		/// <summary>
		/// Name of model series
		/// </summary>
		internal String ModelName { private get; set; }
		
		#endregion // Private Member


		#region Public Constant

		/// <summary>
		/// Maximum count of ListOptionItem to WorkType
		/// </summary>
		public const ushort WORKTYPE_LIST_OPTIONITEM_COUNT = 10;

		// constant of WorkType
		private const ushort WORKTYPE_NAME_MAX_LEN               = 16;
		private const ushort WORKTYPE_LIST_OPTIONITEM_DEFAULT_MAX_LEN = 20;


		// constant of General
		
		/// <summary>
		/// Maximum length of AuthorID
		/// </summary>
		public  const ushort AUTHORID_MAX_LEN           = 16;
		
		/// <summary>
		/// Minimum to PriorityLevel
		/// </summary>
		public const ushort PRIORITY_LEVEL_MIN         = 0;

		/// <summary>
		/// Maximum for PriorityLevel
		/// </summary>
		public const ushort PRIORITY_LEVEL_MAX         = 15;
		
		/// <summary>
		/// Maximum length of Encryption Password of Folder Property
		/// </summary>
		public  const ushort FOLDER_PROPERTY_ENCRYPTION_PASSWARD_MAX_LEN = 16;
		
		#endregion


		#region Constructor Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ioaDvr">IOADvrDevice interface pointer of OA/DVR Audio Command Library</param>
		/// <param name="dvrCapabilities">Structure with Capabilities of OA/DVR Audio Command Library</param>
		/// <param name="dvrSettings">Structure (IOADvrSettings3 interface) with Settings of OA/DVR Audio Command Library</param>
		/// <param name="recorderInformation">recorderInformation class pointer</param>
		internal SystemInformationSinceVer3(
		   IOADvrDevice ioaDvr,
		   IOADvrCapabilities2 dvrCapabilities,
		   IOADvrSettings3     dvrSettings,
		   RecorderInformation recorderInformation)
		{
			// The constructor keeps the capabilities and read-buffer references, and Dispose
			// releases them later. The write buffer is not supplied here and starts null.
			this.ioaDvr                = ioaDvr;
			this.dvrCapabilities       = dvrCapabilities;
			this.dvrSettingsForGet     = dvrSettings;
			this.recorderInformationClass = recorderInformation;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~SystemInformationSinceVer3()
		{
			// The finalizer path passes false, so the library releases and the unsubscription are
			// skipped and only the disposed flag is set.
			Dispose(false);
		}
		
		#endregion // Constructor Destructor


		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			// After the managed release has run, a finalizer pass would add nothing, so it is
			// suppressed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release resources being used by instance.
		/// </summary>
		/// <param name="isDisposing">
		/// Determines whether the Dispose function is called from the finalizer or
		/// the Dispose function.
		/// Specify true to call the Dispose function.
		/// Specify false to call the finalizer.
		/// </param>
		protected virtual void Dispose(bool isDisposing)
		{
			if (!disposed)
			{
				if (isDisposing)
				{
					// Releases capabilities, then the read buffer, then the write buffer. Each
					// field is passed by ref so the helper can update the field itself, and the
					// write buffer may still be null here if no Set method ever ran.
					Device.ReleaseIOADvrCapabilities2(ref dvrCapabilities);
					Device.ReleaseIOADvrSettings(ref dvrSettingsForGet);
					Device.ReleaseIOADvrSettings(ref dvrSettingsForSet);

					// Handlers are dropped only on the disposing path, because the Unsubscribe
					// methods are private and Dispose is their only caller.
					UnsubscribeAuthorIDChangeNotify();
					UnsubscribeActiveMediaChangeNotify();	
				}

				disposed = true;
			}
		}
		#endregion


		#region Event

		/// <summary>
		/// Raised only by SetActiveMedia and SetBasicGeneralSetting, after a successful transfer.
		/// </summary>
		private event StorageDevice.DelegateChangeActiveMedia ActiveMediaChangeNotify;
		internal void SubscribeActiveMediaChangeNotify(StorageDevice.DelegateChangeActiveMedia function)
		{
			// While a handler is held, further subscriptions are ignored, even with a different
			// delegate. A handler can be replaced only after Dispose has cleared the kept one.
			if (keepActiveMediaChangeNotify == null)
			{
				keepActiveMediaChangeNotify = function;
				ActiveMediaChangeNotify += keepActiveMediaChangeNotify;
			}
		}
		
		private void UnsubscribeActiveMediaChangeNotify()
		{
			if (keepActiveMediaChangeNotify != null)
			{
				ActiveMediaChangeNotify -= keepActiveMediaChangeNotify;
				keepActiveMediaChangeNotify = null;
			}
		}


		private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify;
		internal void  SubscribeAuthorIDChangeNotify(Device.DelegateAuthorIDChangeNotify function)
		{
			// Same single-subscriber rule as the active-media event: a second call is ignored
			// until the first handler is dropped.
			if (keepAuthorIDChangeNotify == null)
			{
				keepAuthorIDChangeNotify = function;
				AuthorIDChangeNotify += keepAuthorIDChangeNotify;
			}
		}
		
		private void  UnsubscribeAuthorIDChangeNotify()
		{
			if (keepAuthorIDChangeNotify != null)
			{
				AuthorIDChangeNotify -= keepAuthorIDChangeNotify;
				keepAuthorIDChangeNotify = null;
			}
		}
		#endregion // Event


		#region ActiveMedia

		/// <summary>
		/// It acquires the media currently being used from DVR and preserves it in the out argument.
		/// </summary>
		/// <param name="activeMedia">(out) Currently selected media</param>
		/// <returns>processing result</returns>
		public ResultCode GetActiveMedia(out MediaSetting activeMedia)
		{
			activeMedia = MediaSetting.UnSupport;
			
			// The value comes from the read buffer, so it reflects the last refresh rather than a
			// fresh device query. This method returns Success whatever value is found.
			activeMedia = GetActiveMediaSetting();

			return ResultCode.Success;
		}
		#endregion // ActiveMedia



		#region Dvr Settings
		//# Private Method

		/// <summary>
		/// It updates the settings data.
		/// </summary>
		private void UpdateDvrSettings()
		{
			try
			{
				// Transfer sends the staged write buffer to the device. Only afterwards is the
				// read buffer rebuilt, so the Get methods return the values the device now holds.
				this.dvrSettingsForSet.Transfer();

				Device.ResetIOADvrSettings(ioaDvr, ref dvrSettingsForGet);
			}
			catch
			{
                // The exception is rethrown unchanged. Callers catch it, log it and map it to
                // CommandFailure.
                throw;
			}
		}
		#endregion // Dvr Settings


		#region DVR Settings

		/// <summary>
		///  DVR设定を取得する。
		/// </summary>
        /// <returns>Result code</returns>
        public ResultCode LoadDvrSettings()
        {
            // Refreshes the read buffer from the device. A null device handle, a null read buffer
            // or any exception from the reset all give Generic_UnexpectedError_Code.
            MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

            try
            {
                if (ioaDvr == null)
                {
                    Logger.LogError(loggerTarget, "this.ioaDvr == null");
                    return ResultCode.Generic_UnexpectedError_Code;
                }

                if (dvrSettingsForGet == null)
                {
                    Logger.LogError(loggerTarget, "this.dvrSettingsForGet == null");
                    return ResultCode.Generic_UnexpectedError_Code;
                }

                Device.ResetIOADvrSettings(ioaDvr, ref dvrSettingsForGet);
            }
            catch (Exception e)
            {
                Logger.LogError(loggerTarget, e);
                return ResultCode.Generic_UnexpectedError_Code;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Same refresh as LoadDvrSettings, but with no null checks or catch, so failures propagate
        /// to the internal caller.
        /// </summary>
        internal void ResetDvrSettingsForGet()
        {
            Device.ResetIOADvrSettings(ioaDvr, ref dvrSettingsForGet);
        }

		/// <summary>
		/// It updates all the current settings.
		/// </summary>
		/// <returns>Result code</returns>
		public ResultCode TransferAllPages()
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			// This method does not create the write buffer. If no Set method has run yet, there is
			// nothing staged and it returns an error instead of transferring.
			if (dvrSettingsForSet == null)
			{
				Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
				return ResultCode.Generic_UnexpectedError_Code;
			}
			
			try
			{
				// Sends whatever earlier calls staged, including calls made with
				// UpdateOption.SetDataToDVROnly.
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}
			
			return ResultCode.Success;
		}
		#endregion


		//====================================================================================
		// Basic Menu (General/Playback/Recording/Display)
		//====================================================================================

		#region General

		#region ActiveMedia

		/// <summary>
		/// It sets the media currently being used onto DVR.
		/// </summary>
		/// <param name="activeMedia">Currently selected media</param>
		/// <returns>processing result</returns>
		internal ResultCode SetActiveMedia(MediaSetting activeMedia)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			// The write buffer is created on first use. If the library gives none, the method
			// stops before touching any setting.
			if (dvrSettingsForSet == null)
			{
				dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
				if (dvrSettingsForSet == null)
				{
					Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
					return ResultCode.Generic_UnexpectedError_Code;
				}
			}

			// Check whether it is lock.
			Func<byte> am = () => dvrSettingsForSet.Menu_General_MediaType_Lock;
			// The lock flag is read from the write buffer, not the read buffer, so a lock that was
			// staged but never transferred already blocks the change.
			if (Device.CatchAudioSdkReturnCode(am) == (byte)LockSetting.Lock)
			{
				Logger.LogError(loggerTarget, "lockSetting == LockSetting.Lock");
				return ResultCode.BasicGeneralSetting_ActiveMedia_SettingLoking;
			}
			
			// The old value is read from the read buffer. When it maps to UnSupport, no media is
			// written, but the transfer and the event below still run.
			MediaSetting oldActiveMedia = GetActiveMediaSetting();

			try
			{
				if (oldActiveMedia != MediaSetting.UnSupport)
				{
					SetActiveMediaSetting(dvrSettingsForSet, activeMedia);
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.BasicGeneralSetting_ActiveMedia_SettingLoking;	
			}
		
			// Attach the settings data.
			try
			{
				// The transfer also sends any other values staged earlier in the write buffer, not
				// just the media type.
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}
			
			// Add an event.
			if (ActiveMediaChangeNotify != null)
			{
				// The event argument is read back from the refreshed read buffer after the
				// transfer, so it reports the device's value rather than the requested one.
				ActiveMediaChangeEventArgs activeMediaChangeEventArgs
				= new ActiveMediaChangeEventArgs(
					  GetActiveMediaSetting());

				ActiveMediaChangeNotify(this, activeMediaChangeEventArgs);
			}
			
			return ResultCode.Success;
		}
		
		/// <summary>
		/// It acquires the media currently being used from DVR.
		/// </summary>
		/// <returns>Currently selected medium</returns>
		private MediaSetting GetActiveMediaSetting()
		{
			Func<byte> am = () => dvrSettingsForGet.Menu_General_MediaType;
			// The raw byte is converted through BasicGeneralSetting.ToMediaSetting, and each read
			// goes through Device.CatchAudioSdkReturnCode.
			return BasicGeneralSetting.ToMediaSetting(Device.CatchAudioSdkReturnCode(am));
		}
		
		/// <summary>
		/// It sets the media to the setting data.
		/// </summary>
		/// <param name="settings">The setting data which is the setting is stored</param>
		/// <param name="setValue">Setting media</param>
		private void SetActiveMediaSetting(IOADvrSettings3 settings, MediaSetting setValue)
		{
			// Unsupported
			if (setValue != MediaSetting.UnSupport)
			{
				// A requested UnSupport value is never written, so the write buffer keeps whatever
				// media type it already held.
				settings.Menu_General_MediaType = (byte)BasicGeneralSetting.ToOaMediaType(setValue);
			}
		}
		#endregion // ActiveMedia


		#region BasicGeneral

		/// <summary>
		/// It acquires the "Basic/General" menu setting.
		/// </summary>
		/// <param name="basicGeneral">Settings</param>
		/// <returns>processing result</returns>
		public ResultCode GetBasicGeneralSetting(out BasicGeneralSetting basicGeneral)
		{
			// Null is the out value on the early null-buffer return. If a read later throws, the
			// caller gets a partly filled object together with the error code.
			basicGeneral = null;

			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();
			
			if (dvrSettingsForGet == null)
			{
				Logger.LogError(loggerTarget, "dvrSettingsForGet == null");
				return ResultCode.Generic_UnexpectedError_Code;
			}

			try
			{
				basicGeneral = new BasicGeneralSetting();

				Func<byte> bg = () => dvrSettingsForGet.Advanced_General_PriorityLevel;
				// Each field is read through a lambda passed to Device.CatchAudioSdkReturnCode,
				// which is the single point where library read failures are handled.
				basicGeneral.priorityLevel = Device.CatchAudioSdkReturnCode(bg);

				// The author ID is not part of the settings buffer. It is read from the device
				// interface through StorageDevice.GetAuthorID.
				basicGeneral.authorID = StorageDevice.GetAuthorID((IOADevice)this.ioaDvr);

				Func<uint> bg2 = () => dvrSettingsForGet.Menu_General_USBMode;
				// For USB mode, an explicit fallback of 0 is passed, and the uint is then mapped
				// with Device.ToSetModeKind.
				uint mode = Device.CatchAudioSdkReturnCode(bg2, 0);
				basicGeneral.usbModeSetting = Device.ToSetModeKind(mode);

				bg = () => dvrSettingsForGet.Menu_General_USBMode_Lock;
				basicGeneral.usbModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bg);

				basicGeneral.activeMediaSetting = this.GetActiveMediaSetting();
				bg = () => dvrSettingsForGet.Menu_General_MediaType_Lock;
				basicGeneral.activeMediaLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bg);

				bg2 = () => dvrSettingsForGet.Menu_General_BeepSound;
				// The library returns a uint here, which is narrowed to int before the enum cast.
				basicGeneral.beepSoundSetting = (BeepSoundSetting)(int)Device.CatchAudioSdkReturnCode(bg2);
				bg = () => dvrSettingsForGet.Menu_General_EnableBeep_Lock;
				basicGeneral.beepLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bg);

				bg = () => dvrSettingsForGet.Menu_General_PowerSaveMode;
				byte powerSave = Device.CatchAudioSdkReturnCode(bg);
				// The power-save byte is mapped through BasicGeneralSetting.ToSleepMode rather
				// than cast directly, unlike the lock fields.
				basicGeneral.sleepModeSetting = BasicGeneralSetting.ToSleepMode(powerSave);
				bg = () => dvrSettingsForGet.Menu_General_PowerSaveMode_Lock;
				basicGeneral.sleepModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bg);

				bg = () => dvrSettingsForGet.Menu_General_ReviewSkip;
				basicGeneral.reviewSkipSetting = (ReviewSkipSetting)Device.CatchAudioSdkReturnCode(bg);
				bg = () => dvrSettingsForGet.Menu_General_ReviewSkip_Lock;
				basicGeneral.ReviewSkipLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bg);

			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.BasicGeneralSetting_GetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
		
		/// <summary>
		/// It updates the "Basic/General" menu setting.
		/// </summary>
		/// <param name="basicGeneral">Settings</param>
		/// <param name="option">When acquiring current settings, Forcibly set data from ICRecorder </param>
		/// <returns>processing result</returns>
		public ResultCode SetBasicGeneralSetting(BasicGeneralSetting basicGeneral, UpdateOption option)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			// A null argument is rejected before the write buffer is created, so a bad call leaves
			// no new state behind.
			if (basicGeneral == null)
			{
				Logger.LogError(loggerTarget, "basicGeneral == null");
				return ResultCode.InvalidArg;
			}

			if (dvrSettingsForSet == null)
			{
				dvrSettingsForSet = Device.GetIOADvrSettings(this.ioaDvr);
				if (dvrSettingsForSet == null)
				{
					Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
					return ResultCode.Generic_UnexpectedError_Code;
				}
			}

			// Staging failures do not stop the method. The flag is reported only after the
			// transfer and the events.
			bool retCode = SetBasicGeneralSettingData(this.dvrSettingsForSet, basicGeneral);

			// With SetDataToDVROnly, the values stay in the write buffer for a later transfer, for
			// example by TransferAllPages. The staging result is not reported on this path.
			if (option == UpdateOption.SetDataToDVROnly)
			{
				return ResultCode.Success;
			}

			// Attach the settings data.
			try
			{
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}

			// Add an event.
			if (AuthorIDChangeNotify != null)
			{
				// The author-ID event carries an empty string, not the new ID. It is raised after
				// every successful transfer, whether or not the ID changed.
				AuthorIDChangeEventArgs authorIDChangeEventArgs = new AuthorIDChangeEventArgs("");
				AuthorIDChangeNotify(this, authorIDChangeEventArgs);
			}
		
			if (ActiveMediaChangeNotify != null)
			{
				// The media value is read back from the refreshed read buffer, so subscribers see
				// what the device holds after the transfer.
				ActiveMediaChangeEventArgs activeMediaChangeEventArgs = new ActiveMediaChangeEventArgs(GetActiveMediaSetting());
				ActiveMediaChangeNotify(this, activeMediaChangeEventArgs);
			}

			if (!retCode)
			{
				Logger.LogError(loggerTarget, "setData == false");
				return ResultCode.BasicGeneralSetting_SetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
	
		/// <summary>
		/// It sets one more "Basic/General" menu.
		/// </summary>
		/// <param name="settings">Settings for DVR</param>
		/// <param name="basicGeneral">Settings</param>
		/// <returns>false: A part of the processing result is failure.</returns>
		private bool SetBasicGeneralSettingData(IOADvrSettings3 settings, BasicGeneralSetting basicGeneral)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			#region GetBasicGeneralSetting
			// This baseline read tells which fields the device supports. A field that came back as
			// UnSupport, or as 250 for the numeric ones, is left unwritten below.
			ResultCode retCode = this.GetBasicGeneralSetting(out BasicGeneralSetting orgBasicGeneral);
			if (retCode != ResultCode.Success)
			{
				Logger.LogError(loggerTarget, "Error GetBasicGeneralSetting()=[{0}]", retCode.ToString());
				return false;
			}
			#endregion
			
			// Here true means at least one field failed. Every step still runs, and the flag is
			// inverted into the return value at the end.
			bool result = false;

			// PriorityLevel
			try
			{
				// Priority level is written only when the value read back is not 250. The
				// PRIORITY_LEVEL_MIN and PRIORITY_LEVEL_MAX bounds are not checked here.
				if (orgBasicGeneral.priorityLevel != 250)
				{
					settings.Advanced_General_PriorityLevel = basicGeneral.priorityLevel;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// AuthorID
			if (Device.CheckAuthorID(basicGeneral.authorID, SystemInformationSinceVer3.AUTHORID_MAX_LEN) == false)
			{
				result = true;
			}
			else
			{
				try
				{
					// The author ID is assigned to the device interface rather than to the write
					// buffer, so it does not wait for the transfer step.
					this.ioaDvr.UserID = basicGeneral.authorID; // The IOADvrSettings interface has no UserID setting.
				}
				catch (Exception e)
				{
					Logger.LogError(loggerTarget, e);
					result = true;
				}
			}
		
			// USB Mode
			try
			{
				// USB mode is staged without the support check that guards the other fields.
				settings.Menu_General_USBMode = (uint)Device.ToOaUSBModes(basicGeneral.usbModeSetting);
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// USB Mode Lock
			try
			{
				if (orgBasicGeneral.usbModeLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_USBMode_Lock = (byte)basicGeneral.usbModeLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// ActiveMedia
			try
			{
				if (orgBasicGeneral.activeMediaSetting != MediaSetting.UnSupport)
				{
					// SetActiveMediaSetting additionally skips the write when the requested value
					// is UnSupport.
					SetActiveMediaSetting(settings, basicGeneral.activeMediaSetting);
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// ActiveMedia Lock
			try
			{
				if (orgBasicGeneral.activeMediaLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_MediaType_Lock = (byte)basicGeneral.activeMediaLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Beep Sound
			try
			{
				if (orgBasicGeneral.beepSoundSetting != BeepSoundSetting.UnSupport)
				{
					settings.Menu_General_BeepSound = (byte)basicGeneral.beepSoundSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Beep Lock
			try
			{
				if (orgBasicGeneral.beepLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_EnableBeep_Lock = (byte)basicGeneral.beepLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Sleep Mode
			try
			{
				if (orgBasicGeneral.sleepModeSetting != SleepMode.UnSupport)
				{
					// The sleep mode is converted to the library's power-save enum before being
					// narrowed to a byte.
					oaPowerSaveModes powerSaveMode = BasicGeneralSetting.ToOaPowerSaveModes(basicGeneral.sleepModeSetting);
					settings.Menu_General_PowerSaveMode = (byte)powerSaveMode;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Sleep Mode Lock
			try
			{
				if (orgBasicGeneral.sleepModeLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_PowerSaveMode_Lock = (byte)basicGeneral.sleepModeLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Review Skip
			try
			{
				if (orgBasicGeneral.reviewSkipSetting != ReviewSkipSetting.UnSupport)
				{
					settings.Menu_General_ReviewSkip = (byte)basicGeneral.reviewSkipSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Review Skip Lock
			try
			{
				if (orgBasicGeneral.ReviewSkipLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_ReviewSkip_Lock = (byte)basicGeneral.ReviewSkipLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			if (result == true)
			{
				return false;
			}
			
			return true;
		}
		#endregion // BasicGeneral
		#endregion // General


		#region Playback

		#region BasicPlayback

		/// <summary>
		/// It acquires the "Basic/Playback" menu setting.
		/// </summary>
		/// <param name="basicPlayback">Settings</param>
		/// <returns>processing result</returns>
		public ResultCode GetBasicPlaybackSetting(out BasicPlaybackSetting basicPlayback)
		{
			// As with the General read, a thrown read leaves a partly filled object in the out
			// parameter.
			basicPlayback = null;

			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();
			
			if (dvrSettingsForGet == null)
			{
				Logger.LogError(loggerTarget, "dvrSettingsForGet == null");
				return ResultCode.Generic_UnexpectedError_Code;
			}

			try
			{
				basicPlayback = new BasicPlaybackSetting();

				Func<byte> bp = () => dvrSettingsForGet.Menu_General_Volume;
				basicPlayback.volume = Device.CatchAudioSdkReturnCode(bp);

				Func<bool> bp2 = () => dvrSettingsForGet.Menu_General_CueReview_Sound;
				// The library returns a bool, which is cast straight into OnOffSetting.
				basicPlayback.cueReviewSoundSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(bp2);
				bp = () => dvrSettingsForGet.Menu_General_CueReview_Lock;
				basicPlayback.cueReviewSoundLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bp);

				// The library's cue-review speed value is narrowed to a byte before being stored.
				bp = () => (byte)dvrSettingsForGet.Menu_General_CueReview_Speed;
				basicPlayback.cueReviewSpeedSetting = Device.CatchAudioSdkReturnCode(bp);

			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.BasicGeneralSetting_GetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
		
		/// <summary>
		/// It updates the "Basic/Playback" menu setting.
		/// </summary>
		/// <param name="basicPlayback">Settings</param>
		/// <param name="option">When acquiring current settings, Forcibly set data from ICRecorder </param>
		/// <returns>processing result</returns>
		public ResultCode SetBasicPlaybackSetting(BasicPlaybackSetting basicPlayback, UpdateOption option)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			if (basicPlayback == null)
			{
				Logger.LogError(loggerTarget, "basicPlayback == null");
				return ResultCode.InvalidArg;
			}

			if (dvrSettingsForSet == null)
			{
				dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
				if (dvrSettingsForSet == null)
				{
					Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
					return ResultCode.Generic_UnexpectedError_Code;
				}
			}

			// The Playback write follows the same stage, optional transfer and report order as the
			// General write, but raises no events.
			bool retCode = SetBasicPlaybackSettingData(this.dvrSettingsForSet, basicPlayback);

			if (option == UpdateOption.SetDataToDVROnly)
			{
				return ResultCode.Success;
			}

			// Attach the settings data.
			try
			{
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}

			if (!retCode)
			{
				Logger.LogError(loggerTarget, "setData == false");
				return ResultCode.BasicGeneralSetting_SetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
	
		/// <summary>
		/// It sets one more "Basic/Playback" menu.
		/// </summary>
		/// <param name="settings">Settings for DVR</param>
		/// <param name="basicPlayback">Settings</param>
		/// <returns>false: A part of the processing result is failure.</returns>
		private bool SetBasicPlaybackSettingData(IOADvrSettings3 settings, BasicPlaybackSetting basicPlayback)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			#region GetBasicPlaybackSetting
			// The current values read here decide which playback fields are supported and may be
			// staged.
			ResultCode retCode = this.GetBasicPlaybackSetting(out BasicPlaybackSetting orgBasicPlayback);
			if (retCode != ResultCode.Success)
			{
				Logger.LogError(loggerTarget, "Error GetBasicPlaybackSetting()=[{0}]", retCode.ToString());
				return false;
			}
			#endregion
			
			bool result = false;

			// Volume
			try
			{
				// Volume is written only when the value read back is not 250.
				if (orgBasicPlayback.volume != 250)
				{
					settings.Menu_General_Volume = basicPlayback.volume;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// CueReview Sound
			try
			{
				if (orgBasicPlayback.cueReviewSoundSetting != OnOffSetting.UnSupport)
				{
					// Only On becomes true. Off, and any other requested value, is staged as
					// false.
					settings.Menu_General_CueReview_Sound = (basicPlayback.cueReviewSoundSetting == OnOffSetting.On ? true : false);
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// CueReview Lock
			try
			{
				if (orgBasicPlayback.cueReviewSoundLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_General_CueReview_Lock = (byte)basicPlayback.cueReviewSoundLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// CueReview Speed
			try
			{
				// Speed is skipped when the value read back is 250, and the stored byte is cast
				// back to oaCueReviewSpeed for the library.
				if (orgBasicPlayback.cueReviewSpeedSetting != 250)
				{
					settings.Menu_General_CueReview_Speed = (oaCueReviewSpeed)basicPlayback.cueReviewSpeedSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			if (result == true) 
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		#endregion


		#endregion // Playback

		#region Recording

		#region BasicRecording

		/// <summary>
		/// It acquires the "Basic/Recording" menu setting.
		/// </summary>
		/// <param name="basicRecording">Settings</param>
		/// <returns>processing result</returns>
		public ResultCode GetBasicRecordingSetting(out BasicRecordingSetting basicRecording)
		{
			basicRecording = null;

			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();
			
			if (dvrSettingsForGet == null)
			{
				Logger.LogError(loggerTarget, "dvrSettingsForGet == null");
				return ResultCode.Generic_UnexpectedError_Code;
			}

			try
			{
				basicRecording = new BasicRecordingSetting();

				Func<byte> br = () => dvrSettingsForGet.Menu_Recording_MicrophoneMode;
				// The microphone mode is read first because the branch below depends on it.
				basicRecording.microphoneModeSetting = (MicrophoneMode)Device.CatchAudioSdkReturnCode(br);
				br = () => dvrSettingsForGet.Menu_Recording_MicrophoneMode_Lock;
				basicRecording.microphoneModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(br);

				Func<ushort> br2 = () => (ushort)dvrSettingsForGet.Menu_Recording_Format;
				ushort rec = Device.CatchAudioSdkReturnCode(br2);
				// The recording format is read as a ushort and mapped through
				// BasicRecordingSetting.ToRecMode.
				basicRecording.recordingFormatSetting = BasicRecordingSetting.ToRecMode(rec);
				br = () => dvrSettingsForGet.Menu_Recording_Format_Lock;
				basicRecording.recordingFormatLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(br);

				byte micSensitivity;
				// In Conference mode, the read buffer's microphone mode is switched to Stereo_Conf
				// to read the sensitivity, then set to Conf_8CH. These writes change the read
				// buffer until its next refresh.
				if (basicRecording.microphoneModeSetting == MicrophoneMode.Conference)
				{
					try
					{
						// Acquired always regardless to the model.
						dvrSettingsForGet.Menu_Recording_MicrophoneMode = (byte)oaMicrophoneMode.Stereo_Conf;
						br = () => (byte)dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity;
						micSensitivity = Device.CatchAudioSdkReturnCode(br);
						basicRecording.microphoneSensitivitySetting = BasicRecordingSetting.ToRecSensitivity(micSensitivity);

						dvrSettingsForGet.Menu_Recording_MicrophoneMode = (byte)oaMicrophoneMode.Conf_8CH;
					}
					catch (Exception e)
					{
						// Dealing in execution failure of microphone conference support judgment
						Logger.LogError(loggerTarget, e);
					}		
				}
				else
				{
					// Outside Conference mode, the sensitivity is read as is, without changing the
					// mode.
					br = () => (byte)dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity;
					micSensitivity = Device.CatchAudioSdkReturnCode(br);
					basicRecording.microphoneSensitivitySetting = BasicRecordingSetting.ToRecSensitivity(micSensitivity);
				}
				br = () => dvrSettingsForGet.Menu_Recording_MicrophoneSensitivity_Lock;
				basicRecording.microphoneSensitivityLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(br);

				Func<bool> br3 = () => dvrSettingsForGet.Menu_Recording_VCVAMode;
				basicRecording.vcvaModeSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(br3);
				br = () => dvrSettingsForGet.Menu_Recording_VCVAMode_Lock;
				basicRecording.vcvaModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(br);
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.BasicGeneralSetting_GetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
		
		/// <summary>
		/// It updates the "Basic/Recording" menu setting.
		/// </summary>
		/// <param name="basicRecording">Settings</param>
		/// <param name="option">When acquiring current settings, Forcibly set data from ICRecorder </param>
		/// <returns>processing result</returns>
		public ResultCode SetBasicRecordingSetting(BasicRecordingSetting basicRecording, UpdateOption option)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			// A null argument is rejected before the write buffer is created.
			if (basicRecording == null)
			{
				Logger.LogError(loggerTarget, "basicGeneral == null");
				return ResultCode.InvalidArg;
			}
			
			if (dvrSettingsForSet == null)
			{
				dvrSettingsForSet = Device.GetIOADvrSettings(this.ioaDvr);
				if (dvrSettingsForSet == null)
				{
					Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
					return ResultCode.Generic_UnexpectedError_Code;
				}
			}

			// Staging runs first. With SetDataToDVROnly its outcome is not reported; otherwise it
			// is reported after the transfer.
			bool retCode = SetBasicRecordingSettingData(this.dvrSettingsForSet, basicRecording);

			if (option == UpdateOption.SetDataToDVROnly)
			{
				return ResultCode.Success;
			}

			// Attach the settings data.
			try
			{
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}
		
			if (!retCode)
			{
				return ResultCode.BasicGeneralSetting_SetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
	
		/// <summary>
		/// It sets one more "Basic/Recording" menu.
		/// </summary>
		/// <param name="settings">Settings for DVR</param>
		/// <param name="basicRecording">Settings</param>
		/// <returns>false: A part of the processing result is failure.</returns>
		private bool SetBasicRecordingSettingData(IOADvrSettings3 settings, BasicRecordingSetting basicRecording)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();
			bool result = false;

			#region GetBasicRecordingSetting
			// The current values are read before anything is staged. In Conference mode this read
			// also rewrites the read buffer's microphone mode, as in GetBasicRecordingSetting.
			ResultCode retCode = this.GetBasicRecordingSetting(out BasicRecordingSetting orgBasicRecording);
			if (retCode != ResultCode.Success)
			{
				Logger.LogError(loggerTarget, "Error GetBasicRecordingSetting()=[{0}]", retCode.ToString());
				return false;
			}
			#endregion

			// RecordingFormat
			try
			{
				if (orgBasicRecording.recordingFormatSetting != RecMode.UnSupport)
				{
					// The requested format is converted to the library type with
					// BasicRecordingSetting.ToOaRecordingFormats.
					settings.Menu_Recording_Format = BasicRecordingSetting.ToOaRecordingFormats(basicRecording.recordingFormatSetting);
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}
			
			// RecordingFormat Lock
			try
			{
				if (orgBasicRecording.recordingFormatLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_Recording_Format_Lock = (byte)basicRecording.recordingFormatLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// MicrophoneSensitivity
			try
			{
				// Sensitivity is staged only when the device reports it as supported and the
				// requested microphone mode is not Conference.
				if (orgBasicRecording.microphoneSensitivitySetting != RecSensitivity.UnSupport && 
					basicRecording.microphoneModeSetting != MicrophoneMode.Conference)
				{
					settings.Menu_Recording_MicrophoneSensitivity = BasicRecordingSetting.ToOaMicrophoneSensitivity(basicRecording.microphoneSensitivitySetting);
				}

			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// MicrophoneSensitivity Lock
			try
			{
				if (orgBasicRecording.microphoneSensitivityLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_Recording_MicrophoneSensitivity_Lock = (byte)basicRecording.microphoneSensitivityLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// VCVA
			try
			{
				if (orgBasicRecording.vcvaModeSetting != OnOffSetting.UnSupport)
				{
					// Only On becomes true. Every other requested value is staged as false.
					settings.Menu_Recording_VCVAMode = (basicRecording.vcvaModeSetting == OnOffSetting.On ? true : false);
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// VCVA Lock
			try
			{
				if (orgBasicRecording.vcvaModeLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_Recording_VCVAMode_Lock = (byte)basicRecording.vcvaModeLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// MicrophoneMode
			try
			{
				if (orgBasicRecording.microphoneModeSetting != MicrophoneMode.UnSupport)
				{
					// The microphone mode is staged after the sensitivity and VCVA fields. The
					// sensitivity guard above tests the requested mode, not this staged value.
					settings.Menu_Recording_MicrophoneMode = (byte)basicRecording.microphoneModeSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// MicrophoneMode Lock
			try
			{
			
				if (orgBasicRecording.microphoneModeLockSetting != LockSetting.UnSupport)
				{
					settings.Menu_Recording_MicrophoneMode_Lock = (byte)basicRecording.microphoneModeLockSetting;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				result = true;
			}

			// Any single failed field turns the overall result to false, while the fields that
			// succeeded stay staged.
			if (result == true)
			{
				return false;
			}

			return true;
		}
		#endregion // BasicRecording
		
		#endregion // Recording


		#region Display

		#region BasicDisplay

		/// <summary>
		/// Obtain the "Basic / Display" menu settings.
		/// </summary>
		/// <param name="basicDisplay">Configuration</param>
		/// <returns>Processing result</returns>
		public ResultCode GetBasicDisplaySetting(out BasicDisplaySetting basicDisplay)
		{
			// Null is the out value only on the early return. An exception during the reads leaves
			// a partly filled object.
			basicDisplay = null;

			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();
			
			if (dvrSettingsForGet == null)
			{
				Logger.LogError(loggerTarget, "dvrSettingsForGet == null");
				return ResultCode.Generic_UnexpectedError_Code;
			}

			try
			{
				basicDisplay = new BasicDisplaySetting();

				Func<bool> bd = () => dvrSettingsForGet.Menu_Display_BackLight;
				// The backlight and LED mode reads return bools, which are cast into OnOffSetting.
				basicDisplay.backlightSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(bd);
				Func<byte> bd2 = () => dvrSettingsForGet.Menu_Display_BackLight_Lock;
				basicDisplay.backlightLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd = () => dvrSettingsForGet.Menu_Display_LedMode;
				basicDisplay.ledModeSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(bd);
				bd2 = () => dvrSettingsForGet.Menu_Display_LedMode_Lock;
				basicDisplay.ledModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd2 = () => dvrSettingsForGet.Menu_Display_Contrast;
				// Contrast is kept as the raw byte, with no mapping.
				basicDisplay.contrastSetting = Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_Contrast_Lock;
				basicDisplay.contrastLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd2 = () => dvrSettingsForGet.Menu_Display_DateFormat;
				basicDisplay.dateFormatSetting = (DateFormat)Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_DateFormat_Lock;
				basicDisplay.dateFormatLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd2 = () => dvrSettingsForGet.Menu_Display_TimeFormat;
				basicDisplay.timeFormatSetting = (TimeFormat)Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_TimeFormat_Lock;
				basicDisplay.timeFormatLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				Func<ushort> bd3 = () => (ushort)dvrSettingsForGet.Menu_Display_Language;
				ushort lang = Device.CatchAudioSdkReturnCode(bd3);
				// The language is read as a ushort and mapped through
				// BasicDisplaySetting.ToLanguageSetting.
				basicDisplay.language       = BasicDisplaySetting.ToLanguageSetting(lang);
				bd2 = () => dvrSettingsForGet.Menu_Display_Language_Lock;
				basicDisplay.languageLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd2 = () => (byte)dvrSettingsForGet.Menu_Display_BackLightTimer;
				// The backlight and dim-light timers are narrowed to bytes before being cast to
				// their setting enums.
				basicDisplay.lightingTimeSetting = (LightingTimeSetting)Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_BackLightTimer_Lock;
				basicDisplay.lightingTimeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);
				
				bd2 = () => (byte)dvrSettingsForGet.Menu_Display_DimLightTimer;
				basicDisplay.dimLightTimeSetting = (DimLightTimeSetting)Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_DimLightTimer_Lock;
				basicDisplay.dimLightTimeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);

				bd2 = () => (byte)dvrSettingsForGet.Menu_Display_Brightness;
				// Brightness is kept as the raw byte, like contrast.
				basicDisplay.brightnessSetting = Device.CatchAudioSdkReturnCode(bd2);
				bd2 = () => dvrSettingsForGet.Menu_Display_Brightness_Lock;
				basicDisplay.brightnessLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(bd2);
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.BasicGeneralSetting_GetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
		
		/// <summary>
		/// Update the settings of the "Basic / Display" menu.
		/// </summary>
		/// <param name="basicDisplay">Configuration</param>
		/// <param name="option">Only when acquiring the current setting, forcibly set data</param>
		/// <returns>Processing result</returns>
		public ResultCode SetBasicDisplaySetting(BasicDisplaySetting basicDisplay, UpdateOption option)
		{
			MethodBase loggerTarget = MethodInfo.GetCurrentMethod();

			// A null argument is rejected before the write buffer is created.
			if (basicDisplay == null)
			{
				Logger.LogError(loggerTarget, "basicGeneral == null");
				return ResultCode.InvalidArg;
			}

			if (dvrSettingsForSet == null)
			{
				dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
				if (dvrSettingsForSet == null)
				{
					Logger.LogError(loggerTarget, "this.dvrSettingsForSet == null");
					return ResultCode.Generic_UnexpectedError_Code;
				}
			}

			// The display fields are staged into the shared write buffer. As in the other Set
			// methods, a staging failure does not block the transfer below.
			bool retCode = SetBasicDisplaySettingData(this.dvrSettingsForSet, basicDisplay);

			if (option == UpdateOption.SetDataToDVROnly)
			{
				return ResultCode.Success;
			}

			// Attaches the settings.
			try
			{
				// The transfer also sends values that other menus staged earlier with
				// SetDataToDVROnly.
				UpdateDvrSettings();
			}
			catch (Exception e)
			{
				Logger.LogError(loggerTarget, e);
				return ResultCode.CommandFailure;
			}

			// The staging result is reported only after a successful transfer, so the device may
			// already hold the fields that were staged.
			if (!retCode)
			{
				Logger.LogError(loggerTarget, "setData == false");
				return ResultCode.BasicGeneralSetting_SetSetting_UnexpectedError;
			}

			return ResultCode.Success;
		}
		#endregion
		#endregion // Display
	}
}
