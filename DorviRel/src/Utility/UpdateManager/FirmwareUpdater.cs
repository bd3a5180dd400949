/*
 * Runs one firmware update for a single device on its own thread and passes progress on as events.
 * Execute starts the thread. FirmwareUpdate checks the connection, lets PreFirmwareUpdate veto,
 * then hands the firmware path and this object, as OAProgressEvent listener, to the device.
 * FileControlError records a failure that End later reports together with the error code.
 */
using System;
using System.Reflection;
using System.Threading;

using DSS.UpdateManagerLibrary;
using OlyAudComLib;

namespace DorviRel.Utility.UpdateManager
{
    public class FirmwareUpdater : OAProgressEvent
    {
        public delegate void UpdateBeginEvent(FirmUpDevice device);

        public delegate void UpdateEndEvent(FirmUpDevice device, bool result, int errorCode);

        public delegate void UpdateProgress(FirmUpDevice device, uint progressPercent);

        public delegate bool PreUpdateEvent(FirmUpDevice device, FirmwareInformation info);

        public delegate void CancelUpdateEvent(FirmUpDevice device);

        public event UpdateBeginEvent FirmwareUpdateBegin;

        public event UpdateEndEvent FirmwareUpdateEnd;

        public event UpdateProgress FirmwareProgress;

        public event PreUpdateEvent PreFirmwareUpdate;
        public event CancelUpdateEvent FirmwareUpdateCancel;

        public FirmwareInformation FirmInfo
        {
            get { return info_; }
        }
        /// <summary>
        /// Copied at construction, so name and serial stay readable without asking the device
        /// again.
        /// </summary>
        public string TargetDeviceName { get; private set; }
        public string TargetDeviceSerialNo { get; private set; }

        public FirmwareUpdater(FirmUpDevice device, FirmwareInformation info)
        {
            device_ = device;
            TargetDeviceName = device_.DeviceName;
            TargetDeviceSerialNo = device_.SerialNumber;
            info_ = info;
            // The result starts as success. FileControlError or an exception from the update turns
            // it to failure before End reports it.
            updateResult_ = true;
            errorCode_ = 0;
        }

        public void Execute()
        {
            // Each call starts a new thread; the reference to any earlier thread is overwritten
            // and not joined.
            thread_ = new Thread(new ThreadStart(FirmwareUpdate));
            thread_.Name = "FirmwareUpadater - FirmwreUpdate";
            thread_.Start();
        }

        private void FirmwareUpdate()
        {
            // 更新開始したログを追加
            UpdateManagerCommon.Logger.Info(MethodBase.GetCurrentMethod(), $"Start FirmwareUpdate {info_.PackageName}");
            bool result = true;
            // A disconnected device raises FirmwareUpdateCancel before the pre-update handler is
            // asked, and no End event follows.
            if (!device_.IsConnected())
            {
                FirmwareUpdateCancel?.Invoke(device_);
                return;
            }
            if (PreFirmwareUpdate != null)
            {
                // With several handlers, only the last one's return value decides, as for any
                // multicast delegate.
                result = PreFirmwareUpdate(this.device_, this.info_);
            }
            if (result)
            {
                try
                {
                    // Exceptions are logged and End is raised with a failed result, so listeners
                    // receive a final event.
                    device_.FirmwareUpdate(info_.FirmwarePath, this);
                }
                catch (Exception ex)
                {
                    UpdateManagerCommon.Logger.Error(MethodBase.GetCurrentMethod(), ex.Message, ex);
                    // Setting the flag before End makes FirmwareUpdateEnd carry false, with
                    // whatever code FileControlError last stored, or 0 if none.
                    updateResult_ = false;
                    End();
                }
            }
            else
            {
                // A veto ends with the cancel event only; neither Begin nor End is raised here.
                FirmwareUpdateCancel?.Invoke(device_);
            }
        }

        #region OAProgressEvent メンバ

        public void Begin()
        {
            // Marks the package as executing before listeners hear of the start, so their handlers
            // see IsExecuting true.
            info_.BeginUpdate();
            if (FirmwareUpdateBegin != null)
            {
                FirmwareUpdateBegin(this.device_);
            }
        }

        public void End()
        {
            info_.EndUpdate();
            if (FirmwareUpdateEnd != null)
            {
                FirmwareUpdateEnd(this.device_, this.updateResult_, this.errorCode_);
            }
        }

        public void Progress(OAFile pOAFile, uint percentSingle, uint percentTotal)
        {
            if (FirmwareProgress != null)
            {
                // Only the overall percentage is forwarded; the file and its own percentage are
                // dropped.
                FirmwareProgress(this.device_, percentTotal);
            }
        }

        public void FileControlError(OAFile pOAFile, oaOperationCode opCode, int result)
        {
            // Only records the failure; nothing is raised until End reports it.
            updateResult_ = false;
            errorCode_ = result;
        }
        #endregion

        private Thread thread_;
        private FirmUpDevice device_;
        private FirmwareInformation info_;

        private bool updateResult_;
        private int errorCode_;
    }
}
