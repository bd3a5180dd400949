/*
 * Reads and writes the recorder's basic display, advanced general and advanced display settings,
 * moving values between the SDK objects dvrSettingsForGet, dvrSettingsForSet and dvrCapabilities
 * and this program's setting classes. Each setter first reads the device's current values and
 * writes only the fields that this read does not mark as unsupported. Every field is wrapped in
 * its own try, so one failure does not stop the rest. The public Set methods stage values into
 * dvrSettingsForSet, which is created on first use, and then call UpdateDvrSettings unless the
 * option is UpdateOption.Set. A kept copy of the advanced general settings, keepAdvancedGeneral,
 * can be stored and read back without touching the device.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using OlyAudComLib;
using DSS;
using DSS.DeviceOperation;
using System.Linq.Expressions;

namespace DSS.DeviceOperation
{
    public partial class SystemInformationSinceVer3 : IDisposable
    {
        /// <summary>
        /// Copies the basic display values from basicDisplay into settings, one field at a time. A
        /// fresh device read (bdsForCheck) decides which fields are written, not the input. A value
        /// the caller passes for a field the device reports as unsupported is therefore ignored.
        /// Returns false if that read fails, in which case nothing is written, or if any field
        /// write threw. In that case the other fields are still written.
        /// </summary>
        private bool SetBasicDisplaySettingData(IOADvrSettings3 settings, BasicDisplaySetting basicDisplay)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();

            //  機種毎の非対応項目を取得する
            BasicDisplaySetting bdsForCheck = null;
            // The read must come before any write, because its UnSupport markers decide which of
            // the following blocks touch settings.
            ResultCode rc = GetBasicDisplaySetting(out bdsForCheck);
            if (rc != ResultCode.SUCCESS)
            {
                Logger.LogError(method, "Error GetBasicDisplaySetting()=[{0}]", rc.ToString());
                return false;
            }

            // Any catch below sets this flag, and it is checked only at the end, so every field is
            // attempted even after an earlier one throws.
            bool isCatchEx = false;

            //Menu_Display_Backlight
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.backlightSetting != OnOffSetting.UnSupport)
                {
                    // Only On maps to true; Off and any other value, UnSupport included, map to
                    // false.
                    settings.Menu_Display_Backlight = basicDisplay.backlightSetting == OnOffSetting.On ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Backlight_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.backlightLockSetting != LockSetting.UnSupport)
                {
                    // Lock settings are sent as the raw byte of the LockSetting enum value; every
                    // _Lock field in this file uses the same cast.
                    settings.Menu_Display_Backlight_Lock = (byte)basicDisplay.backlightLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_LEDMode
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.ledModeSetting != OnOffSetting.UnSupport)
                {
                    settings.Menu_Display_LEDMode = basicDisplay.ledModeSetting == OnOffSetting.On ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_LEDMode_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.ledModeLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_LEDMode_Lock = (byte)basicDisplay.ledModeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Contrast
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.contrastSetting != 250)
                {
                    // Contrast is a plain number, so the value 250, rather than an enum member, is
                    // what skips the write. Any other value read from the device, for example 3,
                    // lets the caller's contrast through unchanged.
                    settings.Menu_Display_Contrast = basicDisplay.contrastSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Contrast_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.contrastLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_Contrast_Lock = (byte)basicDisplay.contrastLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_DateFormat
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.dateFormatSetting != DSS.DeviceOperation.DateFormat.UnSupport)
                {
                    settings.Menu_Display_DateFormat = (byte)basicDisplay.dateFormatSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_DateFormat_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.dateFormatLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_DateFormat_Lock = (byte)basicDisplay.dateFormatLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_TimeFormat
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.timeFormatSetting != DSS.DeviceOperation.TimeFormat.UnSupport)
                {
                    settings.Menu_Display_TimeFormat = (byte)basicDisplay.timeFormatSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_TimeFormat_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.timeFormatLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_TimeFormat_Lock = (byte)basicDisplay.timeFormatLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Language
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.language != LanguageSetting.UnSupport)
                {
                    // The language enum is converted with BasicDisplaySetting.ToOaLanguages
                    // instead of the byte cast used for the other enum fields.
                    settings.Menu_Display_Language = BasicDisplaySetting.ToOaLanguages(basicDisplay.language);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Language_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.languageLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_Language_Lock = (byte)basicDisplay.languageLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_LightingTime
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.lightingTimeSetting != LightingTimeSetting.UnSupport)
                {
                    settings.Menu_Display_LightingTime = (byte)basicDisplay.lightingTimeSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_LightingTime_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.lightingTimeLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_LightingTime_Lock = (byte)basicDisplay.lightingTimeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_DimLight_Time
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.dimLightTimeSetting != DimLightTimeSetting.UnSupport)
                {
                    settings.Menu_Display_DimLight_Time = (byte)basicDisplay.dimLightTimeSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_DimLightTime_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.dimLightTimeLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_DimLightTime_Lock = (byte)basicDisplay.dimLightTimeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Brightness
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.brightnessSetting != 250)
                {
                    // Brightness, like contrast, uses 250 as the value that skips the write. The
                    // caller's number is cast straight to oaBrightness.
                    settings.Menu_Display_Brightness = (oaBrightness)basicDisplay.brightnessSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Menu_Display_Brightness_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (bdsForCheck.brightnessLockSetting != LockSetting.UnSupport)
                {
                    settings.Menu_Display_Brightness_Lock = (byte)basicDisplay.brightnessLockSetting;                    
                }   
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            // A false result undoes nothing: fields written before or after the failing one remain
            // set in settings.
            if (isCatchEx == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

 // AdvancedGeneral begin
        /// <summary>アドバンス設定(一般)を取得した値を返却する</summary>
        /// <param name="advancedGeneral">out AdvancedGeneralSetting</param>
        /// <returns>ResultCode.SUCCESS:成功、ResultCode.NG:失敗</returns>
        public ResultCode GetAdvancedGeneralSetting(out AdvancedGeneralSetting advancedGeneral)
        {
            // The out parameter is cleared first, so callers see null when the method returns
            // early because the settings instance is missing.
            advancedGeneral = null;
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();
            // This is the only return statement in the method that gives a failure code; every
            // other path ends in SUCCESS.
            if (dvrSettingsForGet == null)
            {
                Logger.LogError(method, "dvrSettingsForGet == null");
                return ResultCode.DEVICE_OPERATION_I_INVALID_INSTANCE;
            }

                advancedGeneral = new AdvancedGeneralSetting();
                // Each property read goes through Device.CatchAudioSdkReturnCode with a lambda,
                // and the result is cast to the field's type. The beep event type is kept as a
                // UInt16, which holds the 0xFAFA value the setter compares against.
                advancedGeneral.beepEventTypeSetting = Device.CatchAudioSdkReturnCode(() => { return (UInt16)dvrSettingsForGet.Advanced_General_BeepEventType; });
                advancedGeneral.beepEventTypeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_BeepEventType_Lock; });
                advancedGeneral.slideSwitchGuideSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(new Func<Boolean>(() => { return dvrSettingsForGet.Advanced_General_SlideSwitchGuide; }));
                advancedGeneral.slideSwitchGuideLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_SlideSwitchGuide_Lock; });
                // Boolean properties are read through an explicit Func<Boolean>, and the helper's
                // result arrives here as a byte. Removable media then goes through ToEnableSetting
                // instead of a direct cast.
                byte enableRemovableMedia = Device.CatchAudioSdkReturnCode(new Func<Boolean>(() => { return dvrSettingsForGet.Advanced_General_EnableRemovableMedia; }));
                advancedGeneral.enableRemovableMedia = ToEnableSetting(enableRemovableMedia);
                advancedGeneral.enableRemovableMediaLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_EnableRemovableMedia_Lock; });
                advancedGeneral.permissionLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_Permission_Lock; });
                // The three permission flags are read the same way and cast to EditFlag; the
                // setter maps them back with Denied written as true.
                advancedGeneral.fileDeletePermissionSetting = (EditFlag)Device.CatchAudioSdkReturnCode(new Func<Boolean>(() => { return dvrSettingsForGet.Advanced_General_Permission_FileDelete; }));
                advancedGeneral.menuSetPermissionSetting = (EditFlag)Device.CatchAudioSdkReturnCode(new Func<Boolean>(() => { return dvrSettingsForGet.Advanced_General_Permission_MenuSet; }));
                advancedGeneral.rewSetPermissionSetting = (EditFlag)Device.CatchAudioSdkReturnCode(new Func<Boolean>(() => { return dvrSettingsForGet.Advanced_General_Permission_RewButton; }));
                advancedGeneral.splashMessageSetting = (SplashMessage)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_SplashMessage_Type; });
                advancedGeneral.splashMessageLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_General_SplashMessage_Lock; });
                // The capacity is read straight from dvrCapabilities, outside the catch wrapper.
                // If that read fails, it is logged and the capacity keeps its default value.
                try
                {
                    advancedGeneral.splashMessageSize = dvrCapabilities.Advanced_General_SplashMessage_Size;
                }
                catch (Exception ex)
                {
                    Logger.LogError(method, ex);
                }
                string splashMessageStr = Device.CatchAudioSdkReturnCode(new Func<string>(() => { return dvrSettingsForGet.Advanced_General_SplashMessage_String; }), string.Empty);
                // After this block splashMessageStr is never null: a null read becomes
                // string.Empty, and a non-null one loses its trailing whitespace, so "HELLO   "
                // comes back as "HELLO".
                if (splashMessageStr != null)
                {
                    advancedGeneral.splashMessageStr = splashMessageStr;
                    if (advancedGeneral.splashMessageStr != null)
                    {
                        advancedGeneral.splashMessageStr = advancedGeneral.splashMessageStr.TrimEnd();
                    }
                    else
                    {
                        advancedGeneral.splashMessageStr = string.Empty;
                    }
                }
                else
                {
                    advancedGeneral.splashMessageStr = string.Empty;
                }
            return ResultCode.SUCCESS;
        }

        /// <summary>アドバンス設定(一般)から設定可能な値を抽出して、設定を行う</summary>
        /// <param name="advancedGeneral">AdvancedGeneralSetting</param>
        /// <param name="option">UpdateOption</param>
        /// <returns>ResultCode.SUCCESS:成功、ResultCode.NG:失敗、ResultCode.OP_NOT_UPDATE:出荷画面入りを行っていない、ResultCode.UNDEFINED:引数に不正な値が存在</returns>
        public ResultCode SetAdvancedGeneralSetting(AdvancedGeneralSetting advancedGeneral, UpdateOption option)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();

            // A null argument is rejected before any device object is created or touched.
            if (advancedGeneral == null)
            {
                Logger.LogError(method, "advancedGeneral == null");
                return ResultCode.INVALID_ARGUMENT;
            }

            // dvrSettingsForSet is created from ioaDvr on first use and kept in the field. Later
            // Set calls for this group and for the advanced display group share and add to the
            // same staged object.
            if (dvrSettingsForSet == null)
            {
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (dvrSettingsForSet == null)
                {
                    Logger.LogError(method, "this.dvrSettingsForSet == null");
                    return ResultCode.DEVICE_OPERATION_I_INVALID_INSTANCE;
                }
            }

            // Staging runs first and its result is held back. With UpdateOption.Set the method
            // returns SUCCESS right after staging, without calling UpdateDvrSettings and without
            // reporting a false staging result. The staged values stay in dvrSettingsForSet.
            bool setData = SetAdvancedGeneralSettingData(dvrSettingsForSet, advancedGeneral);
            if (option == UpdateOption.Set)
            {
                return ResultCode.SUCCESS;
            }

            // For any other option the update runs even when staging reported a failure. An
            // exception from the update takes priority and returns
            // DEVICE_OPERATION_I_CATCH_EXCEPTION.
            try
            {
                UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                return ResultCode.DEVICE_OPERATION_I_CATCH_EXCEPTION;
            }

            // A staging failure is reported only after a successful update, as
            // DEVICE_OPERATION_UPDATE_SETTINGS_FAILED.
            if (setData == false)
            {
                Logger.LogError(method, "setData == false");
                return ResultCode.DEVICE_OPERATION_UPDATE_SETTINGS_FAILED;
            }
            return ResultCode.SUCCESS;
        }

 /// <summary>アドバンス設定(一般)から設定可能な値を抽出して、設定情報を設定する</summary>
 /// <param name="settings">IOADvrSettings3 レコーダーへの設定クラス</param>
 /// <param name="advancedGeneral">AdvancedGeneralSetting</param>
        private bool SetAdvancedGeneralSettingData(IOADvrSettings3 settings, AdvancedGeneralSetting advancedGeneral)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();

            // 機種毎の非対応項目を取得する
            AdvancedGeneralSetting agsForCheck = null;
            // As with the basic display data, a fresh read of the advanced general settings
            // decides which fields are supported. A failed read returns false before anything is
            // written.
            ResultCode rc = GetAdvancedGeneralSetting(out agsForCheck);
            if (rc != ResultCode.SUCCESS)
            {
                Logger.LogError(method, "Error GetAdvancedGeneralSetting()=[{0}]", rc.ToString());
                return false;
            }

            bool isCatchEx = false;

            //Advanced_General_BeepEventType
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.beepEventTypeSetting != 0xFAFA)
                {
                    // The beep event type is a number, and 0xFAFA (64250) is the value that skips
                    // the write. SetAdvancedGeneralSettingKeepData turns an input of 250 into this
                    // same 64250.
                    settings.Advanced_General_BeepEventType = (oaBeepEvents)advancedGeneral.beepEventTypeSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_BeepEventType_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.beepEventTypeLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_General_BeepEventType_Lock = (byte)advancedGeneral.beepEventTypeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_SlideSwitchGuide
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.slideSwitchGuideSetting != OnOffSetting.UnSupport)
                {
                    // Only On becomes true; any other slide switch guide value is written as
                    // false.
                    settings.Advanced_General_SlideSwitchGuide = advancedGeneral.slideSwitchGuideSetting == OnOffSetting.On ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_SlideSwitchGuide_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.slideSwitchGuideLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_General_SlideSwitchGuide_Lock = (byte)advancedGeneral.slideSwitchGuideLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_EnableRemovableMedia
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.enableRemovableMedia != EnableSetting.UnSupport)
                {
                    // Removable media is converted with ToBoolean, whereas the reader used
                    // ToEnableSetting.
                    settings.Advanced_General_EnableRemovableMedia = ToBoolean(advancedGeneral.enableRemovableMedia);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_EnableRemovableMedia_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.enableRemovableMediaLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_General_EnableRemovableMedia_Lock = (byte)advancedGeneral.enableRemovableMediaLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_Permission_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.permissionLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_General_Permission_Lock = (byte)advancedGeneral.permissionLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_Permission_FileDelete
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.fileDeletePermissionSetting != EditFlag.UnSupport)
                {
                    // EditFlag.Denied is written as true, and every other value, Allowed included,
                    // is written as false. MenuSet and RewButton use the same mapping.
                    settings.Advanced_General_Permission_FileDelete = (advancedGeneral.fileDeletePermissionSetting == EditFlag.Denied) ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_Permission_MenuSet
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.menuSetPermissionSetting != EditFlag.UnSupport)
                {
                    // For the two product IDs tested here, the menu-set flag is always written as
                    // false, whatever the caller asked for. SetAdvancedGeneralSettingKeepData
                    // forces Allowed for the same IDs, which matches this false under the
                    // Denied-is-true mapping. An exception from GetProductID is caught like any
                    // write failure.
                    UInt64 productID = recorderInformationClass.GetProductID();
                    if ((productID == 0x0235) || (productID == 0x0234))
                    {
                        settings.Advanced_General_Permission_MenuSet = false;
                    }
                    else
                    {
                        settings.Advanced_General_Permission_MenuSet = (advancedGeneral.menuSetPermissionSetting == EditFlag.Denied) ? true : false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_Permission_RewButton
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.rewSetPermissionSetting != EditFlag.UnSupport)
                {
                    settings.Advanced_General_Permission_RewButton = (advancedGeneral.rewSetPermissionSetting == EditFlag.Denied) ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_Type
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.splashMessageSetting != SplashMessage.UnSupport)
                {
                    settings.Advanced_General_SplashMessage_Type = (byte)advancedGeneral.splashMessageSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (agsForCheck.splashMessageLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_General_SplashMessage_Lock = (byte)advancedGeneral.splashMessageLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_String
            UInt16 splashMessageSize = 0;
            try
            {
                // If the capacity cannot be read, splashMessageSize stays 0 and the method will
                // report failure. The string check below then rejects any non-empty message.
                splashMessageSize = dvrCapabilities.Advanced_General_SplashMessage_Size;
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            try
            {
                // The splash string has no support flag of its own and follows the splash message
                // type. When the type is unsupported, the string is neither checked nor written.
                if (agsForCheck.splashMessageSetting != SplashMessage.UnSupport)
                {
                    // The limit is counted in bytes under Encoding.Default, not in characters.
                    // With a capacity of 8, an 8-letter ASCII message passes, but a message whose
                    // characters take two bytes each passes only up to 4 characters. An over-long
                    // message is left unwritten and flagged as a failure without a log entry.
                    if (Encoding.Default.GetBytes(advancedGeneral.splashMessageStr).Length > splashMessageSize)
                    {
                        isCatchEx = true;
                    }
                    else
                    {
                        settings.Advanced_General_SplashMessage_String = advancedGeneral.splashMessageStr;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            // Any flagged failure, including an over-long splash message, becomes false.
            // SetAdvancedGeneralSetting then reports DEVICE_OPERATION_UPDATE_SETTINGS_FAILED after
            // the update.
            if (isCatchEx == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>外部クラスから呼ばれる用の関数</summary>
        public ResultCode GetAdvancedGeneralSettingKeepData(out AdvancedGeneralSetting advancedGeneral)
        {
            ResultCode result = ResultCode.SUCCESS;
            // Hands back keepAdvancedGeneral itself, not a copy, so changes the caller makes to
            // the returned object also change the kept data. The device is not read.
            advancedGeneral = keepAdvancedGeneral;


            // A null kept object is reported as INVALID_ARGUMENT, and the out parameter is left
            // null.
            if (advancedGeneral == null)
            {
                result = ResultCode.INVALID_ARGUMENT;
            }
            return result;
        }

        /// <param name="advancedGeneral">AdvancedGeneralSetting</param>
        public bool SetAdvancedGeneralSettingKeepData(AdvancedGeneralSetting advancedGeneral)
        {
            //250を入力した時だけ64250(0xFAFA)と入力される
            bool isCatchEx = false;
            // Copies the caller's advanced general values into keepAdvancedGeneral without
            // touching the device. Each field is copied in its own try, so one failing copy does
            // not stop the rest, and these catches do not log. Because fields are copied before
            // the splash message is checked, a too-long message still leaves the other kept fields
            // updated while the method returns false.
            UInt16 splashMessageSize = 0;

            //Advanced_General_BeepEventType
            try
            {
                // Only the exact value 250 is widened to 64250 (0xFAFA), the value
                // SetAdvancedGeneralSettingData compares against. Any other number, such as 3, is
                // kept as given.
                if (advancedGeneral.beepEventTypeSetting == 250)
                {
                    keepAdvancedGeneral.beepEventTypeSetting = 64250;
                }
                else
                {
                    keepAdvancedGeneral.beepEventTypeSetting = advancedGeneral.beepEventTypeSetting;
                }
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_BeepEventType_Lock
            try
            {
                keepAdvancedGeneral.beepEventTypeLockSetting = advancedGeneral.beepEventTypeLockSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_SlideSwitchGuide
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (advancedGeneral.slideSwitchGuideSetting != OnOffSetting.UnSupport)
                {
                    // Unlike the other fields, the slide switch guide and its lock are copied only
                    // when they are not UnSupport. An unsupported input therefore leaves the value
                    // that was already kept.
                    keepAdvancedGeneral.slideSwitchGuideSetting = advancedGeneral.slideSwitchGuideSetting;
                }
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_SlideSwitchGuide_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (advancedGeneral.slideSwitchGuideLockSetting != LockSetting.UnSupport)
                {
                    keepAdvancedGeneral.slideSwitchGuideLockSetting = advancedGeneral.slideSwitchGuideLockSetting;
                }
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_EnableRemovableMedia
            try
            {
                keepAdvancedGeneral.enableRemovableMedia = advancedGeneral.enableRemovableMedia;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_EnableRemovableMedia_Lock
            try
            {
                keepAdvancedGeneral.enableRemovableMediaLockSetting = advancedGeneral.enableRemovableMediaLockSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_Permission_Lock
            try
            {
                keepAdvancedGeneral.permissionLockSetting = advancedGeneral.permissionLockSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_Permission_FileDelete
            try
            {
                keepAdvancedGeneral.fileDeletePermissionSetting = advancedGeneral.fileDeletePermissionSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_Permission_MenuSet
            try
            {
                // For the same two product IDs as in SetAdvancedGeneralSettingData, the kept
                // menu-set permission is forced to Allowed regardless of the input.
                UInt64 productID = recorderInformationClass.GetProductID();
                if ((productID == 0x0235) || (productID == 0x0234))
                {
                    keepAdvancedGeneral.menuSetPermissionSetting = EditFlag.Allowed;
                }
                else
                {
                    keepAdvancedGeneral.menuSetPermissionSetting = advancedGeneral.menuSetPermissionSetting;
                }
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_Permission_RewButton
            try
            {
                keepAdvancedGeneral.rewSetPermissionSetting = advancedGeneral.rewSetPermissionSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_Type
            try
            {
                keepAdvancedGeneral.splashMessageSetting = advancedGeneral.splashMessageSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_Lock
            try
            {
                keepAdvancedGeneral.splashMessageLockSetting = advancedGeneral.splashMessageLockSetting;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            //Advanced_General_SplashMessage_String
            try
            {
                // The capacity comes from the kept object rather than from dvrCapabilities, so it
                // is whatever splashMessageSize the kept object already holds. The incoming
                // object's own size is neither copied nor used.
                splashMessageSize = keepAdvancedGeneral.splashMessageSize;
            }
            catch (Exception ex)
            {
                isCatchEx = true;
            }

            // The same byte-count rule as in the device setter applies. A message longer than the
            // capacity in Encoding.Default bytes is not kept and the method returns false; a
            // capacity of 0 admits only an empty string.
            if (Encoding.Default.GetBytes(advancedGeneral.splashMessageStr).Length > splashMessageSize)
            {
                isCatchEx = true;
            }
            else
            {
                try
                {
                    keepAdvancedGeneral.splashMessageStr = advancedGeneral.splashMessageStr;
                }
                catch (Exception ex)
                {
                    isCatchEx = true;
                }
            }

            if (isCatchEx == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
//AdvancedGeneral end

//Advanced_Display_**** begin
        /// <summary>アドバンス設定(表示)を取得した値を返却する</summary>
        /// <param name="advancedDisplay">out AdvancedDisplaySetting</param>
        /// <returns>ResultCode.SUCCESS:成功、ResultCode.NG:失敗</returns>
        public ResultCode GetAdvancedDisplaySetting(out AdvancedDisplaySetting advancedDisplay)
        {
            // As in the general getter, the out value is null whenever dvrSettingsForGet is
            // missing.
            advancedDisplay = null;
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();
            if (dvrSettingsForGet == null)
            {
                Logger.LogError(method, "dvrSettingsForGet == null");
                return ResultCode.DEVICE_OPERATION_I_INVALID_INSTANCE;
            }

            // Unlike GetAdvancedGeneralSetting, all reads here share one try. If any read throws,
            // the method returns DEVICE_OPERATION_CATCH_EXCEPTION, and the out parameter already
            // holds a partly filled object because it is assigned before the reads.
            try
            {
                advancedDisplay = new AdvancedDisplaySetting();

                // Each area setting and lock is read as a byte and cast to its enum. The middle
                // area value read here is what SetAdvancedDisplaySettingData later uses to choose
                // its write routine.
                advancedDisplay.upperAreaSetting = (DisplayAreaSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_UpperArea; });
                advancedDisplay.upperAreaLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_UpperArea_Lock; });
                advancedDisplay.lowerAreaSetting = (DisplayAreaSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LowerArea; });
                advancedDisplay.lowerAreaLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LowerArea_Lock; });
                advancedDisplay.middleAreaSetting = (DisplayAreaSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_MiddleArea; });
                advancedDisplay.middleAreaLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_MiddleArea_Lock; });
                // The three LED colours are read as bytes and converted with
                // AdvancedDisplaySetting.ToLedColor rather than cast.
                byte ledColorOverwriteRec = Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LedColor_WriteOverwriteRec; });
                advancedDisplay.LedColorOverwriteRec = AdvancedDisplaySetting.ToLedColor(ledColorOverwriteRec);
                byte ledColorInsertRec = Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LedColor_WriteInsertRec; });
                advancedDisplay.LedColorInsertRec = AdvancedDisplaySetting.ToLedColor(ledColorInsertRec);
                byte ledColorPlay = Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LedColor_Play; });
                advancedDisplay.LedColorPlay = AdvancedDisplaySetting.ToLedColor(ledColorPlay);
                advancedDisplay.LedColorLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_LedColor_Lock; });
                advancedDisplay.fileInformationSetting = (FileInformationSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_FileInformation; });
                advancedDisplay.fileInformationLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(() => { return (byte)dvrSettingsForGet.Advanced_Display_FileInformation_Lock; });
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                return ResultCode.DEVICE_OPERATION_CATCH_EXCEPTION;
            }
            return ResultCode.SUCCESS;
        }

        /// <summary>アドバンス設定(表示)から設定可能な値を抽出して、設定を行う</summary>
        /// <param name="advancedDisplay">AdvancedDisplaySetting</param>
        /// <param name="option">UpdateOption</param>
        /// <returns>ResultCode.SUCCESS:成功、ResultCode.NG:失敗、ResultCode.OP_NOT_UPDATE:出荷画面入りを行っていない、ResultCode.UNDEFINED:引数に不正な値が存在</returns>
        public ResultCode SetAdvancedDisplaySetting(AdvancedDisplaySetting advancedDisplay, UpdateOption option)
        {
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();

            if (advancedDisplay == null)
            {
                Logger.LogError(method, "advancedDisplay == null");
                return ResultCode.INVALID_ARGUMENT;
            }

            // Shares the lazily created dvrSettingsForSet with the other Set methods, so display
            // values join any general values already staged.
            if (dvrSettingsForSet == null)
            {
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (dvrSettingsForSet == null)
                {
                    Logger.LogError(method, "this.dvrSettingsForSet == null");
                    return ResultCode.DEVICE_OPERATION_I_INVALID_INSTANCE;
                }
            }

            // Follows the same order as SetAdvancedGeneralSetting: stage, return SUCCESS for
            // UpdateOption.Set, and otherwise update first and then report any staging failure.
            bool setData = SetAdvancedDisplaySettingData(dvrSettingsForSet, advancedDisplay);
            if (option == UpdateOption.Set)
            {
                return ResultCode.SUCCESS;
            }

            try
            {
                UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                return ResultCode.DEVICE_OPERATION_I_CATCH_EXCEPTION;
            }

            if (setData == false)
            {
                Logger.LogError(method, "setData == false");
                return ResultCode.DEVICE_OPERATION_UPDATE_SETTINGS_FAILED;
            }
            return ResultCode.SUCCESS;
        }

        /// <summary>アドバンス設定(表示)から設定可能な値を抽出して、設定情報を設定する</summary>
        /// <param name="settings">IOADvrSettings3 レコーダーへの設定クラス</param>
        /// <param name="advancedDisplay">AdvancedDisplaySetting</param>
        private bool SetAdvancedDisplaySettingData(IOADvrSettings3 settings, AdvancedDisplaySetting advancedDisplay)
        {
            // Chooses one of two write routines based on what the device reports. The same freshly
            // read settingsForCheck is passed on so the chosen routine can decide which fields to
            // write.
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();
            bool isError = false;

            //DS7000系  DS4000系対応によりSetAdvancedDisplaySettingDataForDS7000を呼ぶかSetAdvancedDisplaySettingDataForDS5000(旧仕様)を呼ぶか事前の分岐が必要になった
            AdvancedDisplaySetting settingsForCheck = null;
            ResultCode rc = GetAdvancedDisplaySetting(out settingsForCheck);
            if (rc != ResultCode.SUCCESS)
            {
                Logger.LogError(method, "Error GetAdvancedDisplaySetting()=[{0}]", rc.ToString());
                return false;
            }
            // A device that reports the middle area as supported goes to
            // SetAdvancedDisplaySettingDataForDS7000. One that reports it as UnSupport goes to
            // SetAdvancedDisplaySettingDataForDS5000.
            if (settingsForCheck.middleAreaSetting != DisplayAreaSetting.UnSupport)//DS7000
            {
                if (SetAdvancedDisplaySettingDataForDS7000(settings, advancedDisplay, settingsForCheck) == false)
                {
                    isError = true;
                }
            }
            else//DS5000
            {
                if(SetAdvancedDisplaySettingDataForDS5000(settings, advancedDisplay, settingsForCheck) == false)
                {
                    isError = true;
                }
            }

            if (isError == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // 8/11まで使用していたSetAdvancedDisplaySettingDataを分割させた
        // 機種毎の非対応項目を取得する(GetAdvancedDisplaySetting)ように変更
        private bool SetAdvancedDisplaySettingDataForDS7000(IOADvrSettings3 settings, AdvancedDisplaySetting advancedDisplay, AdvancedDisplaySetting settingsForCheck)
        {
            // Writes the upper, middle and lower display areas and then their locks. It first
            // rejects any combination in which two areas would show the same non-BLANK item. It
            // then clears all three areas to BLANK before writing the requested values, and
            // finally writes each supported lock.
            System.Reflection.MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();

            // 以下の片方が"BLANK"にセットされている状態でもう片方に"BLANK"を手入力すると
            // drvdoor64.sysからエラーが出るため処理を追加
            if (advancedDisplay.upperAreaSetting != DisplayAreaSetting.BLANK)
            {
                // A non-BLANK upper value must differ from middle and lower. For example, upper A,
                // middle B, lower A fails here, while upper BLANK, middle A, lower A passes this
                // check but fails the next. BLANK may repeat, so all three BLANK is accepted. A
                // rejection returns false before anything is written.
                if ((advancedDisplay.upperAreaSetting == advancedDisplay.middleAreaSetting) ||
                    (advancedDisplay.upperAreaSetting == advancedDisplay.lowerAreaSetting))
                {
                return false;
                }
            }
            // A non-BLANK lower value must differ from upper and middle. Together with the check
            // above this also covers middle, since a middle equal to a non-BLANK upper or lower is
            // caught by one of the two.
            if (advancedDisplay.lowerAreaSetting != DisplayAreaSetting.BLANK)
            {
                if ((advancedDisplay.lowerAreaSetting == advancedDisplay.upperAreaSetting) ||
                    (advancedDisplay.lowerAreaSetting == advancedDisplay.middleAreaSetting))
                {
                    return false;
                }
            }

            bool isCatchEx = false;

            //SetAdvancedDisplaySettingUpperDataのDrvDoor64.sysが検出するレコーダ本体側の制限
            //開放レコーダで取得する情報は同一であることを想定しているため上、中、下の3箇所の間の過不足は
            //許容できず項目が重複するのは実質回避できないため予めBLANKにして回避する
            SetAdvancedDisplaySettingUpperData(settings, DisplayAreaSetting.BLANK, settingsForCheck.upperAreaSetting);
            // These BLANK writes, together with the upper-area call just above, run first so that
            // no area still holds an old item equal to a new one while the requested values go in
            // one by one. For example, moving A from middle to upper would otherwise put A in two
            // areas until the middle write. Their results are not checked.
            SetAdvancedDisplaySettingMiddleData(settings, DisplayAreaSetting.BLANK, settingsForCheck.middleAreaSetting);
            SetAdvancedDisplaySettingLowerData(settings, DisplayAreaSetting.BLANK, settingsForCheck.lowerAreaSetting);

            // The requested values are written in upper, middle, lower order, and each helper
            // receives the device's value for its area to decide support. A false from any of them
            // marks a failure, but the others still run.
            if (SetAdvancedDisplaySettingUpperData(settings, advancedDisplay.upperAreaSetting, settingsForCheck.upperAreaSetting) == false)
            {
                isCatchEx = true;
            }
            if (SetAdvancedDisplaySettingMiddleData(settings, advancedDisplay.middleAreaSetting, settingsForCheck.middleAreaSetting) == false)
            {
                isCatchEx = true;
            }
            if (SetAdvancedDisplaySettingLowerData(settings, advancedDisplay.lowerAreaSetting, settingsForCheck.lowerAreaSetting) == false)
            {
                isCatchEx = true;
            }

            //Advanced_Display_UpperArea_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (settingsForCheck.upperAreaLockSetting != LockSetting.UnSupport)
                {
                    // The locks are written after the areas, each only when the device does not
                    // report that lock as UnSupport.
                    settings.Advanced_Display_UpperArea_Lock = (byte)advancedDisplay.upperAreaLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_Display_MiddleArea_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (settingsForCheck.middleAreaLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_Display_MiddleArea_Lock = (byte)advancedDisplay.middleAreaLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            //Advanced_Display_LowerArea_Lock
            try
            {
                // 非対応の時はparamDataに値を定義していないので、判別用には対応時に入る値を使用する
                if (settingsForCheck.lowerAreaLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_Display_LowerArea_Lock = (byte)advancedDisplay.lowerAreaLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(method, ex);
                isCatchEx = true;
            }

            // False here means an area or lock write failed; the validation at the top has already
            // returned false without writing anything.
            if (isCatchEx == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
//Advanced_Display_**** end      
    }
}
