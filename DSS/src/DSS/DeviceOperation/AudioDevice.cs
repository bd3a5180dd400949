/*
 * Wraps a COM audio device object from OlyAudComLib and exposes microphone-sensitivity and LED
 * operations that report a ResultCode instead of throwing. Each public operation follows the same
 * path: reject a null device, test the needed bits in the supportInfo capability mask, branch on
 * the type the device reports (DVR or RM) and cast the COM object to that interface, then read or
 * write a property inside a try block whose exceptions are logged and turned into a result code.
 * Private helpers translate between the library's enums and this program's enums. The
 * recorder-microphone LED methods all funnel through one shared setter that also checks the LED
 * control mode, and removal reference counting is delegated to an ObjectExclusion instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using OlyAudComLib;
using DSS.DeviceOperation;

namespace DSS.DeviceOperation
{
    public class AudioDevice
    {
        /// <summary>
        /// COM device handle that every operation acts on. The constructor does not check it, so
        /// each operation tests it first and returns the NullReferenceException result code when it
        /// is null.
        /// </summary>
        private IOADevice ioaDevice;
        /// <summary>
        /// Program-level device kind. Only SetMicSense reads it, to restrict close-talk sensitivity
        /// on the MinozaDirectrec kind.
        /// </summary>
        private DeviceTypeKind deviceType;
        /// <summary>
        /// Capability bit mask. A feature counts as supported only when every bit of its flag is
        /// set, tested as (supportInfo &amp; flag) == flag, so a flag made of several bits fails if
        /// any one of them is missing.
        /// </summary>
        private SupportAudioFunction supportInfo;
        /// <summary>
        /// Each AudioDevice owns its own ObjectExclusion. CanRemove, IncrementRef and DecrementRef
        /// only forward to it and return its results unchanged.
        /// </summary>
        private ObjectExclusion objectexclusion = new ObjectExclusion();

        /// <summary>
        /// Stores the arguments without validation; a null device is accepted and is handled
        /// separately by each call.
        /// </summary>
        internal AudioDevice(IOADevice ioaDevice, DeviceTypeKind type, SupportAudioFunction support)
        {
            this.ioaDevice = ioaDevice;
            this.deviceType = type;
            this.supportInfo = support;
        }

        internal bool CanRemove()
        {
            return this.objectexclusion.CanRemove();
        }

        internal int IncrementRef()
        {
            return this.objectexclusion.IncrementRef();
        }

        internal int DecrementRef()
        {
            return this.objectexclusion.DecrementRef();
        }

        #region public ResultCode GetMicSense(out AudioRecSense micSense)
        /// <summary>
        /// Reads the sensitivity as a byte through Device.CatchAudioSdkReturnCode and maps it with
        /// ToAudioRecSense. The RM overload below does the same on the other interface.
        /// </summary>
        private static AudioRecSense GetMicrophoneSensitivity(IOADvrDevice dvr)
        {
            return ToAudioRecSense(Device.CatchAudioSdkReturnCode(() => { return (byte)dvr.MicrophoneSensitivity; }));
        }

        private static AudioRecSense GetMicrophoneSensitivity(IOARmDevice recMic)
        {
            return ToAudioRecSense(Device.CatchAudioSdkReturnCode(() => { return (byte)recMic.MicrophoneSensitivity; }));
        }

        /// <summary>
        /// Returns the raw LED control mode byte. Callers cast it to LEDControlMode, so they rely
        /// on the numeric values of the two enums lining up.
        /// </summary>
        private static byte GetLEDControlMode(IOADvrDevice dvr)
        {
            return Device.CatchAudioSdkReturnCode(() => { return (byte)dvr.LEDControlMode; });
        }

        private static byte GetLEDControlMode(IOARmDevice recMic)
        {
            return Device.CatchAudioSdkReturnCode(() => { return (byte)recMic.LEDControlMode; });
        }

        /// <summary>
        /// micSense is set to Unknown first, so every early return leaves the out value defined.
        /// Unlike the setters, this method reports an exception as ResultCode.COMException rather
        /// than ExceptionOccurred.
        /// </summary>
        public ResultCode GetMicSense(out AudioRecSense micSense)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            micSense = AudioRecSense.Unknown;
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            try
            {
                // This capability test sits inside the try but only returns NotSupportedException.
                // It requires the MicSenseDefault bits, the same gate that SetMicSense uses.
                if ((SupportAudioFunction.MicSenseDefault != (supportInfo & SupportAudioFunction.MicSenseDefault)))
                {
                    return (ResultCode)AudioUnitResultCode.NotSupportedException;
                }

                // The cast to IOADvrDevice or IOARmDevice is chosen from the type the COM object
                // itself reports, not from the deviceType field.
                if (ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDVR)
                {
                    IOADvrDevice dvr = (IOADvrDevice)ioaDevice;
                    micSense = GetMicrophoneSensitivity(dvr);
                }
                else if (ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeRM)
                {
                    IOARmDevice recMic = (IOARmDevice)ioaDevice;
                    micSense = GetMicrophoneSensitivity(recMic);
                }
                else
                {
                    // Any type other than DVR or RM is logged, and the method returns with
                    // micSense still Unknown.
                    Logger.LogError(methodInfo, "Invalid DeviceType=[{0}]", ioaDevice.DeviceType.ToString());
                    return (ResultCode)AudioUnitResultCode.NullReferenceException;
                }

            return ResultCode.SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.LogError(methodInfo, ex);
                return ResultCode.COMException;
            }
        }

        /// <summary>
        /// Maps the library's sensitivity byte to AudioRecSense. The library values VoiceReco and
        /// CloseTalk both collapse into VoiceRecognitionOrCloseTalk, so reading it back loses which
        /// of the two the device held. A byte matching no listed value yields UnSupport, which
        /// stays distinct from the device's own Unknown value.
        /// </summary>
        private static AudioRecSense ToAudioRecSense(byte value)
        {
            switch (value)
            {
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityDictation:
                    return AudioRecSense.Dictation;
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityConference:
                    return AudioRecSense.Conference;
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityVariable:
                    return AudioRecSense.Variable;
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityVoiceReco:
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityCloseTalk:
                    return AudioRecSense.VoiceRecognitionOrCloseTalk;
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityLecture:
                    return AudioRecSense.Lecture;
                case (byte)oaMicrophoneSensitivity.oaMicrophoneSensitivityUnknown:
                    return AudioRecSense.Unknown;
                default:
                    return AudioRecSense.UnSupport;
            }

        }
        #endregion

        #region public ResultCode SetMicSense(AudioRecSense micSense)

        /// <summary>
        /// Checks run in order: null device, MicSenseDefault capability, the MinozaDirectrec
        /// close-talk rule, then the write. The first three return before any COM call. Anything
        /// thrown during the write is logged and returned as ExceptionOccurred, including the
        /// exceptions ToOaMicrophoneSensitivity raises for a value it cannot map.
        /// </summary>
        public ResultCode SetMicSense(AudioRecSense micSense)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            if ((SupportAudioFunction.MicSenseDefault != (this.supportInfo & SupportAudioFunction.MicSenseDefault)))
            {
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            // Close-talk or voice recognition sensitivity is refused only for the
            // MinozaDirectrec kind without the MicSenseVoiceRecog flag. Other device kinds pass
            // this check and go on to the device-type mapping.
            if ((DeviceTypeKind.MinozaDirectrec == this.deviceType)
                && (SupportAudioFunction.MicSenseVoiceRecog != (this.supportInfo & SupportAudioFunction.MicSenseVoiceRecog))
                && (AudioRecSense.VoiceRecognitionOrCloseTalk == micSense))
            {
                return (ResultCode)AudioUnitResultCode.InvalidInput;
            }

            try
            {
                // The device type is read once and passed to the mapper, because
                // VoiceRecognitionOrCloseTalk maps to a different library value for each type.
                oaDeviceType ioaDeviceType = ioaDevice.DeviceType;
                if (ioaDeviceType == oaDeviceType.oaDeviceTypeDVR)
                {
                    IOADvrDevice dvr = (IOADvrDevice)ioaDevice;
                    dvr.MicrophoneSensitivity = ToOaMicrophoneSensitivity(micSense, ioaDeviceType);
                }
                else if (ioaDeviceType == oaDeviceType.oaDeviceTypeRM)
                {
                    IOARmDevice recMic = (IOARmDevice)ioaDevice;
                    recMic.MicrophoneSensitivity = ToOaMicrophoneSensitivity(micSense, ioaDeviceType);
                }
                else
                {
                    Logger.LogError(methodInfo, "Invalid DeviceType=[{0}]", ioaDevice.DeviceType.ToString());
                    return (ResultCode)AudioUnitResultCode.NotSupportedException;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(methodInfo, ex);
                return (ResultCode)AudioUnitResultCode.ExceptionOccurred;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Inverse of ToAudioRecSense, with one split: VoiceRecognitionOrCloseTalk becomes
        /// VoiceReco on a DVR and CloseTalk on an RM. It throws for UnSupport and any other
        /// unlisted value; for example, SetMicSense(AudioRecSense.UnSupport) on a DVR throws here,
        /// and the caller returns ExceptionOccurred.
        /// </summary>
        private static oaMicrophoneSensitivity ToOaMicrophoneSensitivity(AudioRecSense value, oaDeviceType deviceType)
        {
            switch (value)
            {
                case AudioRecSense.Dictation:
                    return oaMicrophoneSensitivity.oaMicrophoneSensitivityDictation;
                case AudioRecSense.Conference:
                    return oaMicrophoneSensitivity.oaMicrophoneSensitivityConference;
                case AudioRecSense.Variable:
                    return oaMicrophoneSensitivity.oaMicrophoneSensitivityVariable;
                case AudioRecSense.VoiceRecognitionOrCloseTalk:
                    if (deviceType == oaDeviceType.oaDeviceTypeDVR)
                    {
                        return oaMicrophoneSensitivity.oaMicrophoneSensitivityVoiceReco;
                    }
                    else if (deviceType == oaDeviceType.oaDeviceTypeRM)
                    {
                        return oaMicrophoneSensitivity.oaMicrophoneSensitivityCloseTalk;
                    }
                    // SetMicSense passes only DVR or RM, so this throw is not reached through it.
                    throw new Exception(string.Format("Invalid Device Type=[{0}]", deviceType.ToString()));
                case AudioRecSense.Lecture:
                    return oaMicrophoneSensitivity.oaMicrophoneSensitivityLecture;
                case AudioRecSense.Unknown:
                    return oaMicrophoneSensitivity.oaMicrophoneSensitivityUnknown;
                default:
                    throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
            }
        }
        #endregion

        #region  public ResultCode SetLEDControlMode(LEDControlMode ledMode)

        /// <summary>
        /// Writes the mode to either interface by casting LEDControlMode straight to
        /// oaLEDControlMode, so the two enums must share numeric values. No range check is made
        /// here on ledMode.
        /// </summary>
        public ResultCode SetLEDControlMode(LEDControlMode ledMode)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            if ((SupportAudioFunction.LEDCtrlMode != (this.supportInfo & SupportAudioFunction.LEDCtrlMode)))
            {
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            try
            {


                if (ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDVR)
                {
                    IOADvrDevice dvr = (IOADvrDevice)ioaDevice;
                    dvr.LEDControlMode = (OlyAudComLib.oaLEDControlMode)ledMode;
                }
                else if (ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeRM)
                {
                    IOARmDevice recMic = (IOARmDevice)ioaDevice;
                    recMic.LEDControlMode = (OlyAudComLib.oaLEDControlMode)ledMode;
                }
                else
                {
                    Logger.LogError(methodInfo, "Invalid DeviceType=[{0}]", ioaDevice.DeviceType.ToString());
                    return (ResultCode)AudioUnitResultCode.NotSupportedException;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(methodInfo, ex);
                return (ResultCode)AudioUnitResultCode.ExceptionOccurred;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// Sets the DVR LED colour. It needs both the LEDCtrlMode and DvrLedStatus capabilities and
        /// a DVR device. The type check runs outside the try, while the mode read and the writes
        /// run inside it.
        /// </summary>
        public ResultCode SetLEDSwitchCondition(LEDSwitchCondition ledSwitch)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            if ((SupportAudioFunction.LEDCtrlMode != (this.supportInfo & SupportAudioFunction.LEDCtrlMode))
                || (SupportAudioFunction.DvrLedStatus != (this.supportInfo & SupportAudioFunction.DvrLedStatus)))
            {
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            if (ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeDVR)
            {
                Logger.LogError(methodInfo, "Invalid DeviceType=[{0}]", ioaDevice.DeviceType.ToString());
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            try
            {
                IOADvrDevice dvr = (IOADvrDevice)ioaDevice;
                LEDControlMode ledControlMode = (LEDControlMode)GetLEDControlMode(dvr);
                // UnSupport is compared after casting the raw byte, so it only matches a byte
                // equal to that enum member's numeric value.
                if (ledControlMode == LEDControlMode.UnSupport)
                {
                    Logger.LogError(methodInfo, "UnSupport mode=[{0}]", ledControlMode.ToString());
                    return (ResultCode)AudioUnitResultCode.NotSupportedException;
                }

                // If the device is in Default mode, the colour write is wrapped: switch to Api
                // mode, write the colour, then switch back to Default. In any other mode the
                // colour is written directly and the mode is left as it was. The cast again relies
                // on LEDControlMode and oaLEDControlMode sharing values.
                oaLEDControlMode defaultControl = (oaLEDControlMode)ledControlMode;
                if (oaLEDControlMode.oaLEDControlModeDefault == defaultControl)
                {
                    dvr.LEDControlMode = oaLEDControlMode.oaLEDControlModeApi;
                }
                // ledSwitch is passed by its numeric value as the library colour.
                dvr.LEDColor = (OlyAudComLib.oaLEDColor)ledSwitch;
                if (defaultControl == oaLEDControlMode.oaLEDControlModeDefault)
                {
                    dvr.LEDControlMode = defaultControl;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(methodInfo, ex);
                return (ResultCode)AudioUnitResultCode.ExceptionOccurred;
            }
            return ResultCode.SUCCESS;
        }
        #endregion

        #region internal ResultCode ChangeLedForRecMic2(ConditionType conditionType)
        /// <summary>
        /// Drives three recorder-microphone LEDs (rec, index and insert) from one condition.
        /// Colours start at Red, Blue and Green, and statuses start at UnSupport. Each handled case
        /// sets all three statuses, so an unhandled condition leaves them at UnSupport and returns
        /// InvalidInput before any device call. Example: InsertRec gives rec Red On, index Off and
        /// insert Red BlinkSlow.
        /// </summary>
        internal ResultCode ChangeLedForRecMic2(DrLedConditionType conditionType)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            DrLEDColor recColor = DrLEDColor.Red;
            DrLEDSwitchStatus recStatus = DrLEDSwitchStatus.UnSupport;
            DrLEDColor indexColor = DrLEDColor.Blue;
            DrLEDSwitchStatus indexStatus = DrLEDSwitchStatus.UnSupport;
            DrLEDColor insertColor = DrLEDColor.Green;
            DrLEDSwitchStatus insertStatus = DrLEDSwitchStatus.UnSupport;
            switch (conditionType)
            {
                case DrLedConditionType.Off:
                    recStatus = DrLEDSwitchStatus.Off;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.Rec:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.On;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.InsertStop:
                    recStatus = DrLEDSwitchStatus.Off;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertColor = DrLEDColor.Red;
                    insertStatus = DrLEDSwitchStatus.BlinkSlow;
                    break;
                case DrLedConditionType.InsertRec:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.On;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertColor = DrLEDColor.Red;
                    insertStatus = DrLEDSwitchStatus.BlinkSlow;
                    break;
                case DrLedConditionType.VerbalRec:
                    recColor = DrLEDColor.Green;
                    recStatus = DrLEDSwitchStatus.On;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.New:
                    recStatus = DrLEDSwitchStatus.Off;
                    indexColor = DrLEDColor.Blue;
                    indexStatus = DrLEDSwitchStatus.BlinkQuick;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.AddIndex:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.BlinkQuick;
                    indexStatus = DrLEDSwitchStatus.Off;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                default:
                    break;
            }

            if (DrLEDSwitchStatus.UnSupport == recStatus || DrLEDSwitchStatus.UnSupport == indexStatus || DrLEDSwitchStatus.UnSupport == insertStatus)
            {
                return (ResultCode)AudioUnitResultCode.InvalidInput;
            }

            // The LEDs are written in the order rec, insert, index, and the first failure is
            // returned at once, so LEDs already written keep their new state. Each write repeats
            // the null, capability, type and Command-mode checks in SetRecMicLED.
            ResultCode result = this.SetDrRecLED(recColor, recStatus);
            if (ResultCode.SUCCESS != result)
            {
                return result;
            }

            result = this.SetDrInsertLED(insertColor, insertStatus);
            if (ResultCode.SUCCESS != result)
            {
                return result;
            }

            result = this.SetDrIndexLED(indexColor, indexStatus);

            return result;
        }
        #endregion

        #region public ResultCode ChangeLedForDirectrecII(ConditionType conditionType)
        /// <summary>
        /// Same pattern as ChangeLedForRecMic2, but for two LEDs only, rec and insert; the index
        /// LED is not touched. Colours also start at UnSupport and are checked, so New, AddIndex
        /// and any other unhandled condition return InvalidInput. Example: VerbalRec gives rec Blue
        /// On and insert Green Off.
        /// </summary>
        public ResultCode ChangeLedForDirectrecII(DrLedConditionType conditionType)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            DrLEDColor recColor = DrLEDColor.UnSupport;
            DrLEDSwitchStatus recStatus = DrLEDSwitchStatus.UnSupport;
            DrLEDColor insertColor = DrLEDColor.UnSupport;
            DrLEDSwitchStatus insertStatus = DrLEDSwitchStatus.UnSupport;
            switch (conditionType)
            {
                case DrLedConditionType.Off:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.Off;
                    insertColor = DrLEDColor.Green;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.Rec:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.On;
                    insertColor = DrLEDColor.Green;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                case DrLedConditionType.InsertStop:
                    recColor = DrLEDColor.Red;
                    recStatus = DrLEDSwitchStatus.Off;
                    insertColor = DrLEDColor.Green;
                    insertStatus = DrLEDSwitchStatus.BlinkQuick;
                    break;
                case DrLedConditionType.InsertRec:
                    recColor = DrLEDColor.Green;
                    recStatus = DrLEDSwitchStatus.On;
                    insertColor = DrLEDColor.Green;
                    insertStatus = DrLEDSwitchStatus.On;
                    break;
                case DrLedConditionType.VerbalRec:
                    recColor = DrLEDColor.Blue;
                    recStatus = DrLEDSwitchStatus.On;
                    insertColor = DrLEDColor.Green;
                    insertStatus = DrLEDSwitchStatus.Off;
                    break;
                default:
                    break;
            }

            if (DrLEDColor.UnSupport == recColor || DrLEDSwitchStatus.UnSupport == recStatus ||
                DrLEDColor.UnSupport == insertColor || DrLEDSwitchStatus.UnSupport == insertStatus)
            {
                return (ResultCode)AudioUnitResultCode.InvalidInput;
            }

            // The rec LED is written first; if that write fails, the insert LED is left unchanged.
            ResultCode result = this.SetDrRecLED(recColor, recStatus);
            if (ResultCode.SUCCESS != result)
            {
                return result;
            }

            result = this.SetDrInsertLED(insertColor, insertStatus);

            return result;
        }
        #endregion

        #region private ResultCode SetDrRecMicLED
        /// <summary>
        /// The per-LED wrappers differ only in the colour mapper they pass to SetRecMicLED, which
        /// selects the library's LED-specific colour value.
        /// </summary>
        private ResultCode SetDrRecLED(DrLEDColor color, DrLEDSwitchStatus status)
        {
            return SetRecMicLED(color, status, GetOaLedColorForRec);
        }

        /// <summary>
        /// Common write path for one recorder-microphone LED. It needs the DrLedStatus capability,
        /// an RM device and LED control mode Command; anything else returns NotSupportedException.
        /// Only after those checks is the colour mapped and set_ControlLED called with the status
        /// as its int value.
        /// </summary>
        private ResultCode SetRecMicLED(DrLEDColor color, DrLEDSwitchStatus status, Func<DrLEDColor, oaRmLEDColor> function)
        {
            MethodBase methodInfo = MethodInfo.GetCurrentMethod();
            if (null == ioaDevice)
            {
                Logger.LogError(methodInfo, "this.ioaDevice == null");
                return (ResultCode)AudioUnitResultCode.NullReferenceException;
            }

            if ((SupportAudioFunction.DrLedStatus != (this.supportInfo & SupportAudioFunction.DrLedStatus)))
            {
                Logger.LogError(methodInfo, "Not Support SupportAudioFunction.DrLedStatus");
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            if (ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeRM)
            {
                Logger.LogError(methodInfo, "Invalid DeviceType=[{0}]", ioaDevice.DeviceType.ToString());
                return (ResultCode)AudioUnitResultCode.NotSupportedException;
            }

            try
            {
                // The object is cast to IOARmDevice2, the interface that offers set_ControlLED. A
                // failing cast throws inside the try and is returned as ExceptionOccurred.
                IOARmDevice2 dvr = (IOARmDevice2)ioaDevice;
                LEDControlMode ledControlMode = (LEDControlMode)GetLEDControlMode(dvr);
                if (ledControlMode != LEDControlMode.Command)
                {
                    Logger.LogError(methodInfo, "UnSupport mode=[{0}]", ledControlMode.ToString());
                    return (ResultCode)AudioUnitResultCode.NotSupportedException;
                }

                oaRmLEDColor oaColor = function(color);
                dvr.set_ControlLED(oaColor, (int)status);
            }
            catch (Exception ex)
            {
                Logger.LogError(methodInfo, ex);
                return (ResultCode)AudioUnitResultCode.ExceptionOccurred;
            }
            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// An unmapped colour, such as UnSupport, is logged and falls back to the red rec value
        /// instead of failing the call.
        /// </summary>
        private oaRmLEDColor GetOaLedColorForRec(DrLEDColor color)
        {
            switch (color)
            {
                case DrLEDColor.Red:
                    return oaRmLEDColor.oaRmLEDColorRedRec;
                case DrLEDColor.Green:
                    return oaRmLEDColor.oaRmLEDColorGreenRec;
                case DrLEDColor.Blue:
                    return oaRmLEDColor.oaRmLEDColorBlueRec;
                default:
                    Logger.LogError(MethodInfo.GetCurrentMethod(), "Invalide color=[{0}]", color.ToString());
                    return oaRmLEDColor.oaRmLEDColorRedRec;
            }
        }
        #endregion

        #region private ResultCode SetDrInsertLED(DrLEDColor color, DrLEDSwitchStatus status)
        private ResultCode SetDrInsertLED(DrLEDColor color, DrLEDSwitchStatus status)
        {
            return SetRecMicLED(color, status, GetOaLedColorForInsert);
        }

        /// <summary>
        /// Same mapping onto the insert (RecVoice) values, except that an unmapped colour falls
        /// back to green.
        /// </summary>
        private oaRmLEDColor GetOaLedColorForInsert(DrLEDColor color)
        {
            switch (color)
            {
                case DrLEDColor.Red:
                    return oaRmLEDColor.oaRmLEDColorRedRecVoice;
                case DrLEDColor.Green:
                    return oaRmLEDColor.oaRmLEDColorGreenRecVoice;
                case DrLEDColor.Blue:
                    return oaRmLEDColor.oaRmLEDColorBlueRecVoice;
                default:
                    Logger.LogError(MethodInfo.GetCurrentMethod(), "Invalide color=[{0}]", color.ToString());
                    return oaRmLEDColor.oaRmLEDColorGreenRecVoice;
            }
        }
        #endregion

        #region private ResultCode SetDrIndexLED(DrLEDColor color, DrLEDSwitchStatus status)
        private ResultCode SetDrIndexLED(DrLEDColor color, DrLEDSwitchStatus status)
        {
            return SetRecMicLED(color, status, GetOaLedColorForIndex);
        }

        /// <summary>
        /// The index LED has only one colour value: every input returns BlueIndex, and any colour
        /// other than Blue is merely logged.
        /// </summary>
        private oaRmLEDColor GetOaLedColorForIndex(DrLEDColor color)
        {
            if (DrLEDColor.Blue != color)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "Invalide color=[{0}]", color.ToString());
            }
            return oaRmLEDColor.oaRmLEDColorBlueIndex;
        }
        #endregion

        /// <summary>
        /// Classifies a COMException by its HRESULT with the low 8 bits cleared on both sides, so
        /// any code sharing its upper 24 bits with a listed error matches it. For example,
        /// 0x80041234 and 0x800412FF both reduce to 0x80041200. IF_DEV_CANT_PROCESS and
        /// IF_DEV_NO_DEVICE_FOUND both give NoDevice, IF_DEV_SEND_CMD_FAILED gives SendCmdFailed,
        /// and everything else stays COMException.
        /// </summary>
        internal static ResultCode ToResultCode(COMException ex)
        {
            ResultCode result = ResultCode.COMException;
            switch ((UInt32)ex.HResult & 0xFFFFFF00)
            {
                case ((UInt32)COMErrorCode.IF_DEV_CANT_PROCESS & 0xFFFFFF00):
                case ((UInt32)COMErrorCode.IF_DEV_NO_DEVICE_FOUND & 0xFFFFFF00):
                    result = ResultCode.NoDevice;
                    break;
                case ((UInt32)COMErrorCode.IF_DEV_SEND_CMD_FAILED & 0xFFFFFF00):
                    result = ResultCode.SendCmdFailed;
                    break;
                default:
                    break;
            }
            return result;
        }
    }

}
