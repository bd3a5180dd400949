using System;
using System.Reflection;
using OlyAudComLib;

namespace DSS.DeviceOperation
{
    #region class

    /// <summary>
    /// Information of Recorder.
    /// </summary>
    public class RecorderInformation
    {
        /// <summary>
        /// Interface IOADevice of Recorder.
        /// </summary>
        private IOADevice ioaDevice;

        /// <summary>
        /// Interface IOADvrCapabilities2 of Recorder.
        /// </summary>
        private IOADvrCapabilities2 dvrCapabilities;

        /// <summary>
        /// Save Information of Recorder.
        /// </summary>
        private RecorderCoreInfo keepRecorderCoreInfo = null;

        /// <summary>
        /// Save Information of Record.
        /// </summary>
        private RecordSupportInfo keepRecordSupportInfo = null;

        /// <summary>
        /// Gets and sets model name of this device.
        /// </summary>
        internal string ModelName { private get; set; }

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ioaDevice">IOADevice</param>
        /// <param name="dvrCapabilities">IOADvrCapabilities2</param>
        internal RecorderInformation(IOADevice ioaDevice, IOADvrCapabilities2 dvrCapabilities)
        {
            this.ioaDevice = ioaDevice;
            this.dvrCapabilities = dvrCapabilities;
        }

        #endregion

        /// <summary>
        /// Retrieves the ProductID File from the connected device.
        /// </summary>
        /// <returns>ProductID</returns>
        internal ulong GetProductID()
        {
            // Without a device the product ID is 0, not an error.
            if (this.ioaDevice != null)
            {
                return Device.GetProductID(this.ioaDevice);
            }
            else
            {
                return 0;
            }
        }

        #region Core Information

        /// <summary>
        /// Gets Core Information of Recorder.
        /// </summary>
        /// <param name="coreInfo">Core Information of Recorder</param>
        /// <returns>Error code list that SDK implementation.</returns>
        public ResultCode GetRecorderCoreInfo(out RecorderCoreInfo coreInfo)
        {
            coreInfo = null;

            ResultCode errorCode = ResultCode.Normal;

            // Only a successful read is cached, so after a failure the next call reads the device
            // again instead of returning a stale or partial result.
            if (this.keepRecorderCoreInfo == null)
            {
                RecorderCoreInfo tmpInfo;
                errorCode = GetKeepRecordCoreInfo(out tmpInfo);
                if (errorCode == ResultCode.Normal)
                {
                    this.keepRecorderCoreInfo = tmpInfo;
                }
            }

            if (this.keepRecorderCoreInfo != null)
            {
                // The caller gets a clone, so changes to the returned object never reach the
                // cached copy that later calls return.
                coreInfo = (RecorderCoreInfo)this.keepRecorderCoreInfo.Clone();
            }

            // A failed first read returns its error code with coreInfo left null; once cached,
            // later calls return Normal without touching the device.
            return errorCode;
        }

        /// <summary>
        /// Gets Core Information of Recorder.
        /// </summary>
        /// <param name="coreInfo">Core Information of Recorder</param>
        /// <returns>Error code list that SDK implementation.</returns>
        private ResultCode GetKeepRecordCoreInfo(out RecorderCoreInfo coreInfo)
        {
            // The current method is captured once so that every log entry from the checks and the
            // catch names this method.
            MethodBase method = MethodBase.GetCurrentMethod();

            coreInfo = null;

            // An absent device or a non-DVR device is treated as a caller error, while absent
            // capabilities are treated as an SDK error.
            if (this.ioaDevice == null)
            {
                Logger.LogError(method, "this.ioaDevice == null");
                return ResultCode.InvalidParameter;
            }
            if (this.ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeDvr)
            {
                Logger.LogError(method, "Invalid DeviceType, DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());
                return ResultCode.InvalidParameter;
            }
            if (this.dvrCapabilities == null)
            {
                Logger.LogError(method, "this.dvrCapabilities == null");
                return ResultCode.InternalSDKError;
            }

            // Any exception from the device interfaces is logged and turned into InternalSDKError;
            // coreInfo may then be partly filled, but the caller never sees it because nothing is
            // cached on failure.
            try
            {
                coreInfo = new RecorderCoreInfo();

                //Property of IOADvrDevice.
                IOADvrDevice deviceDvr = (IOADvrDevice)ioaDevice;
                coreInfo.recorderCountry = (Country)deviceDvr.Destination;     // DSS_RECORDER_COUNTRY_XXX

                /* Property of _IOADvrCapabilities */
                coreInfo.maxFile = this.dvrCapabilities.Menu_General_File_FileMaxCount;   // Max file, typeshort MaxFile;
                coreInfo.maxVoiceFolder = this.dvrCapabilities.Advanced_FolderPropertyList_FolderCount;   // Max folder, typeshort MaxVoiceFolder;

                // The model name comes from the owner of this object, not from the device, and is
                // null unless it was set before the first successful read.
                coreInfo.modelName = this.ModelName;

                // Only these properties are in the Device interface
                coreInfo.serialNumber = Device.GetSerialNumber(this.ioaDevice);//Serial Number
                // The vendor and product IDs are narrowed to ushort, so any bits above the low 16
                // are dropped; GetProductID still returns the full ulong.
                coreInfo.venderID = (ushort)Device.GetVendorID(this.ioaDevice);//VID
                coreInfo.productIDMain = (ushort)Device.GetProductID(this.ioaDevice);//PID

                coreInfo.voiceFolderFormatEx = (uint)this.dvrCapabilities.Menu_General_VoiceFolderFormats_Supported;
                coreInfo.maxLCDContrast = this.dvrCapabilities.Menu_General_LCDContrast_MaxValue;   // Max LCD Contrast, typeushort maxLCDContrast;

                // A reported maximum of zero is replaced with 250 so callers never get a contrast
                // range that has no valid steps.
                if (coreInfo.maxLCDContrast == 0)   //i101 don't have max contrast so we put hardcode value
                {
                    coreInfo.maxLCDContrast = 250;
                }

                coreInfo.maxVolume = this.dvrCapabilities.Menu_Playback_Volume_MaxValue; // Max volume
                // The supported-mode values are narrowed by unchecked casts, so bits beyond the
                // width of each field are silently lost.
                coreInfo.saveTimer = (ushort)this.dvrCapabilities.Menu_General_PowerSaveModes_Supported;   // Save Timer, typeushort saveTimer;
                coreInfo.language = (ushort)this.dvrCapabilities.Menu_Display_Languages_Supported;   // Language, typeushort language;
                // Any button type other than button-based is reported as SliderType.
                if ((OlyAudComLib.oaButtonType)Device.GetButtonType(this.ioaDevice) == OlyAudComLib.oaButtonType.oaButtonTypeButtonBased)
                    coreInfo.buttonType = ButtonType.ButtonType;   // Button Type, typeuint buttonType;      // DSS_RECORDER_BUTTON_TYPE_XXX
                else
                    coreInfo.buttonType = ButtonType.SliderType;   // Button Type, typeuint buttonType;      // DSS_RECORDER_BUTTON_TYPE_XXX

                coreInfo.supportSliderType = (ushort)this.dvrCapabilities.Advanced_FunctionButton_SliderTypes_Supported;   // Slider Type, typeushort supportSliderType;
                coreInfo.supportDSS = (ushort)this.dvrCapabilities.Advanced_Dictation_DSSModes_Supported;   // DSS Mode, typeushort supportDSS;
                coreInfo.supportUSB = (ushort)this.dvrCapabilities.Menu_General_USBModes_Supported;   // USB Mode, typeushort supportUSB;
                coreInfo.supportMediaChange = (ushort)this.dvrCapabilities.Menu_General_MediaTypes_Supported;   // SD Card, typeushort supportSDCard;
                coreInfo.beepEvent = (ushort)this.dvrCapabilities.Advanced_General_BeepEventTypes_Supported;
                coreInfo.supportDownloadFileType = (byte)this.dvrCapabilities.Advanced_Dictation_DownloadFileTypes_Supported;   // DownloadFiletype
                coreInfo.supportPinPermissionTiming = (byte)this.dvrCapabilities.Advanced_Security_Authentication_PINAuthModes_Supported;	//ReleasePermission                                                                                      
                coreInfo.maxPinPermission = this.dvrCapabilities.Advanced_Security_Authentication_PINAuthTry_MaxCount;	//maxPin
            }
            catch (System.Exception ex)
            {
                Logger.LogError(method, ex);
                return ResultCode.InternalSDKError;
            }

            return ResultCode.Normal;
        }

        #endregion

        #region Record Information

        /// <summary>
        /// Gets Record Information of Recorder.
        /// </summary>
        /// <param name="recordInfo">Record Information of Recorder</param>
        /// <returns>Error code list that SDK implementation.</returns>
        public ResultCode GetRecordSupportInfo(out RecordSupportInfo recordInfo)
        {
            recordInfo = null;

            ResultCode errorCode = ResultCode.Normal;

            // Same caching rule as the core information: only a Normal result is stored, and every
            // caller gets its own clone.
            if (this.keepRecordSupportInfo == null)
            {
                RecordSupportInfo tmpInfo;
                errorCode = GetKeepRecordSupportInfo(out tmpInfo);
                if (errorCode == ResultCode.Normal)
                {
                    this.keepRecordSupportInfo = tmpInfo;
                }
            }

            if (this.keepRecordSupportInfo != null)
            {
                recordInfo = (RecordSupportInfo)this.keepRecordSupportInfo.Clone();
            }

            return errorCode;
        }

        /// <summary>
        /// Gets Record Information of Recorder.
        /// </summary>
        /// <param name="recordInfo">Record Information of Recorder</param>
        /// <returns>Error code list that SDK implementation.</returns>
        private ResultCode GetKeepRecordSupportInfo(out RecordSupportInfo recordInfo)
        {
            // The checks here match those in GetKeepRecordCoreInfo, so both reads fail in the same
            // way for a missing or non-DVR device.
            MethodBase method = MethodBase.GetCurrentMethod();

            recordInfo = null;

            if (this.ioaDevice == null)
            {
                Logger.LogError(method, "this.ioaDevice == null");
                return ResultCode.InvalidParameter;
            }
            if (this.ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeDvr)
            {
                Logger.LogError(method, "Invalid DeviceType, DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());
                return ResultCode.InvalidParameter;
            }
            if (this.dvrCapabilities == null)
            {
                Logger.LogError(method, "this.dvrCapabilities == null");
                return ResultCode.InternalSDKError;
            }

            // No try/catch guards this part, so an exception from the capability interface reaches
            // the caller instead of becoming an error code.
            recordInfo = new RecordSupportInfo();

            // Record Format and Record QualityType & Sensitivity
            RecordingMode recMode = RecordSupportInfo.ToRecordingMode((OlyAudComLib.oaRecordingFormats)this.dvrCapabilities.Menu_Recording_Formats_Supported);
            recordInfo.recMode = (uint)recMode;

            byte sensitivity = RecordSupportInfo.ToMicrophoneSensitivity((OlyAudComLib.oaMicrophoneSensitivity)this.dvrCapabilities.Menu_Recording_MicrophoneSensitivity_Supported);
            recordInfo.recSensitivityMode = sensitivity;

            recordInfo.recFunction = (byte)this.dvrCapabilities.Advanced_Dictation_RecordingOperations_Supported;   // BM, DSS_RECORDER_RECORD_FUNCTION_XXX.

            return ResultCode.Normal;
        }
        #endregion
    }
    #endregion
}
