/*
 * Plain data holder for a recorder's core properties (model, serial number, limits, settings and
 * support values) with a shallow Clone.
 */
namespace DSS.DeviceOperation
{
    using System;

    public class RecorderCoreInfo : ICloneable
    {
        public Country recorderCountry;
        /// <summary>
        /// Initialized to empty strings, so an unfilled instance reports "" rather than null.
        /// </summary>
        public string modelName = "";
        public string serialNumber = "";
        public ushort maxFile;
        public ushort maxVoiceFolder;
        public ushort venderID;
        public ushort productIDMain;
        public uint   voiceFolderFormatEx;
        public byte maxLCDContrast;
        public byte maxVolume;
        public ushort saveTimer;
        public ushort language;
        public ButtonType buttonType;
        public ushort supportSliderType;
        public ushort supportDSS;
        public ushort supportUSB;
        public ushort supportMediaChange;
        public ushort beepEvent;
        public byte supportDownloadFileType;
        public byte supportPinPermissionTiming;
        public byte maxPinPermission;

        // このオブジェクトのクローンを作成する
        public object Clone()
        {
            // Shallow copy; the shared strings are immutable, so a change made through either copy
            // does not affect the other.
            return this.MemberwiseClone();
        }
    }
}
