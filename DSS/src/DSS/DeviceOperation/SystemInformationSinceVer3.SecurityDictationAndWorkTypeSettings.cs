/*
 * Reads and writes a recorder's extended display, security, dictation and work-type list settings
 * through the OlyAudComLib IOADvrSettings3 interface. The getters read from dvrSettingsForGet,
 * mostly by wrapping each property read in Device.CatchAudioSdkReturnCode, and fill plain setting
 * objects. The public setters create dvrSettingsForSet on first use and call a private helper. The
 * helper re-reads the current values through the matching getter and writes only the fields not
 * reported as UnSupport. The setter then pushes the staged values with UpdateDvrSettings, unless
 * the option is UpdateOption.None. The helpers log each failed field and carry on, folding every
 * failure into one false result that the setter turns into RangeOutError.
 */
using System;
using System.Collections.Generic;
using OlyAudComLib;
using System.Reflection;
using System.Linq;
using System.Text;

namespace DSS.DeviceOperation
{
    public partial class SystemInformationSinceVer3 : IDisposable
    {
        #region 拡張表示

        /// <summary>
        /// 拡張表示設定一括更新用関数
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="advancedDisplay"></param>
        /// <param name="settingsForCheck"></param>
        /// <returns></returns>
        private bool SetAdvancedDisplaySettingDataForDS5000(IOADvrSettings3 settings, AdvancedDisplaySetting advancedDisplay,
                                                    AdvancedDisplaySetting settingsForCheck)
        {
            // Resolved once so that every catch block below logs under this method without looking
            // it up again.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // Failure accumulator. Any refused or throwing step sets it, later steps still run,
            // and the method returns false once at the end rather than stopping at the first
            // problem.
            bool isCatchException = false;

            //AreaSettingの変更順を考慮するためにtryを分ける
            if (!advancedDisplay.upperAreaSetting.Equals(advancedDisplay.lowerAreaSetting) ||
                (advancedDisplay.upperAreaSetting == DisplayAreaSetting.BLANK &&
                 advancedDisplay.lowerAreaSetting == DisplayAreaSetting.BLANK))
            {
                // DS-9000/DS-9100/DS-9600の機種は上下入替が可能なので、
                // 設定値を変更前に避難させる必要がある。
                // 入替時にエラーにならないように、ダミー値を一時的に設定する。
                if (settingsForCheck.lowerAreaSetting == (DisplayAreaSetting)advancedDisplay.upperAreaSetting) // 表示エリア１←→表示エリア２入替時 
                {
                    // Reached when the requested upper value equals the current lower value and
                    // the two requested areas are distinct, or both BLANK. If the requested lower
                    // also equals the current upper, this is a full swap: for example current
                    // upper=A, lower=B and requested upper=B, lower=A. Writing upper=B straight
                    // away would briefly make both areas B, so the lower area is first moved to a
                    // temporary value.
                    if (settingsForCheck.upperAreaSetting == (DisplayAreaSetting)advancedDisplay.lowerAreaSetting) //入替に参加出来た場合
                    {
                        // For these four model names the temporary lower value is BLANK. Other
                        // models instead search 0 to 3 for a value that is free.
                        if (this.ModelName == "DS-9000" || ModelName == "DS-9100" || ModelName == "DS-9600" || ModelName == "DS-9500")
                        {
                            //ダミー値を一時的に設定する
                            this.SetAdvancedDisplaySettingLowerData(settings, DisplayAreaSetting.BLANK,
                                                                    settingsForCheck.lowerAreaSetting);
                        }
                        else
                        {
                            //設定出来る値を設定する
                            for (int index = 0; index < 4; index++)
                            {
                                // Picks the first index from 0 to 3 that matches neither current
                                // area value. With upper=0 and lower=1 it picks 2, and break keeps
                                // it to a single temporary write. Excluding two values still
                                // leaves at least two of the four candidates.
                                if ((byte)index != (byte)settingsForCheck.upperAreaSetting &&
                                    (byte)index != (byte)settingsForCheck.lowerAreaSetting)
                                {
                                    // The result of this temporary write is not checked. Only the
                                    // two final writes below affect isCatchException.
                                    this.SetAdvancedDisplaySettingLowerData(settings, (DisplayAreaSetting)index,
                                                                            settingsForCheck.lowerAreaSetting);
                                    break;
                                }
                            }
                        }
                        // With lower moved aside, upper can take the old lower value first and
                        // lower can then take the old upper value. At no step do the two areas
                        // hold the same value.
                        if (!this.SetAdvancedDisplaySettingUpperData(settings, advancedDisplay.upperAreaSetting,
                                                                     settingsForCheck.upperAreaSetting))
                        {
                            isCatchException = true;
                        }
                        // Completes the swap. The lower area leaves its temporary value and takes
                        // the requested one.
                        if (!this.SetAdvancedDisplaySettingLowerData(settings, advancedDisplay.lowerAreaSetting,
                                                                     settingsForCheck.lowerAreaSetting))
                        {
                            isCatchException = true;
                        }
                    }
                    else //入替に参加出来なかった場合
                    {
                        // Partial swap: upper is taking the current lower value but lower gets
                        // something new. Lower is written first to free the value that upper
                        // needs. For example current upper=A, lower=B and requested upper=B,
                        // lower=C gives lower→C, then upper→B, with no step where both areas
                        // match.
                        if (!this.SetAdvancedDisplaySettingLowerData(settings, advancedDisplay.lowerAreaSetting,
                                                                     settingsForCheck.lowerAreaSetting))
                        {
                            isCatchException = true;
                        }
                        // Written second, because only after lower moved off its old value is that
                        // value free for upper.
                        if (!this.SetAdvancedDisplaySettingUpperData(settings, advancedDisplay.upperAreaSetting,
                                                                     settingsForCheck.upperAreaSetting))
                        {
                            isCatchException = true;
                        }
                    }
                }
                else //表示エリア２ ← →表示エリア１ 入替時
                {
                    // Here the requested upper does not collide with the current lower. If the
                    // requested lower equals the current upper, upper is written first so that its
                    // old value is already vacated when lower takes it.
                    if (settingsForCheck.upperAreaSetting == (DisplayAreaSetting)advancedDisplay.lowerAreaSetting) //入替に参加出来た場合
                    {
                        if (!this.SetAdvancedDisplaySettingUpperData(settings, advancedDisplay.upperAreaSetting,
                                                                     settingsForCheck.upperAreaSetting))
                        {
                            isCatchException = true;
                        }
                        if (!this.SetAdvancedDisplaySettingLowerData(settings, advancedDisplay.lowerAreaSetting,
                                                                     settingsForCheck.lowerAreaSetting))
                        {
                            isCatchException = true;
                        }
                    }
                    else //入替に参加出来なかった場合
                    {
                        // Neither new value equals the other area's current value, and the two new
                        // values differ, so writing upper then lower never produces two equal
                        // areas.
                        if (!this.SetAdvancedDisplaySettingUpperData(settings, advancedDisplay.upperAreaSetting,
                                                                     settingsForCheck.upperAreaSetting))
                        {
                            isCatchException = true;
                        }
                        if (!this.SetAdvancedDisplaySettingLowerData(settings, advancedDisplay.lowerAreaSetting,
                                                                     settingsForCheck.lowerAreaSetting))
                        {
                            isCatchException = true;
                        }
                    }
                }
            }
            else
            {
                // Both areas requested with the same non-BLANK value. No area is written and the
                // method will return false, but the lock, LED and file-information writes below
                // still run.
                isCatchException = true;
            }

            //ロックの状態変更
            try
            {
                // Each remaining field is guarded by the caller-supplied settingsForCheck, and a
                // field reported as UnSupport is skipped. Each write has its own try, so one
                // property throwing does not block the others.
                if (!settingsForCheck.upperAreaLockSetting.Equals(LockSetting.UnSupport))
                {
                    // The lock enum is sent to the device as its underlying byte value.
                    settings.Advanced_Display_UpperArea_Lock = (byte)advancedDisplay.upperAreaLockSetting;
                }
            }
            catch (Exception e)
            {
                // Logged under this method's name, and the step counts as a failure.
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!settingsForCheck.lowerAreaLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Display_LowerArea_Lock = (byte)advancedDisplay.lowerAreaLockSetting;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }

            try
            {
                // LED colours use an indexed setter with one call per operation (overwrite
                // recording, insert recording, play). ToOaLEDColor converts the application's
                // LedColor to the library enum.
                if (!settingsForCheck.LedColorOverwriteRec.Equals(LedColor.UnSupport))
                {
                    settings.set_Advanced_Display_LEDColor(
                        oaLEDColorOperation.oaLEDColorOperationOverwriteRec,
                        AdvancedDisplaySetting.ToOaLEDColor(advancedDisplay.LedColorOverwriteRec));
                }
            }
            catch (Exception ec)
            {
                Logger.LogError(mb, ec);
                isCatchException = true;
            }
            try
            {
                // Same pattern for the insert-recording colour, checked independently of the
                // overwrite colour.
                if (!settingsForCheck.LedColorInsertRec.Equals(LedColor.UnSupport))
                {
                    settings.set_Advanced_Display_LEDColor(
                        oaLEDColorOperation.oaLEDColorOperationInsertRec,
                        AdvancedDisplaySetting.ToOaLEDColor(advancedDisplay.LedColorInsertRec));
                }
            }
            catch (Exception ec)
            {
                Logger.LogError(mb, ec);
                isCatchException = true;
            }
            try
            {
                // Play colour, skipped when the caller's check value for it is UnSupport.
                if (!settingsForCheck.LedColorPlay.Equals(LedColor.UnSupport))
                {
                    settings.set_Advanced_Display_LEDColor(
                        oaLEDColorOperation.oaLEDColorOperationPlay,
                        AdvancedDisplaySetting.ToOaLEDColor(advancedDisplay.LedColorPlay));
                }
            }
            catch (Exception ec)
            {
                Logger.LogError(mb, ec);
                isCatchException = true;
            }
            try
            {
                // The LED colour lock is a single byte covering all three colour operations above.
                if (!settingsForCheck.LedColorLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Display_LEDColor_Lock =
                        (byte)advancedDisplay.LedColorLockSetting;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // The file-information display value is written as its byte value when it is
                // supported.
                if (!settingsForCheck.fileInformationSetting.Equals(FileInformationSetting.UnSupport))
                {
                    settings.Advanced_Display_FileInformation = (byte)advancedDisplay.fileInformationSetting;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // Written last among the lock fields, and skipped on its own UnSupport check.
                if (!settingsForCheck.fileInformationLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Display_FileInformation_Lock = (byte)advancedDisplay.fileInformationLockSetting;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }

            // True only if no area, lock, LED or file-information step failed or was refused.
            if (isCatchException)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 表示エリア１設定用関数
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="upperAreaSetting"></param>
        /// <param name="settingsForCheck"></param>
        /// <returns></returns>
        private bool SetAdvancedDisplaySettingUpperData(IOADvrSettings3 settings, DisplayAreaSetting upperAreaSetting, DisplayAreaSetting settingsForCheck)
        {
            // Writes the upper display area unless settingsForCheck is UnSupport. A skipped write
            // still returns true, so true means that nothing failed, not that a value was written.
            try
            {
                if (!settingsForCheck.Equals(DisplayAreaSetting.UnSupport))
                {
                    settings.Advanced_Display_UpperArea = (byte)upperAreaSetting;

                }
            }
            catch (Exception e)
            {
                // A device property exception is logged and turned into false for the caller's
                // accumulator.
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 表示エリア２設定用関数
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="lowerAreaSetting"></param>
        /// <param name="settingsForCheck"></param>
        /// <returns></returns>
        private bool SetAdvancedDisplaySettingLowerData(IOADvrSettings3 settings, DisplayAreaSetting lowerAreaSetting, DisplayAreaSetting settingsForCheck)
        {
            // Same contract as the upper-area writer. It is skipped on UnSupport, returns true
            // when skipped, and returns false only when the property write throws.
            try
            {
                if (!settingsForCheck.Equals(DisplayAreaSetting.UnSupport))
                {
                    settings.Advanced_Display_LowerArea = (byte)lowerAreaSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 表示エリア３設定用関数
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="middleAreaSetting"></param>
        /// <param name="settingsForCheck"></param>
        /// <returns></returns>
        private bool SetAdvancedDisplaySettingMiddleData(IOADvrSettings3 settings, DisplayAreaSetting middleAreaSetting, DisplayAreaSetting settingsForCheck)
        {
            // Same pattern for the third display area. It writes Advanced_Display_MiddleArea
            // unless the check value is UnSupport.
            try
            {
                if (!settingsForCheck.Equals(DisplayAreaSetting.UnSupport))
                {
                    settings.Advanced_Display_MiddleArea = (byte)middleAreaSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                return false;
            }
            return true;
        }

        #endregion
        #region セキュリティ設定

        /// <summary>
        /// セキュリティ設定取得関数
        /// </summary>
        /// <param name="securityInfo">セキュリティ設定</param>
        /// <returns>結果コード</returns>
        public ResultCode GetSecuritySetting(out SecuritySetting securityInfo)
        {
            // Cleared first so the out parameter is null on the InstanceNull return.
            securityInfo = null;
            MethodBase mb = MethodBase.GetCurrentMethod();
            // DVRデバイス設定情報取得
            if (this.dvrSettingsForGet == null)
            {
                // No read handle means nothing can be read. The method returns before any field is
                // touched.
                Logger.LogError(mb, "dvrSettingsForGet == null");
                return ResultCode.InstanceNull;
            }
            // Every field below is filled in order, and no field read changes the returned code.
            securityInfo = new SecuritySetting();

            // Each property read is wrapped in a lambda for Device.CatchAudioSdkReturnCode. Its
            // returned byte is cast straight to the application's LockSetting, which relies on the
            // two using the same numeric values.
            Func<byte> func = new Func<byte>(() => dvrSettingsForGet.Advanced_Security_PINCode_Lock);
            securityInfo.pinCodeLockSettng = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Security_Authentication_Lock);
            securityInfo.authenticationLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            Func<bool> boolFunc = new Func<bool>(() => dvrSettingsForGet.Advanced_Security_Authentication_EnablePINAuth);
            // Boolean device flags go through the same wrapper and are cast to OnOffSetting.
            securityInfo.supportPINAuthentication = (OnOffSetting)Device.CatchAudioSdkReturnCode(boolFunc);

            // The auth mode is a library enum. It is cast to byte so it can use the shared
            // wrapper, then converted back to the application's Timing by
            // SecuritySetting.ToTiming.
            func = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_Security_Authentication_PINAuthMode);
            byte mode = Device.CatchAudioSdkReturnCode(func);
            securityInfo.pinAuthenticationTiming = SecuritySetting.ToTiming(mode);

            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Security_Authentication_PINAuthTryCount);
            // The try count is kept as the raw byte, with no enum mapping.
            securityInfo.pinAuthenticationCount = Device.CatchAudioSdkReturnCode(func);

            boolFunc = new Func<bool>(() => dvrSettingsForGet.Advanced_Security_Authentication_EnableUINUnlock);
            securityInfo.enableUINUnlock = (OnOffSetting)Device.CatchAudioSdkReturnCode(boolFunc);

            // The data-loss-prevention lock and its on/off flag are read separately.
            // SetSecuritySettingData checks each on its own.
            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Security_DataLossPrevention_Lock);
            securityInfo.dataLossPreventionLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            boolFunc = new Func<bool>(() => dvrSettingsForGet.Advanced_Security_DataLossPrevention);
            securityInfo.enableReadOnlyMode = (OnOffSetting)Device.CatchAudioSdkReturnCode(boolFunc);

            // Reached whenever dvrSettingsForGet exists.
            return ResultCode.Successful;
        }

        /// <summary>
        /// セキュリティ設定変更
        /// </summary>
        /// <param name="securityInfo">セキュリティ設定</param>
        /// <param name="option">「デバイス反映」有無</param>
        /// <returns>結果コード</returns>
        public ResultCode SetSecuritySetting(SecuritySetting securityInfo, UpdateOption option)
        {
            MethodBase mb = MethodBase.GetCurrentMethod();
            // A null argument is rejected before any device handle is created.
            if (securityInfo == null)
            {
                Logger.LogError(mb, "securityInfo == null");
                return ResultCode.IllegalArgument;
            }

            // DVRデバイス設定情報取得
            if (this.dvrSettingsForSet == null)
            {
                // The write handle is created from ioaDvr on first use and kept in the field, so
                // later setters stage their values on the same object.
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.InstanceNull;
                }
            }

            // Fields are staged on dvrSettingsForSet first. The result is held until after the
            // device update, so one refused field does not stop the others from being sent.
            bool setData = SetSecuritySettingData(dvrSettingsForSet, securityInfo);
            // With UpdateOption.None the values stay staged and Successful is returned even when
            // setData is false.
            if (option == UpdateOption.None)
            {
                return ResultCode.Successful;
            }
            try
            {
                // Sends the staged values to the device. A throw here returns
                // UpdateDvrSettingsError, which takes precedence over any field failure.
                UpdateDvrSettings();
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                return ResultCode.UpdateDvrSettingsError;

            }
            if (!setData)
            {
                Logger.LogError(mb, "setData == false");
                // The device update succeeded but at least one field failed to stage.
                return ResultCode.RangeOutError;
            }
            else
            {
                return ResultCode.Successful;
            }
        }
        /// <summary>
        /// セキュリティ設定変更用
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="securityInfo"></param>
        /// <returns></returns>
        private bool SetSecuritySettingData(IOADvrSettings3 settings, SecuritySetting securityInfo)
        {
            // Copies each security field from securityInfo onto settings, skipping fields the
            // device reports as UnSupport.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // 現在のロック状態を取得
            SecuritySetting lockInfo;
            // The current values are read back through GetSecuritySetting, which uses
            // dvrSettingsForGet. If that read fails, nothing is written. The local named lockInfo
            // holds the full current settings, not only the locks.
            ResultCode rcReturn = this.GetSecuritySetting(out lockInfo);
            if (rcReturn != ResultCode.Successful)
            {
                Logger.LogError(mb, "Error GetSecuritySetting()=[{0}]", rcReturn.ToString());
                return false;
            }
            bool isCatchException = false;

            try
            {
                if (!lockInfo.pinCodeLockSettng.Equals(LockSetting.UnSupport))
                {
                    // Each field uses its own try, so a throwing PIN lock write does not prevent
                    // the authentication fields from being staged.
                    settings.Advanced_Security_PINCode_Lock = (byte)securityInfo.pinCodeLockSettng;

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.authenticationLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Security_Authentication_Lock = (byte)securityInfo.authenticationLockSetting;

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.supportPINAuthentication.Equals(OnOffSetting.UnSupport))
                {
                    // On/off fields become booleans: only On gives true, so both Off and UnSupport
                    // in the input write false.
                    settings.Advanced_Security_Authentication_EnablePINAuth = securityInfo.supportPINAuthentication.Equals(OnOffSetting.On);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.pinAuthenticationTiming.Equals(Timing.UnSupport))
                {
                    // Converted from the application's Timing back to the library's PIN auth mode
                    // enum.
                    settings.Advanced_Security_Authentication_PINAuthMode = SecuritySetting.ToOaPINAuthModes(securityInfo.pinAuthenticationTiming);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // The try count has no UnSupport value. It is skipped only when the value read
                // back equals 250, and any other value is overwritten with the requested count.
                if (lockInfo.pinAuthenticationCount != 250)
                {
                    settings.Advanced_Security_Authentication_PINAuthTryCount = securityInfo.pinAuthenticationCount;

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.enableUINUnlock.Equals(OnOffSetting.UnSupport))
                {
                    // Like the PIN-auth flag, only On writes true.
                    settings.Advanced_Security_Authentication_EnableUINUnlock = securityInfo.enableUINUnlock.Equals(OnOffSetting.On);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.dataLossPreventionLockSetting.Equals(LockSetting.UnSupport))
                {
                    // The lock byte is the LockSetting value cast directly.
                    settings.Advanced_Security_DataLossPrevention_Lock = (byte)securityInfo.dataLossPreventionLockSetting;

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.enableReadOnlyMode.Equals(OnOffSetting.UnSupport))
                {
                    // Written only when the device reported a value other than UnSupport for the
                    // flag.
                    settings.Advanced_Security_DataLossPrevention = securityInfo.enableReadOnlyMode.Equals(OnOffSetting.On);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            // False if any single field's write threw.
            if (isCatchException)
            {
                return false;
            }
            else
            {
                return true;

            }

        }


        #endregion
        #region PIN変更

        /// <summary>
        /// PIN番号を登録する
        /// </summary>
        /// <param name="oldPinCode">古いPINコード</param>
        /// <param name="newPinCode">新しいPINコード</param>
        /// <returns>結果コード</returns>
        public ResultCode SetPinCode(string oldPinCode, string newPinCode)
        {
            // Sends the old and new PIN to the device in one step.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // DVRデバイス設定情報取得
            if (this.dvrSettingsForSet == null)
            {
                // The write handle is created lazily, the same way as in the other setters.
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.InstanceNull;
                }
            }
            try
            {
                // Both PINs go to the indexed setter, and the device is updated immediately; there
                // is no UpdateOption here. An exception from either call is logged and returns
                // UpdateDvrSettingsError.
                this.dvrSettingsForSet.set_Advanced_Security_PINCode(oldPinCode, newPinCode);
                UpdateDvrSettings();
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                return ResultCode.UpdateDvrSettingsError;
            }
            return ResultCode.Successful;
        }

        #endregion

        #region ディクテーション設定

        /// <summary>
        /// ディクテーション設定情報取得
        /// </summary>
        /// <param name="dictationInfo">ディクテーション設定情報</param>
        /// <returns>結果コード</returns>
        public ResultCode GetDictationSetting(out DictationSetting dictationInfo)
        {
            // Null on the InstanceNull path, like the other getters.
            dictationInfo = null;
            // DVRデバイス設定情報取得
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "dvrSettingsForGet == null");
                return ResultCode.InstanceNull;
            }
            // Filled field by field. Each read goes through the SDK wrapper.
            dictationInfo = new DictationSetting();

            Func<byte> func = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_Dictation_DSSMode);
            byte setting = Device.CatchAudioSdkReturnCode(func);
            dictationInfo.dssModeSetting = DictationSetting.ToDSSMode(setting);

            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Dictation_DSSMode_Lock);
            dictationInfo.dssModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            func = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_Dictation_RecordingOperation);
            setting = Device.CatchAudioSdkReturnCode(func);
            // Recording operation mapped to the application's RecFunction.
            dictationInfo.recordingModeSetting = DictationSetting.ToRecFunction(setting);

            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Dictation_RecordingOperation_Lock);
            dictationInfo.recordingModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            func = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_Dictation_DownloadFileType);
            setting = Device.CatchAudioSdkReturnCode(func);
            // Download file type mapped to the application's DownloadSetting.
            dictationInfo.downloadFileSetting = DictationSetting.ToDownloadSetting(setting);

            func = new Func<byte>(() => dvrSettingsForGet.Advanced_Dictation_DownloadFileType_Lock);
            dictationInfo.downloadFileLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func);

            // No field read changes this result.
            return ResultCode.Successful;
        }

        /// <summary>
        /// ディクテーション設定情報登録・変更メソッド
        /// </summary>
        /// <param name="dictationInfo">ディクテーション設定情報</param>
        /// <param name="option">「デバイス反映」有無</param>
        /// <returns>結果コード</returns>
        public ResultCode SetDictationSetting(DictationSetting dictationInfo, UpdateOption option)
        {
            MethodBase mb = MethodBase.GetCurrentMethod();
            // Rejects null before touching the device handle.
            if (dictationInfo == null)
            {
                Logger.LogError(mb, "dictationInfo == null");
                return ResultCode.IllegalArgument;
            }

            // DVRデバイス設定情報取得
            if (this.dvrSettingsForSet == null)
            {
                // Shares the same lazily created staging handle as the other setters.
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.InstanceNull;
                }
            }

            // Staged first, with the result kept until after the update, as in SetSecuritySetting.
            bool setData = SetDictationSettingData(dvrSettingsForSet, dictationInfo);
            // Staging only. Successful is returned even if a field failed.
            if (option == UpdateOption.None)
            {
                return ResultCode.Successful;
            }
            try
            {
                // A device update failure overrides the field result.
                UpdateDvrSettings();
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                return ResultCode.UpdateDvrSettingsError;

            }
            if (!setData)
            {
                // Unlike the security setter, this failure path is not logged here.
                // SetDictationSettingData has already logged the individual exceptions.
                return ResultCode.RangeOutError;
            }
            else
            {
                return ResultCode.Successful;
            }
        }
        /// <summary>
        /// ディクテーション設定変更メソッド
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="dictationInfo"></param>
        /// <returns></returns>
        private bool SetDictationSettingData(IOADvrSettings3 settings, DictationSetting dictationInfo)
        {
            // Copies the three dictation values and their locks onto settings, skipping each field
            // the device reports as UnSupport.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // 現在のロック状態を取得
            DictationSetting lockInfo;
            // Current values are read back so that only supported fields are written. If the read
            // fails, the method returns false with nothing written.
            ResultCode rcReturn = this.GetDictationSetting(out lockInfo);
            if (rcReturn != ResultCode.Successful)
            {
                Logger.LogError(mb, "Error GetDictationSetting()=[{0}]", rcReturn.ToString());
                return false;
            }
            bool isCatchException = false;

            try
            {
                // The mode is converted back to the library enum before writing.
                if (!lockInfo.dssModeSetting.Equals(DSSMode.UnSupport))
                {
                    settings.Advanced_Dictation_DSSMode =
                        DictationSetting.ToOaDSSModes(dictationInfo.dssModeSetting);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // Lock fields are written as raw bytes.
                if (!lockInfo.dssModeLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Dictation_DSSMode_Lock = (byte)dictationInfo.dssModeLockSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // The recording operation is converted with ToOaRecordingOperations.
                if (!lockInfo.recordingModeSetting.Equals(RecFunction.UnSupport))
                {
                    settings.Advanced_Dictation_RecordingOperation =
                        DictationSetting.ToOaRecordingOperations(dictationInfo.recordingModeSetting);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.recordingModeLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Dictation_RecordingOperation_Lock =
                        (byte)dictationInfo.recordingModeLockSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                // The download file type is converted with ToOaDownloadFileTypes.
                if (!lockInfo.downloadFileSetting.Equals(DownloadSetting.UnSupport))
                {
                    settings.Advanced_Dictation_DownloadFileType =
                        DictationSetting.ToOaDownloadFileTypes(dictationInfo.downloadFileSetting);

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            try
            {
                if (!lockInfo.downloadFileLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_Dictation_DownloadFileType_Lock =
                        (byte)dictationInfo.downloadFileLockSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchException = true;
            }
            // False if any of the six writes threw.
            if (isCatchException)
            {
                return false;
            }
            return true;

        }
        #endregion

        #region 業務リスト設定

        /// <summary>
        /// workType情報取得メソッド
        /// </summary>
        /// <param name="workTypeInfo">WorkType</param>
        /// <returns>結果コード</returns>
        public ResultCode GetWorkTypeList(out WorkTypeList workTypeInfo)
        {
            // Null on the InstanceNull path. On later failures the caller receives the partly
            // built object together with the error code.
            workTypeInfo = null;
            MethodBase mb = MethodBase.GetCurrentMethod();
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "IOADvrSettings3 interface is null");
                return ResultCode.InstanceNull;
            }

            // Set on any exception in the block, or when a work type's option items could not be
            // read in full. Either case makes the method return DeviceOperationError.
            bool isCatchArgumentOutOfRangeException = false;

            try
            {
                // Created inside the try. If a later step throws, the caller still gets this
                // partly filled object.
                workTypeInfo = new WorkTypeList();

                Func<bool> func1 = new Func<bool>(() => dvrSettingsForGet.Advanced_WorktypeList_SelectionPrompt);

                workTypeInfo.promptSetting = (OnOffSetting)Device.CatchAudioSdkReturnCode(func1);

                Func<byte> func2 = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_WorktypeList_SelectionPrompt_Lock);
                workTypeInfo.promptLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func2);

                // The maximum is read from dvrCapabilities directly, not through the wrapper, so
                // an exception here falls to the catch below.
                workTypeInfo.maxWorkTypeList = dvrCapabilities.Advanced_WorktypeList_MaxCount;

                Func<ushort> func32 = new Func<ushort>(() => dvrSettingsForGet.Advanced_WorktypeList_EntryCount);
                // The number of entries currently stored on the device drives the read loop below.
                workTypeInfo.workTypeListEntry = Device.CatchAudioSdkReturnCode(func32);

                Func<ushort> func56 = new Func<ushort>(() => dvrSettingsForGet.Advanced_WorktypeList_ActiveEntryNo);

                // The active entry number is stored as read, without a range check.
                workTypeInfo.activeWorkTypeList = Device.CatchAudioSdkReturnCode(func56);
                Func<byte> func37 = new Func<byte>(() => (byte)dvrSettingsForGet.Advanced_WorktypeList_Worktype_Lock);
                workTypeInfo.workTypeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(func37);

                //取得した値を格納する一時領域を確保
                List<string> workTypeNameList = new List<string>();
                List<BarcodeOption> barcodeOptionList = new List<BarcodeOption>();
                List<OptionItemData> optionItemDataList = new List<OptionItemData>();

                // When the entry count read back is 64250, no entries are read and the three
                // arrays stay empty.
                if (workTypeInfo.workTypeListEntry != 64250)
                {
                    for (ushort workTypeNumber = 0; workTypeNumber < workTypeInfo.workTypeListEntry; workTypeNumber++)
                    {
                        // Entries are fetched by zero-based index, from 0 to the entry count minus
                        // 1. This call does not go through the SDK wrapper, so a throw ends the
                        // whole loop.
                        OA_WORKTYPE workType = dvrSettingsForGet.get_Advanced_WorktypeList_WorkType(workTypeNumber);

                        string result = workType.id;
                        if (result == null)
                        {
                            result = "";
                        }
                        // A null id becomes empty and trailing padding is trimmed. For example,
                        // "ABC" followed by spaces becomes "ABC".
                        result = result.TrimEnd();

                        workTypeNameList.Add(result);
                        // The barcode option byte is cast straight to the application's
                        // BarcodeOption.
                        BarcodeOption barcodeOption = (BarcodeOption)workType.barcodeOption;

                        barcodeOptionList.Add(barcodeOption);
                        OptionItemData optionItemData;
                        // The OptionItemData is added even when GetOptionItemData returns false.
                        // This keeps the three lists index-aligned with the work types, and the
                        // false only raises the error flag.
                        bool ret = GetOptionItemData(out optionItemData, workType.optionItem);
                        optionItemDataList.Add(optionItemData);
                        if (!ret)
                        {
                            isCatchArgumentOutOfRangeException = true;
                        }
                    }

                }
                //値を参照渡しの変数に代入
                workTypeInfo.workTypeNameList = workTypeNameList.ToArray();
                // The arrays are set only when the loop finishes. After an exception, the object
                // keeps whatever its constructor gave these fields.
                workTypeInfo.barcodeOptionList = barcodeOptionList.ToArray();
                workTypeInfo.optionItemDataList = optionItemDataList.ToArray();
            }
            catch (Exception e)
            {
                // Any exception, not only out-of-range ones, leads to DeviceOperationError.
                isCatchArgumentOutOfRangeException = true;
                Logger.LogError(mb, e);
            }
            //RangeOutExceptionが発生していたら「デバイス操作エラー」を返す
            if (isCatchArgumentOutOfRangeException)
            {
                return ResultCode.DeviceOperationError;
            }

            return ResultCode.Successful;
        }

        /// <summary>
        /// optionItemData取得メソッド
        /// </summary>
        /// <param name="optionItemData">OPTiONITEMInfo</param>
        /// <returns></returns>
        private bool GetOptionItemData(out OptionItemData optionItemData, OA_DVROPTIONITEM[] dvrOptionItems)
        {
            // Copies up to ten device option items into one OptionItemData. It returns false when
            // the device array is shorter than ten or when a copy throws.
            bool ret = true;
            OptionItemData optionItemDataWork = null;
            try
            {
                // Indexes 0 to 9 are written below, so OptionItemData's arrays must hold at least
                // ten slots.
                optionItemDataWork = new OptionItemData();
                for (int optionItemIndex = 0; optionItemIndex < 10; optionItemIndex++)
                {
                    // Stops early on a short device array. With seven items, indexes 0 to 6 are
                    // copied, index 7 breaks out with ret=false, and slots 7 to 9 keep their
                    // initial values.
                    if (optionItemIndex > dvrOptionItems.Length - 1)
                    {
                        ret = false;
                        break;
                    }
                    //取得したラベル名を取得しラベル名ごとに新しく備わっている
                    //空白文字が挿入されるのを解消
                    optionItemDataWork.labelList[optionItemIndex] = dvrOptionItems[optionItemIndex].label;
                    // A null label becomes empty so that TrimEnd can run, and the trim removes the
                    // trailing padding the device adds.
                    if (optionItemDataWork.labelList[(optionItemIndex)] == null)
                    {
                        optionItemDataWork.labelList[(optionItemIndex)] = "";
                    }
                    optionItemDataWork.labelList[(optionItemIndex)] =
                         optionItemDataWork.labelList[(optionItemIndex)].TrimEnd();

                    //文字入力可能設定値の初期値がOffになるため格納

                    OnOffSetting inputListWork;
                    // itemInput 0 maps to Off and -1 maps to On. Any other value maps to
                    // UnSupport, so an unexpected value is kept visible rather than forced to Off.
                    if (dvrOptionItems[optionItemIndex].itemInput == 0)
                    {
                        inputListWork = OnOffSetting.Off;
                    }
                    else if (dvrOptionItems[optionItemIndex].itemInput == -1)
                    {
                        inputListWork = OnOffSetting.On;
                    }
                    else
                    {
                        inputListWork = OnOffSetting.UnSupport;
                    }
                    optionItemDataWork.inputList[optionItemIndex] = inputListWork;
                    // The initial-value byte is cast directly to InputButtonDefault.
                    optionItemDataWork.inputButtonDefaultList[optionItemIndex] =
                        (InputButtonDefault)dvrOptionItems[optionItemIndex].initailValue;

                    // Barcode start and end positions are narrowed to byte.
                    optionItemDataWork.barcordStartDigitsList[optionItemIndex] =
                        (byte)dvrOptionItems[optionItemIndex].startPos;

                    optionItemDataWork.barcordStopDigitsList[optionItemIndex] =
                        (byte)dvrOptionItems[optionItemIndex].endPos;

                    //定型句値を取得しデータごとに末尾に新しく付与される
                    //空白文字が挿入されるを解消
                    optionItemDataWork.defaultList[(optionItemIndex)] = dvrOptionItems[optionItemIndex].defaultValue;
                    // The default text is handled like the label: null becomes empty, then
                    // trailing padding is trimmed.
                    if (optionItemDataWork.defaultList[(optionItemIndex)] == null)
                    {
                        optionItemDataWork.defaultList[(optionItemIndex)] = "";
                    }

                    optionItemDataWork.defaultList[(optionItemIndex)] =
                         optionItemDataWork.defaultList[(optionItemIndex)].TrimEnd();

                }
            }
            catch (Exception e)
            {
                // An exception also gives false, and the partly filled object is still passed out
                // below.
                ret = false;
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
            }
            //引数に値を代入
            optionItemData = optionItemDataWork;

            // True only if all ten slots were copied without an exception.
            return ret;
        }

        /// <summary>
        /// workType入力メソッド
        /// </summary>
        /// <param name="workTypeInfo">WorkTypeList</param>
        /// <param name="option">「デバイス反映」有無</param>
        /// <returns>結果コード</returns>
        public ResultCode SetWorkTypeList(WorkTypeList workTypeInfo, UpdateOption option)
        {
            // Mirrors the other setters: stage fields, then update the device unless the option is
            // None.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // A null argument returns IllegalArgument without a log entry.
            if (workTypeInfo == null)
            {
                return ResultCode.IllegalArgument;
            }

            // DVRデバイス設定情報取得
            if (this.dvrSettingsForSet == null)
            {
                // Lazily creates and caches the shared staging handle.
                dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.InstanceNull;
                }
            }

            // Staged first, with the result kept until after the device update.
            bool setData = SetWorkTypeListData(dvrSettingsForSet, workTypeInfo);
            // Staging only. Successful is returned even if staging failed.
            if (option == UpdateOption.None)
            {
                return ResultCode.Successful;
            }
            try
            {
                // An update exception is reported as UpdateDvrSettingsError, ahead of any field
                // failure.
                UpdateDvrSettings();
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                return ResultCode.UpdateDvrSettingsError;
            }

            //ロックされていたらRangeOutエラーを返し、
            //そうでなかったら可の戻り値を返す
            if (!setData)
            {
                // The update succeeded but at least one work-type field or entry was refused.
                return ResultCode.RangeOutError;
            }
            else
            {
                return ResultCode.Successful;
            }
        }
        /// <summary>
        /// WorkType設定変更メソッド
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="workTypeInfo"></param>
        /// <returns></returns>
        private bool SetWorkTypeListData(IOADvrSettings3 settings, WorkTypeList workTypeInfo)
        {
            // Writes the prompt, locks, entries and active entry from workTypeInfo, collecting
            // every failure into one false.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // 現在のロック状態を取得
            WorkTypeList lockInfo;
            // Reads the current list back with GetWorkTypeList. A DeviceOperationError there, such
            // as a stored entry with fewer than ten option items, makes this method return false
            // before anything is written.
            ResultCode rcReturn = this.GetWorkTypeList(out lockInfo);
            if (rcReturn != ResultCode.Successful)
            {
                Logger.LogError(mb, "Error GetWorkTypeList()=[{0}]", rcReturn.ToString());
                return false;
            }

            bool isCatchCatchException = false;

            try
            {
                // Only On writes true to the prompt flag.
                if (!lockInfo.promptSetting.Equals(OnOffSetting.UnSupport))
                {
                    settings.Advanced_WorktypeList_SelectionPrompt =
                        workTypeInfo.promptSetting.Equals(OnOffSetting.On);

                }

            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchCatchException = true;
            }

            try
            {
                // The prompt lock is written as a raw byte unless it was reported as UnSupport.
                if (!lockInfo.promptLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_WorktypeList_SelectionPrompt_Lock =
                        (byte)workTypeInfo.promptLockSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchCatchException = true;
            }

            try
            {
                // The work-type lock is handled the same way.
                if (!lockInfo.workTypeLockSetting.Equals(LockSetting.UnSupport))
                {
                    settings.Advanced_WorktypeList_Worktype_Lock =
                        (byte)workTypeInfo.workTypeLockSetting;

                }
            }
            catch (Exception e)
            {
                Logger.LogError(mb, e);
                isCatchCatchException = true;
            }

            try
            {
                // The entries are rewritten only when the current entry count read back is not
                // 64250.
                if (lockInfo.workTypeListEntry != 64250)
                {
                    // The capability maximum caps both loops. An oversized entry count or option
                    // list flags an error, but the first dvrMaxList entries are still written. For
                    // example, with a maximum of 10 and an entry count of 12, entries 0 to 9 are
                    // written and the result is false.
                    ushort dvrMaxList = dvrCapabilities.Advanced_WorktypeList_MaxCount;

                    ushort listEntry = workTypeInfo.workTypeListEntry;

                    if (listEntry > dvrMaxList)
                    {
                        isCatchCatchException = true;
                    }
                    if (workTypeInfo.optionItemDataList.Length > dvrMaxList)
                    {
                        isCatchCatchException = true;
                    }
                    // The first loop writes an empty work type once for each entry currently on
                    // the device, up to the maximum, before the new entries go out.
                    OA_WORKTYPE emptyWorkType = new OA_WORKTYPE();
                    for (ushort workTypeNumber = 0; workTypeNumber < lockInfo.workTypeListEntry
                                                    && workTypeNumber < dvrMaxList; workTypeNumber++)
                    {
                        settings.set_Advanced_WorktypeList_WorkType(0, emptyWorkType);
                    }
                    // Writes each requested entry by index. A field whose source array is shorter
                    // than the entry count keeps its OA_WORKTYPE default.
                    for (ushort workTypeNumber = 0; workTypeNumber < listEntry && workTypeNumber < dvrMaxList; workTypeNumber++)
                    {
                        OA_WORKTYPE workType = new OA_WORKTYPE();

                        if (workTypeNumber < workTypeInfo.workTypeNameList.Length)
                        {
                            // The id may be at most 16 bytes in Encoding.Default. A longer name
                            // flags an error and leaves the id unset, but the entry is still
                            // written.
                            if (Encoding.Default.GetBytes(workTypeInfo.workTypeNameList[workTypeNumber]).Length > 16)
                            {
                                isCatchCatchException = true;
                            }
                            else
                            {
                                workType.id = workTypeInfo.workTypeNameList[workTypeNumber];
                            }

                        }
                        if (workTypeNumber < workTypeInfo.barcodeOptionList.Length)
                        {
                            // The barcode option is written as its byte value.
                            workType.barcodeOption = (byte)workTypeInfo.barcodeOptionList[workTypeNumber];

                        }
                        OA_DVROPTIONITEM[] optionItems = null;
                        // An entry with an OptionItemData has it converted by SetOptionItemData,
                        // and a null element leaves optionItems null. An index past the option
                        // list gets ten default items instead.
                        if (workTypeNumber < workTypeInfo.optionItemDataList.Length)
                        {
                            OptionItemData optionItemData = workTypeInfo.optionItemDataList[workTypeNumber];
                            if (optionItemData != null)
                            {
                                if (!SetOptionItemData(out optionItems, optionItemData))
                                {
                                    isCatchCatchException = true;
                                }
                            }
                        }
                        else
                        {
                            // 一覧ペインで追加した業務リストは optionItemDataList が存在しないので、
                            // 保存前に新規のデータを作成して保存する
                            SetEmptyOptionItemData(out optionItems);
                        }

                        // Set even when SetOptionItemData returned false, because that method
                        // still hands back its partly filled array.
                        workType.optionItem = optionItems;
                        // Each entry is written at its own index, from 0 up.
                        settings.set_Advanced_WorktypeList_WorkType(workTypeNumber, workType);
                    }
                }
            }
            catch (Exception e)
            {
                isCatchCatchException = true;
                Logger.LogError(mb, e);
            }

            // The active entry number may equal the entry count but not exceed it. With five
            // entries, 5 passes and 6 flags an error, and the active entry is not written.
            if (workTypeInfo.activeWorkTypeList > workTypeInfo.workTypeListEntry)
            {
                isCatchCatchException = true;
            }
            else
            {
                try
                {
                    // Skipped when the active entry number read back from the device is 64250.
                    if (lockInfo.activeWorkTypeList != 64250)
                    {
                        settings.Advanced_WorktypeList_ActiveEntryNo = (byte)workTypeInfo.activeWorkTypeList;
                    }

                }
                catch (Exception e)
                {
                    Logger.LogError(mb, e);
                    isCatchCatchException = true;
                }
            }

            //エラーが発生していたらfalseを返す
            if (isCatchCatchException)
            {
                return false;
            }
            // True only if no lock, entry, option item or active-entry step failed.
            return true;
        }


        /// <summary>
        /// OptionItemDataListが空白の場合に使用する「OA_DVROPTIONITEM情報」を作成する
        /// </summary>
        /// <param name="optionItemsArray">作成したOA_DVROPTIONITEM情報</param>
        /// <returns>中止なし=TRUE  / 中止あり=FALSE</returns>
        private bool SetEmptyOptionItemData(out OA_DVROPTIONITEM[] optionItemsArray)
        {
            // Builds ten default items: empty label and default text, itemInput -1 (read back as
            // On by GetOptionItemData), the library's default-option-item initial value, start
            // position 1 and end position 2.
            OA_DVROPTIONITEM[] optionItems = new OA_DVROPTIONITEM[10];

            // 一覧ペインで追加した業務リストは optionItemDataList が存在しないので、
            // 保存前に新規のデータを作成
            for (int optionItemIndex = 0; optionItemIndex < 10; optionItemIndex++)
            {
                optionItems[optionItemIndex].label = "";
                optionItems[optionItemIndex].itemInput = -1;
                optionItems[optionItemIndex].initailValue = (byte)OlyAudComLib.oaOptionItemInitialValue.oaOptionItemInitialValueDefaultOptionItem; // IF_DefaultAttribute
                optionItems[optionItemIndex].startPos = 1;
                optionItems[optionItemIndex].endPos = 2;
                optionItems[optionItemIndex].defaultValue = "";
            }

            // Always returns true. The bool result is there for symmetry with SetOptionItemData.
            optionItemsArray = optionItems;

            return true;

        }


        /// <summary>
        /// OptionItemData 内容を OlyAudComLib.OA_DVROPTIONITEM型に変換する処理
        /// </summary>
        /// <param name="optionItemsArry">変換先の OlyAudComLib.OA_DVROPTIONITEM型</param>
        /// <param name="optionItemDataList">オプション画面の設定情報</param>
        /// <returns>中止なし=TRUE  / 中止あり=FALSE</returns>
        private bool SetOptionItemData(out OA_DVROPTIONITEM[] optionItemsArry, OptionItemData optionItemDataList)
        {
            // The device always receives exactly ten option items per work type.
            OA_DVROPTIONITEM[] optionItems = new OA_DVROPTIONITEM[10];
            bool isCatchCatchException = false;
            // Any source list longer than ten flags an error. The loop still copies only indexes 0
            // to 9, so extra items are dropped.
            if (optionItemDataList.labelList.Length > 10 ||
                 optionItemDataList.inputList.Length > 10 ||
                 optionItemDataList.inputButtonDefaultList.Length > 10 ||
                 optionItemDataList.barcordStartDigitsList.Length > 10 ||
                 optionItemDataList.barcordStopDigitsList.Length > 10 ||
                 optionItemDataList.defaultList.Length > 10)
            {
                isCatchCatchException = true;
            }
            for (int optionItemIndex = 0; optionItemIndex < 10; optionItemIndex++)
            {
                // The label is copied without trimming or a length check.
                optionItems[optionItemIndex].label = optionItemDataList.labelList[optionItemIndex];

                // Only On gives -1. Off and UnSupport both give 0, matching the values
                // GetOptionItemData reads back.
                if (optionItemDataList.inputList[optionItemIndex] == OnOffSetting.On)
                {
                    optionItems[optionItemIndex].itemInput = -1;

                }
                else
                {
                    optionItems[optionItemIndex].itemInput = 0;
                }
                // The initial-value enum is written as its byte value.
                optionItems[optionItemIndex].initailValue = (byte)optionItemDataList.inputButtonDefaultList[optionItemIndex];

                //オプションデータリストのスタートポジションをスタートポジション欄に入力する
                optionItems[optionItemIndex].startPos = optionItemDataList.barcordStartDigitsList[optionItemIndex];

                //オプションデータのエンドポジションをエンドポジションに入力する
                optionItems[optionItemIndex].endPos = optionItemDataList.barcordStopDigitsList[optionItemIndex];

                // For InputButtonDefault.Default the default text is validated: null, or more than
                // 20 bytes in Encoding.Default, flags an error and leaves defaultValue unset.
                // Other initial values copy the text as is, null included.
                if (optionItemDataList.inputButtonDefaultList[optionItemIndex].
                    Equals(InputButtonDefault.Default))//ユーザー定型句入力
                {
                    if (optionItemDataList.defaultList[optionItemIndex] == null)//中身が入っていない場合
                    {
                        isCatchCatchException = true;
                    }
                    else if (Encoding.Default.GetBytes(optionItemDataList.defaultList[optionItemIndex]).Length > 20)
                    {
                        isCatchCatchException = true;
                    }
                    else
                    {
                        optionItems[optionItemIndex].defaultValue = optionItemDataList.defaultList[optionItemIndex];

                    }
                }
                else//定型句入力
                {
                    optionItems[optionItemIndex].defaultValue = optionItemDataList.defaultList[optionItemIndex];
                }

            }
            //引数に値を格納
            optionItemsArry = optionItems;
            // The array was already handed out above, so the caller still stores these items when
            // this returns false.
            if (isCatchCatchException)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Some values cannot be set");
                return false;
            }
            return true;
        }
        #endregion
    }
}
