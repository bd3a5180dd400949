/*
 * Reads, validates and writes a voice recorder's function button, foot pedal and basic mail
 * settings through OlyAudComLib's IOADvrSettings3 objects, and exports, imports or resets the
 * whole settings set. Reads go through dvrSettingsForGet. Writes are staged on dvrSettingsForSet,
 * which SetFootPedalSetting, SetBasicEmailSetting and ImportSet create from ioaDvr while it is
 * still null. The public setters then commit with UpdateDvrSettings unless the caller passes
 * AUTO_UPDATE_OFF. Each Set…Data helper first reads the current values with the matching Get
 * method, skips scalar items that read back as UnSupport, and checks requested function IDs
 * against per-mode allow lists built from ModelName. The ResultCode-returning methods log failures
 * through Logger and report them as codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using OlyAudComLib;

namespace DSS.DeviceOperation
{
    public partial class SystemInformationSinceVer3 : IDisposable
    {
        /// <summary>
        /// Stages the requested function button configuration into settings and returns true only
        /// when every check and write succeeded. Each property sits in its own try block, so one
        /// failing COM write is logged and flagged without stopping the rest. isError collects
        /// these failures, and the caller sees a single false. This method does not call
        /// UpdateDvrSettings itself.
        /// </summary>
        private bool SetFunctionButtonSettingData(IOADvrSettings3 settings, FunctionButtonSetting functionButton)
        {
            // mb tags every Logger.LogError call below with this method.
            MethodBase mb = MethodBase.GetCurrentMethod();
            // Set by any failed check or write below and never cleared, so one failure anywhere
            // makes the method return false.
            bool isError = false;

            // Check current device setting
            FunctionButtonSetting current;
            // The current read only tells which items the device supports. If the read fails, the
            // method returns before any write, so nothing is staged.
            ResultCode resCode = GetFunctionButtonSetting(out current);
            if (resCode != ResultCode.SUCCESS)
            {
                // The ResultCode name is logged so the read failure can be told apart from later
                // write failures.
                Logger.LogError(mb, "Error GetFunctionButtonSetting()=[{0}]", resCode.ToString());
                return false;
            }

            // SliderType
            try
            {
                // A setting reported as UnSupport is skipped instead of written, so a model that
                // lacks the item never receives this property and no error is raised for it.
                if (current.slideButtonTypeSetting != SliderType.UnSupport)
                {
                    // The slider type needs FunctionButtonSetting.ToOaSliderTypes, while the lock
                    // and rec-mode values below are cast straight to byte. For those casts, the
                    // LockSetting and RecButtonMode numbers must match the bytes the SDK expects.
                    settings.Advanced_FunctionButton_SliderType = FunctionButtonSetting.ToOaSliderTypes(functionButton.slideButtonTypeSetting);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // SliderTypeLock
            try
            {
                if (current.slideButtonTypeLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_FunctionButton_SliderType_Lock = (byte)functionButton.slideButtonTypeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // Advanced_FunctionButton_RecButtonMode
            try
            {
                // Uses the same supported-only rule as the slider items.
                if (current.recButtonModeSetting != RecButtonMode.UnSupport)
                {
                    settings.Advanced_FunctionButton_RecButtonMode = (byte)functionButton.recButtonModeSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // Advanced_FunctionButton_RecButtonMode_Lock
            try
            {
                if (current.recButtonModeLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_FunctionButton_RecButtonMode_Lock = (byte)functionButton.recButtonModeLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // Advanced_FunctionButton_Function
            ushort buttonCount = dvrCapabilities.Advanced_FunctionButton_ButtonCount;
            try
            {
                // The lock for the whole button list is staged before the per-mode lists and does
                // not depend on their validity.
                if (current.functionButtonListLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_FunctionButton_Function_Lock = (byte)functionButton.functionButtonListLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // An input list longer than the device's button count is flagged as an error, but the
            // loops below still write its first buttonCount entries. For example, with buttonCount
            // 4 and six button IDs, entries 0 to 3 are staged and the method still returns false.
            if (functionButton.buttonIDList.Length > buttonCount) { isError = true; }
            if (functionButton.functionAtNewModeList.Length > buttonCount) { isError = true; }
            FunctionID[] NewModeFunctionList = null;
            // ModelName must not be null. The builder calls Equals on it, and this call sits
            // outside the try blocks.
            GetEnableFunctionIDListAtNewMode(out NewModeFunctionList, this.ModelName);
            try
            {
                // Entries are paired by index: buttonIDList[i] is the button that receives
                // functionAtNewModeList[i]. A function missing from the model's New-mode allow
                // list is skipped and flagged, and later entries are still processed. If
                // buttonIDList is shorter than the function list, indexing it throws, the catch
                // flags the error, and the remaining entries of this mode are not written.
                for (int i = 0; i < buttonCount && i < functionButton.functionAtNewModeList.Length ; ++i)
                {
                    if (!IsFunctionForList(functionButton.functionAtNewModeList[i], NewModeFunctionList))
                    {
                        isError = true;
                        continue;
                    }
                    ButtonID button = functionButton.buttonIDList[i];
                    FunctionID function = functionButton.functionAtNewModeList[i];
                    SetFunctionID(settings, button, function, oaFunctionButtonMode.oaFunctionButtonModeNew);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            if (functionButton.functionAtStopModeList.Length > buttonCount) { isError = true; }
            FunctionID[] StopModeFunctionList = null;
            GetEnableFunctionIDListAtStopMode(out StopModeFunctionList, this.ModelName);
            try
            {
                // Stop mode uses the same pairing and checks entries against its own allow list.
                // In every mode, buttonIDList supplies the buttons.
                for (int i = 0; i < buttonCount && i < functionButton.functionAtStopModeList.Length; ++i)
                {
                    if (!IsFunctionForList(functionButton.functionAtStopModeList[i], StopModeFunctionList))
                    {
                        isError = true;
                        continue;
                    }
                    ButtonID button = functionButton.buttonIDList[i];
                    FunctionID function = functionButton.functionAtStopModeList[i];
                    SetFunctionID(settings, button, function, oaFunctionButtonMode.oaFunctionButtonModeStop);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            if (functionButton.functionAtListModeList.Length > buttonCount) { isError = true; }
            // List-mode functions are written only for DS9500. For other models, the length check
            // above still runs, but the list itself is ignored.
            if (this.ModelName == DeviceName.DS9500)
            {
                FunctionID[] ListModeFunctionList = null;
                GetEnableFunctionIDListAtListMode(out ListModeFunctionList, this.ModelName);
                try
                {
                    for (int i = 0; i < buttonCount && i < functionButton.functionAtListModeList.Length; ++i)
                    {
                        if (!IsFunctionForList(functionButton.functionAtListModeList[i], ListModeFunctionList))
                        {
                            isError = true;
                            continue;
                        }
                        ButtonID button = functionButton.buttonIDList[i];
                        FunctionID function = functionButton.functionAtListModeList[i];
                        SetFunctionID(settings, button, function, oaFunctionButtonMode.oaFunctionButtonModeList);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(mb, ex);
                    isError = true;
                }
            }

            if (functionButton.functionAtRecModeList.Length > buttonCount) { isError = true; }
            FunctionID[] RecModeFunctionList = null;
            GetEnableFunctionIDListAtRecMode(out RecModeFunctionList, this.ModelName);
            try
            {
                // Rec mode has the smallest allow list. For a DS9500 it holds only Disable,
                // IndexButton and VerbalButton, so a DisplayButton entry there is rejected and
                // flagged.
                for (int i = 0; i < buttonCount && i < functionButton.functionAtRecModeList.Length; ++i)
                {
                    if (!IsFunctionForList(functionButton.functionAtRecModeList[i], RecModeFunctionList))
                    {
                        isError = true;
                        continue;
                    }
                    ButtonID button = functionButton.buttonIDList[i];
                    FunctionID function = functionButton.functionAtRecModeList[i];
                    SetFunctionID(settings, button, function, oaFunctionButtonMode.oaFunctionButtonModeRec);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            if (functionButton.functionAtPlayModeList.Length > buttonCount) { isError = true; }
            FunctionID[] PlayModeFunctionList = null;
            GetEnableFunctionIDListAtPlayMode(out PlayModeFunctionList, this.ModelName);
            try
            {
                // Play mode is processed last. A failure here leaves the earlier modes staged in
                // settings.
                for (int i = 0; i < buttonCount && i < functionButton.functionAtPlayModeList.Length; ++i)
                {
                    if (!IsFunctionForList(functionButton.functionAtPlayModeList[i], PlayModeFunctionList))
                    {
                        isError = true;
                        continue;
                    }
                    ButtonID button = functionButton.buttonIDList[i];
                    FunctionID function = functionButton.functionAtPlayModeList[i];
                    SetFunctionID(settings, button, function, oaFunctionButtonMode.oaFunctionButtonModePlay);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // Returns true only when nothing above set isError. Writes that succeeded stay staged
            // either way.
            if (isError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set FunctionButtonEntry data to IOADvrSetting
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="button"></param>
        /// <param name="function"></param>
        /// <param name="mode"></param>
        private void SetFunctionID(IOADvrSettings3 settings, ButtonID button, FunctionID function, oaFunctionButtonMode mode)
        {
            // Converts one button/function pair to SDK types and stages it for the given mode. The
            // ButtonID is cast directly to oaButtonID, so the two enums must share numeric values.
            // The function goes through FunctionButtonSetting.ToOaDvrFunctionID instead. The catch
            // only rethrows, so any failure reaches the caller's try block, which logs and flags
            // it.
            try
            {
                if (function == FunctionID.UnSupport)
                {
                    // If the value is UnSupport, you don't change the function button setting.
                    return;
                }
                oaButtonID oabutton = (oaButtonID)button;
                oaDvrFunctionID oafunction = FunctionButtonSetting.ToOaDvrFunctionID(function);
                settings.set_Advanced_FunctionButton_Function(oabutton, mode, oafunction);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Judging whether id is included in the idList
        /// </summary>
        /// <param name="id"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        public bool IsFunctionForList(FunctionID id, FunctionID[] idList)
        {
            // A null allow list rejects every ID. The search is linear and stops at the first
            // match, so duplicates in the list change nothing.
            if (idList == null) { return false; }

            bool result = false;
            for (uint i = 0; i < idList.Length; ++i)
            {
                if (id == idList[i])
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd by NewMode
        /// </summary>
        /// <param name="functionIDList"></param>
        public void GetEnableFunctionIDListAtNewMode(out FunctionID[] functionIDList)
        {
            // Public form that passes the connected model's ModelName as the device name.
            GetEnableFunctionIDListAtNewMode(out functionIDList, this.ModelName);
        }

        /// <summary>
        /// Builds the New-mode allow list: seven functions every model gets, plus model-specific
        /// additions. For example, DS3400 gets the seven plus Menu (8 entries), and DS5500 gets
        /// FolderCopy and AllCopy (9). DS9500 gets FolderCopy, AllCopy, Wifi, MicMode and List
        /// (12). An unrecognized name yields just the seven.
        /// </summary>
        private void GetEnableFunctionIDListAtNewMode(out FunctionID[] functionIDList, string deviceName)
        {
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.Disable);
            tmp.Add(FunctionID.FolderButton);
            tmp.Add(FunctionID.PriorityMode);
            tmp.Add(FunctionID.RecordingMode);
            tmp.Add(FunctionID.MicSenceMode);
            tmp.Add(FunctionID.VCVAMode);
            tmp.Add(FunctionID.Information);

            // Each model test is a separate if, not else-if, so one model can collect items from
            // several groups.
            if (deviceName.Equals(DeviceName.DS3400))
            {
                tmp.Add(FunctionID.Menu);
            }
            if (deviceName.Equals(DeviceName.DS5500) || deviceName.Equals(DeviceName.DS3500) ||
                deviceName.Equals(DeviceName.DS9000) || deviceName.Equals(DeviceName.DS9100) ||
                deviceName.Equals(DeviceName.DS9500) || deviceName.Equals(DeviceName.DS9600) ||
                deviceName.Equals(DeviceName.DS7000))
            {
                tmp.Add(FunctionID.FolderCopy);
                tmp.Add(FunctionID.AllCopy);
            }

            if (deviceName.Equals(DeviceName.DS3500) || deviceName.Equals(DeviceName.DS9000) ||
                deviceName.Equals(DeviceName.DS9100) || deviceName.Equals(DeviceName.DS9500) ||
                deviceName.Equals(DeviceName.DS9600) ||
                deviceName.Equals(DeviceName.DS7000))
            {
                tmp.Add(FunctionID.Wifi);
            }

            if (deviceName.Equals(DeviceName.DS9000) || deviceName.Equals(DeviceName.DS9100) || 
                deviceName.Equals(DeviceName.DS9600) || deviceName.Equals(DeviceName.DS9500))
            {
                tmp.Add(FunctionID.MicMode);
            }

            if (deviceName.Equals(DeviceName.DS9500))
            {
                tmp.Add(FunctionID.List);
            }

            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd by StopMode
        /// </summary>
        /// <param name="functionIDList"></param>
        public void GetEnableFunctionIDListAtStopMode(out FunctionID[] functionIDList)
        {
            GetEnableFunctionIDListAtStopMode(out functionIDList, this.ModelName);
        }

        /// <summary>
        /// Stop-mode allow list: ten base functions, then the model groups. DS3400 ends with 11
        /// entries by adding Menu. DS5500 ends with 14 by adding IndexButton, FileCopy, FolderCopy
        /// and AllCopy. DS9500 ends with 19: those four plus Wifi, VoiceRecognition, MicMode, List
        /// and Send.
        /// </summary>
        private void GetEnableFunctionIDListAtStopMode(out FunctionID[] functionIDList, string deviceName)
        {
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.Disable);
            tmp.Add(FunctionID.FolderButton);
            tmp.Add(FunctionID.PriorityMode);
            tmp.Add(FunctionID.MicSenceMode);
            tmp.Add(FunctionID.VCVAMode);
            tmp.Add(FunctionID.InsertRecMode);
            tmp.Add(FunctionID.FileLock);
            tmp.Add(FunctionID.PendingButton);
            tmp.Add(FunctionID.NewButton);
            tmp.Add(FunctionID.Information);

            if (deviceName.Equals(DeviceName.DS3400))
            {
                tmp.Add(FunctionID.Menu);
            }
            if (deviceName.Equals(DeviceName.DS5500) || deviceName.Equals(DeviceName.DS3500) ||
                deviceName.Equals(DeviceName.DS9000) || deviceName.Equals(DeviceName.DS9100) ||
                deviceName.Equals(DeviceName.DS9500) || deviceName.Equals(DeviceName.DS9600) ||
                deviceName.Equals(DeviceName.DS7000))
            {
                tmp.Add(FunctionID.IndexButton);
                tmp.Add(FunctionID.FileCopy);
                tmp.Add(FunctionID.FolderCopy);
                tmp.Add(FunctionID.AllCopy);
            }

            if (deviceName.Equals(DeviceName.DS3500) || deviceName.Equals(DeviceName.DS9000) ||
                deviceName.Equals(DeviceName.DS9100) || deviceName.Equals(DeviceName.DS9500) ||
                deviceName.Equals(DeviceName.DS9600) || deviceName.Equals(DeviceName.DS7000))
            {
                tmp.Add(FunctionID.Wifi);
                tmp.Add(FunctionID.VoiceRecognition);
            }

            if (deviceName.Equals(DeviceName.DS9000) || deviceName.Equals(DeviceName.DS9100) ||
                deviceName.Equals(DeviceName.DS9600) || deviceName.Equals(DeviceName.DS9500))
            {
                tmp.Add(FunctionID.MicMode);
            }

            if (deviceName.Equals(DeviceName.DS9500))
            {
                tmp.Add(FunctionID.List);
                tmp.Add(FunctionID.Send);
            }

            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd by ListMode
        /// </summary>
        /// <param name="functionIDList"></param>
        public void GetEnableFunctionIDListAtListMode(out FunctionID[] functionIDList)
        {
            GetEnableFunctionIDListAtListMode(out functionIDList, this.ModelName);
        }

        /// <summary>
        /// The List-mode allow list ignores deviceName and always has the same twelve entries.
        /// SetFunctionButtonSettingData consults it only for DS9500.
        /// </summary>
        private void GetEnableFunctionIDListAtListMode(out FunctionID[] functionIDList, string deviceName)
        {
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.Disable);
            tmp.Add(FunctionID.List);
            tmp.Add(FunctionID.Filter);
            tmp.Add(FunctionID.PriorityMode);
            tmp.Add(FunctionID.Send);
            tmp.Add(FunctionID.Information);
            tmp.Add(FunctionID.PendingButton);

            tmp.Add(FunctionID.FileLock);

            tmp.Add(FunctionID.FileCopy);

            tmp.Add(FunctionID.FolderCopy);
            tmp.Add(FunctionID.AllCopy);

            tmp.Add(FunctionID.VoiceRecognition);
            
            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd by RecMode
        /// </summary>
        /// <param name="functionIDList"></param>
        public void GetEnableFunctionIDListAtRecMode(out FunctionID[] functionIDList)
        {
            GetEnableFunctionIDListAtRecMode(out functionIDList, this.ModelName);
        }

        /// <summary>
        /// Rec-mode allow list: Disable, IndexButton and VerbalButton for every model.
        /// DisplayButton is added for DS3400, DS5000, DS5500 and the literal name "DS5000ID", which
        /// is compared as a plain string rather than a DeviceName member.
        /// </summary>
        private void GetEnableFunctionIDListAtRecMode(out FunctionID[] functionIDList, string deviceName)
        {
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.Disable);
            tmp.Add(FunctionID.IndexButton);
            tmp.Add(FunctionID.VerbalButton);

            if (deviceName.Equals(DeviceName.DS3400) || deviceName.Equals(DeviceName.DS5000) ||
                deviceName.Equals("DS5000ID") || deviceName.Equals(DeviceName.DS5500))
            {
                tmp.Add(FunctionID.DisplayButton);
            }

            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd by PlayMode
        /// </summary>
        /// <param name="functionIDList"></param>
        public void GetEnableFunctionIDListAtPlayMode(out FunctionID[] functionIDList)
        {
            GetEnableFunctionIDListAtPlayMode(out functionIDList, this.ModelName);
        }

        /// <summary>
        /// Play-mode allow list: seven base functions, plus VoiceRecognition (eight entries) for
        /// DS3500, DS9000, DS9100, DS9500, DS9600 and DS7000.
        /// </summary>
        private void GetEnableFunctionIDListAtPlayMode(out FunctionID[] functionIDList, string deviceName)
        {
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.Disable);
            tmp.Add(FunctionID.IndexButton);
            tmp.Add(FunctionID.PriorityMode);
            tmp.Add(FunctionID.InsertRecMode);
            tmp.Add(FunctionID.FileLock);
            tmp.Add(FunctionID.SpeedButton);
            tmp.Add(FunctionID.PendingButton);

            if (deviceName.Equals(DeviceName.DS3500) || deviceName.Equals(DeviceName.DS9000) ||
                deviceName.Equals(DeviceName.DS9100) || deviceName.Equals(DeviceName.DS9500) ||
                deviceName.Equals(DeviceName.DS9600) || deviceName.Equals(DeviceName.DS7000))
            {
                tmp.Add(FunctionID.VoiceRecognition);
            }

            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// Get Foot Pedal Setting
        /// </summary>
        /// <param name="footPedalInfo"></param>
        /// <returns></returns>
        public ResultCode GetFootPedalSetting(out FootPedalSetting footPedalInfo)
        {
            // footPedalInfo is set to null first, so the not-connected return hands back no
            // object. Once the try starts it already holds a new instance. An exception partway
            // therefore leaves the caller a partially filled object alongside
            // ERROR_GENERAL_SDK_EXCEPTION.
            footPedalInfo = null;
            MethodBase mb = MethodBase.GetCurrentMethod();

            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "dvrSettingsForGet == null");
                return ResultCode.ERROR_NOT_CONNECTED_MODEL;
            }

            try
            {
                footPedalInfo = new FootPedalSetting();

                // Each property read is wrapped in a delegate and evaluated inside
                // Device.CatchAudioSdkReturnCode rather than read directly. Raw bytes for the
                // pedal operation, the four pedal functions and the destination go through
                // FootPedalSetting converters. The lock and operation type are cast directly, so
                // their enum values must match the device bytes.
                Func<byte> tmpGetPacketData = delegate { return dvrSettingsForGet.Advanced_HandsFree_FootPedalOperation; };
                byte num = Device.CatchAudioSdkReturnCode(tmpGetPacketData);
                footPedalInfo.footPedalModeSetting = FootPedalSetting.ToFootPedalModeFunctionID(num);

                Func<byte> tmpGetPacketData1 = delegate { return dvrSettingsForGet.Advanced_HandsFree_Lock; };
                footPedalInfo.footPedalModeLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(tmpGetPacketData1);

                Func<byte> tmpGetPacketData2 = delegate { return (byte)dvrSettingsForGet.Advanced_HandsFree_OperationType; };
                footPedalInfo.operationType = (FootSwitchOperationType)Device.CatchAudioSdkReturnCode(tmpGetPacketData2);

                Func<bool> tmpGetPacketData3 = delegate { return dvrSettingsForGet.Advanced_HandsFree_EnableAutoMicMode; };
                footPedalInfo.microphoneMode = (OnOffSetting)Device.CatchAudioSdkReturnCode(tmpGetPacketData3);

                // The FF, Listen, REW and Top functions are read one at a time. Each read passes
                // its hands-free function type, cast to byte, to the indexed getter.
                Func<byte> tmpGetPacketData4 = delegate { return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function((byte)oaHandsFreeFunctionType.oaHandsFreeFunctionTypeFF); };
                num = Device.CatchAudioSdkReturnCode(tmpGetPacketData4);
                footPedalInfo.functionAtFF = FootPedalSetting.ToHandsFreeFunctionID(num);

                Func<byte> tmpGetPacketData5 = delegate { return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function((byte)oaHandsFreeFunctionType.oaHandsFreeFunctionTypeListen); };
                num = Device.CatchAudioSdkReturnCode(tmpGetPacketData5);
                footPedalInfo.functionAtListen = FootPedalSetting.ToHandsFreeFunctionID(num);

                Func<byte> tmpGetPacketData6 = delegate { return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function((byte)oaHandsFreeFunctionType.oaHandsFreeFunctionTypeREW); };
                num = Device.CatchAudioSdkReturnCode(tmpGetPacketData6);
                footPedalInfo.functionAtREW = FootPedalSetting.ToHandsFreeFunctionID(num);

                Func<byte> tmpGetPacketData7 = delegate { return (byte)dvrSettingsForGet.get_Advanced_HandsFree_Function((byte)oaHandsFreeFunctionType.oaHandsFreeFunctionTypeTop); };
                num = Device.CatchAudioSdkReturnCode(tmpGetPacketData7);
                footPedalInfo.functionAtTOP = FootPedalSetting.ToHandsFreeFunctionID(num);

                Func<byte> tmpGetPacketData8 = delegate { return dvrSettingsForGet.Advanced_HandsFree_Destination; };
                num = Device.CatchAudioSdkReturnCode(tmpGetPacketData8);
                // The destination is read last, so a failure on any earlier read leaves
                // DeviceDestination at its default.
                footPedalInfo.DeviceDestination = FootPedalSetting.ToFootPedalModeDestination(num);
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Set Foot Pedal Setting
        /// </summary>
        /// <param name="footPedalInfo"></param>
        /// <param name="option">Select update ver3.0 existing time.</param>
        /// <returns></returns>
        public ResultCode SetFootPedalSetting(FootPedalSetting footPedalInfo, UpdateOption option)
        {
            // Writes are staged on dvrSettingsForSet, which is created from ioaDvr on first use
            // and then reused by later setters.
            MethodBase mb = MethodBase.GetCurrentMethod();

            if (footPedalInfo == null)
            {
                Logger.LogError(mb, "footPedalInfo == null");
                return ResultCode.ERROR_INVALID_PARAMETER;
            }

            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.ERROR_NOT_CONNECTED_MODEL;
                }
            }

            // Despite its name, isError receives SetFootPedalSettingData's result, which is true
            // when every step succeeded.
            bool isError = SetFootPedalSettingData(dvrSettingsForSet, footPedalInfo);

            // With AUTO_UPDATE_OFF, SUCCESS is returned whatever the staging result, and nothing
            // is committed here.
            if (option == UpdateOption.AUTO_UPDATE_OFF)
            {
                // Only use for internal processing.
                return ResultCode.SUCCESS;
            }

            try
            {
                // UpdateDvrSettings runs even when some writes failed, so the items staged
                // successfully are applied. A commit failure takes priority over a write failure
                // in the returned code.
                UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_AUDIOSDK_SETTINGS_APPLY_FAILED;
            }

            // Reached only after a successful commit. A false staging result is reported here as
            // ERROR_WRITE_DATA.
            if (!isError)
            {
                Logger.LogError(mb, "setData == false");
                return ResultCode.ERROR_WRITE_DATA;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Set Foot Pedal data to IOADvrSetting
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="footPedalInfo"></param>
        /// <returns></returns>
        private bool SetFootPedalSettingData(IOADvrSettings3 settings, FootPedalSetting footPedalInfo)
        {
            // Mirrors SetFunctionButtonSettingData for the hands-free settings. It reads the
            // current values, skips UnSupport items, stages each item in its own try, and returns
            // true only if nothing was flagged.
            MethodBase mb = MethodBase.GetCurrentMethod();
            bool isError = false;

            // Check current device setting
            FootPedalSetting current;
            ResultCode resCode = GetFootPedalSetting(out current);
            if (resCode != ResultCode.SUCCESS)
            {
                Logger.LogError(mb, "Error GetFootPedalSetting()=[{0}]", resCode.ToString());
                return false;
            }

            // footPedalModeSetting
            try
            {
                if (current.footPedalModeSetting != FunctionID.UnSupport)
                {
                    // The requested mode goes through ToOaFootPedalOperation and is then cast to
                    // byte for the SDK property.
                    settings.Advanced_HandsFree_FootPedalOperation = (byte)FootPedalSetting.ToOaFootPedalOperation(footPedalInfo.footPedalModeSetting);
                }
            }
            catch (Exception)
            {
                // These first three catches log a fixed message without the exception details.
                Logger.LogError(mb, "setData == false");
                isError = true;
            }

            // footPedalModeLockSetting
            try
            {
                if (current.footPedalModeLockSetting != LockSetting.UnSupport)
                {
                    settings.Advanced_HandsFree_Lock = (byte)footPedalInfo.footPedalModeLockSetting;
                }
            }
            catch (Exception)
            {
                Logger.LogError(mb, "setData == false");
                isError = true;
            }

            // microphoneMode
            try
            {
                if (current.microphoneMode != OnOffSetting.UnSupport)
                {
                    // Only On maps to true. Off, and any other value such as UnSupport, stages
                    // false.
                    settings.Advanced_HandsFree_EnableAutoMicMode = footPedalInfo.microphoneMode == OnOffSetting.On ? true : false;
                }
            }
            catch (Exception)
            {
                Logger.LogError(mb, "setData == false");
                isError = true;
            }

            // operationType
            bool tet = false;
            try
            {
                // Unlike the other items, support for the operation type is tested by reading
                // settings itself rather than current. When that read returns 0xFA, nothing is
                // written and tet stays false. Otherwise the requested operationType is cast to
                // byte and staged, and tet becomes true.
                Func<byte> tmpGetPacketData2 = delegate { return (byte)settings.Advanced_HandsFree_OperationType; };
                // If there is no model, there is no footswitch too.
                // Therefore, you cannot set the value of the property.
                if (Device.CatchAudioSdkReturnCode(tmpGetPacketData2) != 0xFA) 
                {
                    settings.Advanced_HandsFree_OperationType = (byte)footPedalInfo.operationType;
                    tet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            FunctionID[] FootPedalFunctionList = null;
            // tet picks the pedal allow list. When it is true, FootSWInsertButton,
            // FootSWIndexButton, FootSWPriorityButton and FootSWEofBofButton become valid for
            // every pedal slot. For example, functionAtFF = FootSWIndexButton is accepted only
            // when the operation type was written above; otherwise it is rejected and flagged.
            GetEnableFunctionIDListForFootPedal(out FootPedalFunctionList, tet);

            // functionAtFF
            try
            {
                // Each pedal slot is written only if the device reports it supported and the
                // requested function is in the allow list. An invalid function is flagged without
                // a log entry, and that slot is left unchanged.
                if (current.functionAtFF != FunctionID.UnSupport)
                {
                    if (!IsFunctionForList(footPedalInfo.functionAtFF, FootPedalFunctionList))
                    {
                        isError = true;
                    }
                    else
                    {
                        // The slot is addressed by oaButtonID, and the function is converted with
                        // ToOaHandsFreeFunctionID before staging.
                        settings.set_Advanced_HandsFree_Function(oaButtonID.oaButtonIDHandsFreeFF, FootPedalSetting.ToOaHandsFreeFunctionID(footPedalInfo.functionAtFF));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // functionAtListen
            try
            {
                if (current.functionAtListen != FunctionID.UnSupport)
                {
                    if (!IsFunctionForList(footPedalInfo.functionAtListen, FootPedalFunctionList))
                    {
                        isError = true;
                    }
                    else
                    {
                        settings.set_Advanced_HandsFree_Function(oaButtonID.oaButtonIDHandsFreeListen, FootPedalSetting.ToOaHandsFreeFunctionID(footPedalInfo.functionAtListen));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }


            // functionAtREW
            try
            {
                if (current.functionAtREW != FunctionID.UnSupport)
                {
                    if (!IsFunctionForList(footPedalInfo.functionAtREW, FootPedalFunctionList))
                    {
                        isError = true;
                    }
                    else
                    {
                        settings.set_Advanced_HandsFree_Function(oaButtonID.oaButtonIDHandsFreeREW, FootPedalSetting.ToOaHandsFreeFunctionID(footPedalInfo.functionAtREW));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // functionAtTOP
            try
            {
                // TOP is the last slot. Failures in earlier slots do not stop it from being
                // staged.
                if (current.functionAtTOP != FunctionID.UnSupport)
                {
                    if (!IsFunctionForList(footPedalInfo.functionAtTOP, FootPedalFunctionList))
                    {
                        isError = true;
                    }
                    else
                    {
                        settings.set_Advanced_HandsFree_Function(oaButtonID.oaButtonIDHandsFreeTOP, FootPedalSetting.ToOaHandsFreeFunctionID(footPedalInfo.functionAtTOP));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            if (isError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get FunctionIDList EnableSettingd for FootPedal
        /// </summary>
        /// <param name="functionIDList"></param>
        private void GetEnableFunctionIDListForFootPedal(out FunctionID[] functionIDList, bool isDS7000Series)
        {
            // Seven pedal functions are valid everywhere, and isDS7000Series adds four more for a
            // total of 11. The only caller passes whether the operation type could be written, not
            // the result of a model name test.
            List<FunctionID> tmp = new List<FunctionID>();
            tmp.Add(FunctionID.FootSWRevButton);
            tmp.Add(FunctionID.FootSWPlayButton);
            tmp.Add(FunctionID.FootSWFfButton);
            tmp.Add(FunctionID.FootSWRecButton);
            tmp.Add(FunctionID.FootSWStopButton);
            tmp.Add(FunctionID.FootSWNewButton);
            tmp.Add(FunctionID.FootSWButtonDisable);

            if (isDS7000Series)
            {
                tmp.Add(FunctionID.FootSWInsertButton);
                tmp.Add(FunctionID.FootSWIndexButton);
                tmp.Add(FunctionID.FootSWPriorityButton);
                tmp.Add(FunctionID.FootSWEofBofButton);
            }

            functionIDList = tmp.ToArray();
        }

        /// <summary>
        /// for GetFootPedalSettingData
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static EnableSetting ToEnableSetting(byte value)
        {
            // Maps a raw byte: 0x00 to Disable, 0x01 to Enable, and every other value, such as
            // 0x02 or 0xFF, to UnSupport.
            switch (value)
            {
                case 0x00:
                    return EnableSetting.Disable;

                case 0x01:
                    return EnableSetting.Enable;

                default:
                    return EnableSetting.UnSupport;
            }
        }

        /// <summary>
        /// for SetFootPedalSettingData
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static bool ToBoolean(EnableSetting value)
        {
            // Converts for writing: only Enable and Disable map to a bool. UnSupport or any other
            // value throws, so unsupported items must be filtered out before calling this.
            switch (value)
            {
                case EnableSetting.Enable:
                    return true;

                case EnableSetting.Disable:
                    return false;

                default:
                    throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        /// <summary>
        /// Export 3.0 ver settings.
        /// </summary>
        /// <param name="exportFileName"></param>
        public ResultCode ExportSet(string exportFileName)
        {
            // Exports from dvrSettingsForSet, the object setters stage into, rather than from
            // dvrSettingsForGet. Unlike the setters, it does not create that object. It returns
            // ERROR_GENERAL_SDK_EXCEPTION if no setter or ImportSet has run yet.
            MethodBase mb = MethodBase.GetCurrentMethod();
            if (this.dvrSettingsForSet == null)
            {
                Logger.LogError(mb, "this.dvrSettings == null");
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }

            try
            {
                this.dvrSettingsForSet.Export(exportFileName);
                return ResultCode.SUCCESS;
            }
            catch (COMException ex)
            {
                // COM failures are translated into a specific ResultCode through
                // AudioDevice.ToResultCode. Any other exception becomes
                // ERROR_GENERAL_SDK_EXCEPTION.
                Logger.LogError(mb, ex);
                return AudioDevice.ToResultCode(ex);
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }
        }

        /// <summary>
        /// Export 3.0 ver settings.
        /// </summary>
        /// <param name="exportFileName"></param>
        public ResultCode Export(string exportFileName)
        {
            // Same as ExportSet, but exports from the read-side object dvrSettingsForGet. When
            // that object is missing, the error is ERROR_GENERAL_SDK_EXCEPTION, not the
            // ERROR_NOT_CONNECTED_MODEL the getters return.
            MethodBase mb = MethodBase.GetCurrentMethod();
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "this.dvrSettings == null");
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }

            try
            {
                this.dvrSettingsForGet.Export(exportFileName);
                return ResultCode.SUCCESS;
            }
            catch (COMException ex)
            {
                Logger.LogError(mb, ex);
                return AudioDevice.ToResultCode(ex);
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }
        }



        #region Import
        /// <summary>
        /// Import 3.0 ver settings.
        /// </summary>
        /// <param name="importFileName"></param>
        public ResultCode ImportSet(string importFileName)
        {
            // Imports into dvrSettingsForSet, creating it from ioaDvr first if needed, as the
            // setters do. No UpdateDvrSettings call follows here.
            MethodBase mb = MethodBase.GetCurrentMethod();
            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.ERROR_NOT_CONNECTED_MODEL;
                }
            }

            try
            {
                this.dvrSettingsForSet.Import(importFileName);
                return ResultCode.SUCCESS;
            }
            catch (COMException ex)
            {
                Logger.LogError(mb, ex);
                return AudioDevice.ToResultCode(ex);
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }
        }
        
        /// <summary>
        /// Import 3.0 ver settings.
        /// </summary>
        /// <param name="importFileName"></param>
        public ResultCode Import(string importFileName)
        {
            // Imports into the read-side object instead. Unlike ImportSet, it does not create a
            // missing object.
            MethodBase mb = MethodBase.GetCurrentMethod();
            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "this.dvrSettings == null");
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }

            try
            {
                this.dvrSettingsForGet.Import(importFileName);
                return ResultCode.SUCCESS;
            }
            catch (COMException ex)
            {
                Logger.LogError(mb, ex);
                return AudioDevice.ToResultCode(ex);
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }
        }
        #endregion
        /// <summary>
        /// Reset 3.0ver DVR Setting
        /// </summary>
        public ResultCode Reset()
        {
            // Resets through dvrSettingsForGet. There is no COMException branch here, so every
            // failure, COM or not, is reported as ERROR_GENERAL_SDK_EXCEPTION.
            MethodBase mb = MethodBase.GetCurrentMethod();

            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "this.dvrSettings == null");
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }

            try
            {
                this.dvrSettingsForGet.Reset();
                return ResultCode.SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_GENERAL_SDK_EXCEPTION;
            }
        }

        /// <summary>
        /// Get Basic Email Address Setting
        /// </summary>
        /// <param name="basicEmail"></param>
        /// <returns></returns>
        public ResultCode GetBasicEmailSetting(out BasicEmail basicEmail)
        {
            // basicEmail is null on the not-connected return. Once the try starts it holds a new
            // object, so a read failure returns ERROR_READ_DATA together with whatever authors
            // were already added.
            basicEmail = null;
            MethodBase mb = MethodBase.GetCurrentMethod();

            if (this.dvrSettingsForGet == null)
            {
                Logger.LogError(mb, "dvrSettingsForGet == null");
                return ResultCode.ERROR_NOT_CONNECTED_MODEL;
            }

            try
            {
                basicEmail = new BasicEmail();

                // MailLock
                Func<byte> dGet = delegate { return (byte)this.dvrSettingsForGet.Menu_Mail_Lock; };
                // The mail lock byte is cast straight to LockSetting, so its values must match the
                // device bytes.
                basicEmail.basicMailLockSetting = (LockSetting)Device.CatchAudioSdkReturnCode(dGet);

                ushort activeAuthorNo = this.dvrSettingsForGet.Advanced_AuthorList_ActiveEntryNo;

                AuthorMailList mailNoList = new AuthorMailList();
                // The first map entry is read and keyed with
                // MailParams.AUTHORNO_FOR_INACTIVE_AUTHOR_LIST, before the per-author entries. Its
                // loop condition calls get_Menu_Mail_AddressBookEntryCount on every pass, so the
                // count is re-read from the COM object each iteration. For example, a count of 3
                // reads addresses 0, 1 and 2 in order, so each MailAddress index matches the
                // device index.
                mailNoList.activeMailProfileNo = this.dvrSettingsForGet.get_Menu_Mail_ActiveMailProfileNo(MailParams.AUTHORNO_FOR_INACTIVE_AUTHOR_LIST);
                for (ushort ainx = 0; ainx < this.dvrSettingsForGet.get_Menu_Mail_AddressBookEntryCount(MailParams.AUTHORNO_FOR_INACTIVE_AUTHOR_LIST); ++ainx)
                {
                    mailNoList.MailAddress.Add(this.dvrSettingsForGet.get_Menu_Mail_MailAddress(MailParams.AUTHORNO_FOR_INACTIVE_AUTHOR_LIST, ainx));
                }
                basicEmail.authorMailList.Add(MailParams.AUTHORNO_FOR_INACTIVE_AUTHOR_LIST, mailNoList);

                // Authors are keyed by their 0-based position in the author list, from 0 to
                // Advanced_AuthorList_CurrentEntryCount − 1. An author with an empty address book
                // still gets an entry with an empty MailAddress list.
                for (ushort ainx = 0; ainx < this.dvrSettingsForGet.Advanced_AuthorList_CurrentEntryCount; ++ainx)
                {
                    AuthorMailList mailNoList2 = new AuthorMailList();
                    mailNoList2.activeMailProfileNo = this.dvrSettingsForGet.get_Menu_Mail_ActiveMailProfileNo(ainx);
                    for (ushort minx = 0; minx < this.dvrSettingsForGet.get_Menu_Mail_AddressBookEntryCount(ainx); ++minx)
                    {
                        mailNoList2.MailAddress.Add(this.dvrSettingsForGet.get_Menu_Mail_MailAddress(ainx, minx));
                    }
                    basicEmail.authorMailList.Add(ainx, mailNoList2);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_READ_DATA;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Set Basic Email Address Setting
        /// </summary>
        /// <param name="basicEmail"></param>
        /// <param name="option">Select update ver3.0 existing time.</param>
        /// <returns></returns>
        public ResultCode SetBasicEmailSetting(BasicEmail basicEmail, UpdateOption option)
        {
            // Follows the same flow as SetFootPedalSetting: reject null input, create
            // dvrSettingsForSet on first use, stage, then commit unless AUTO_UPDATE_OFF is passed.
            MethodBase mb = MethodBase.GetCurrentMethod();

            if (basicEmail == null)
            {
                Logger.LogError(mb, "basicEmail == null");
                return ResultCode.ERROR_INVALID_PARAMETER;
            }

            if (this.dvrSettingsForSet == null)
            {
                this.dvrSettingsForSet = Device.GetIOADvrSettings(ioaDvr);
                if (this.dvrSettingsForSet == null)
                {
                    Logger.LogError(mb, "this.dvrSettingsForSet == null");
                    return ResultCode.ERROR_NOT_CONNECTED_MODEL;
                }
            }

            // As in SetFootPedalSetting, isError is true when staging succeeded, and a false value
            // becomes ERROR_WRITE_DATA only after a successful commit.
            bool isError = SetBasicEmailSettingData(dvrSettingsForSet, basicEmail);
            if (option == UpdateOption.AUTO_UPDATE_OFF)
            {
                // Only use for internal processing.
                return ResultCode.SUCCESS;
            }

            try
            {
                UpdateDvrSettings();
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                return ResultCode.ERROR_AUDIOSDK_SETTINGS_APPLY_FAILED;
            }

            if (!isError)
            {
                Logger.LogError(mb, "setData == false");
                return ResultCode.ERROR_WRITE_DATA;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Set Basic Email Address data to IOADvrSetting
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="basicEmail"></param>
        /// <returns></returns>
        private bool SetBasicEmailSettingData(IOADvrSettings3 settings, BasicEmail basicEmail)
        {
            // The current read only shows whether the mail lock is supported. The author map is
            // written without a support check.
            MethodBase mb = MethodBase.GetCurrentMethod();

            // Check current device setting
            BasicEmail current;
            ResultCode resCode = GetBasicEmailSetting(out current);
            if (resCode != ResultCode.SUCCESS)
            {
                Logger.LogError(mb, "Error GetBasicEmailSetting()=[{0}]", resCode.ToString());
                return false;
            }

            bool isError = false;

            // basicMailLockSetting
            try
            {
                if (current.basicMailLockSetting != LockSetting.UnSupport)
                {
                    // The lock is cast straight to byte, mirroring the direct cast used when
                    // reading it.
                    settings.Menu_Mail_Lock = (byte)basicEmail.basicMailLockSetting;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            // authorMailList
            try
            {
                // One try covers every author, so the first failing author stops the loop and
                // later authors are not written. Authors already processed stay staged. Each key
                // selects the author on the device, so keys must follow the numbering
                // GetBasicEmailSetting produces.
                foreach (KeyValuePair<ushort, AuthorMailList> pair in basicEmail.authorMailList)
                {
                    // A profile number that does not fit a ushort makes Convert.ToUInt16 throw.
                    // The catch below turns that into a false result.
                    settings.set_Menu_Mail_ActiveMailProfileNo(pair.Key, Convert.ToUInt16(pair.Value.activeMailProfileNo));
                    int entryCount = settings.get_Menu_Mail_AddressBookEntryCount(pair.Key);
                    for (ushort indx = 0; indx < entryCount; ++indx)
                    {
                        settings.set_Menu_Mail_MailAddress(pair.Key, 0, "");
                    }
                    // Addresses are staged at indexes 0 to Count − 1 in list order. An empty list
                    // writes none.
                    for (ushort indx = 0; indx < pair.Value.MailAddress.Count; ++indx)
                    {
                        settings.set_Menu_Mail_MailAddress(pair.Key, indx, pair.Value.MailAddress[indx]);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mb, ex);
                isError = true;
            }

            if (isError)
            {
                return false;
            }

            return true;
        }
    }
}
