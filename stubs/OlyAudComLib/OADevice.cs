// Stand-in for OADevice of OlyAudComLib, the USB recorder SDK (COM): one recorder whose storage is a
// folder on this machine. The folder holds the dictation folders DSS_FLDA to DSS_FLDG and a small
// settings file, recorder.ini, with lines such as "Model=DS-9500", "Serial=0001", "AuthorId=JOHN".
// Files are listed, copied and deleted for real; the author ID and clock the project sets are written
// back to recorder.ini; every other setting the project writes is kept for the life of the process.
namespace OlyAudComLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    public partial class OADevice : IOADvrDevice, IOADvrSettings3, IOADvrCapabilities2, IOAManufacturerDevice,
        IOAManufacturerDevice2, IOAManufacturerDvrDevice2, IOAManufacturerDvrDevice3, IOAManufacturerDvrDevice4,
        IOAFirmwareUpdate
    {
        /// <summary>Name of the settings file in the recorder folder.</summary>
        public const string SettingsFileName = "recorder.ini";

        /// <summary>Prefix of the dictation folder names; the folder letter A to G follows.</summary>
        public const string FolderPrefix = "DSS_FLD";

        private const int E_OA_NO_DEVICE = unchecked((int)0x80042001);

        /// <summary>The stores of every recorder folder seen, so settings outlive a reconnect.</summary>
        private static readonly Dictionary<string, OARecorderStore> Stores = new Dictionary<string, OARecorderStore>();

        private readonly OARecorderStore store;
        private readonly uint handle;
        private bool connected = true;
        private string preparedFirmware;

        public OADevice(string folder, uint handle)
        {
            this.StorageFolder = folder;
            this.handle = handle;
            lock (Stores)
            {
                if (!Stores.TryGetValue(folder, out this.store))
                {
                    this.store = new OARecorderStore(Path.Combine(folder, SettingsFileName));
                    Stores.Add(folder, this.store);
                }
            }
            foreach (oaDeviceFolder f in FolderList())
            {
                Directory.CreateDirectory(this.FolderPathOf(f));

                // Every folder starts enabled, named after its letter, unencrypted.
                string key = "Advanced_FolderPropertyList_FolderProperty|" + f;
                if (!this.store.Has(key))
                {
                    OA_FOLDERPROPERTY property = this.store.Get<OA_FOLDERPROPERTY>(key);
                    property.enable = -1;
                    property.name = "Folder " + LetterOf(f);
                    property.level = oaEncryptionLevels.oaEncryptionLevels_Standard;
                    this.store.Set(key, property);
                }
            }
        }

        public event OAButtonNotifyEventHandler OnButtonNotify;
        public event OADeviceSettingsChangeNotifyEventHandler OnDeviceSettingsChangeNotify;

        /// <summary>The folder that is this recorder's storage.</summary>
        public string StorageFolder { get; private set; }

        /// <summary>Nonzero while the recorder is connected.</summary>
        public uint State
        {
            get { return this.connected ? 1u : 0u; }
        }

        #region IOADevice
        public string DeviceName
        {
            get { return this.store.ReadSetting("Model", "DS-9500"); }
        }

        public oaDeviceType DeviceType
        {
            get { return oaDeviceType.oaDeviceTypeDvrDevice; }
        }

        public uint FirmwareVersion
        {
            get { return this.store.ReadNumber("FirmwareVersion", 0x00010000); }
        }

        public uint Handle
        {
            get { return this.handle; }
        }

        public uint ProductID
        {
            get { return this.store.ReadNumber("ProductID", 0); }
        }

        public uint VendorID
        {
            get { return this.store.ReadNumber("VendorID", 0); }
        }

        public string SerialNumber
        {
            get { return this.store.ReadSetting("Serial", string.Empty); }
        }

        public oaButtonType ButtonType
        {
            get { return oaButtonType.oaButtonTypeButtonBased; }
        }
        #endregion

        #region IOADvrDevice
        public oaMediaType ActiveMedia
        {
            get { return oaMediaType.oaMTInternal; }
        }

        public oaDestination Destination
        {
            get { return this.store.Get<oaDestination>("Destination"); }
        }

        /// <summary>The recorder has one drive: its internal memory.</summary>
        public uint DriveCount
        {
            get { return 1; }
        }

        public OAIndexedProperty<oaMediaType, string> DriveLetter
        {
            get { return new OAIndexedProperty<oaMediaType, string>(this.DriveOf, null); }
        }

        public OAIndexedProperty<oaDeviceFolder, string> FolderName
        {
            get
            {
                return new OAIndexedProperty<oaDeviceFolder, string>(
                    f => this.store.Has("FolderName|" + f) ? this.store.Get<string>("FolderName|" + f) : FolderPrefix + LetterOf(f),
                    (f, name) => this.store.Set("FolderName|" + f, name));
            }
        }

        public uint JobNumber
        {
            get { return this.store.Get<uint>("JobNumber"); }
            set { this.store.Set("JobNumber", value); }
        }

        public oaLEDControlMode LEDControlMode
        {
            get { return this.store.Get<oaLEDControlMode>("LEDControlMode"); }
            set { this.store.Set("LEDControlMode", value); }
        }

        public oaMicrophoneSensitivity MicrophoneSensitivity
        {
            get { return this.store.Get<oaMicrophoneSensitivity>("MicrophoneSensitivity"); }
            set { this.store.Set("MicrophoneSensitivity", value); }
        }

        /// <summary>The author ID, kept in the settings file.</summary>
        public string UserID
        {
            get { return this.store.ReadSetting("AuthorId", string.Empty); }
            set { this.store.WriteSetting("AuthorId", value ?? string.Empty); }
        }

        /// <summary>The recorder clock, kept in the settings file.</summary>
        public DateTime DateAndTime
        {
            set { this.store.WriteSetting("Clock", value.ToString("s", CultureInfo.InvariantCulture)); }
        }

        public oaLEDColor LEDColor
        {
            set { this.store.Set("LEDColor", value); }
        }

        public void DisplayDownloadCompleted()
        {
            this.CheckConnected();
        }

        public IOAEnumDvrFile GetFileList(oaMediaType media, oaDeviceFolder folder)
        {
            this.CheckConnected();
            string path = this.FolderPathOf(folder);
            if (media != oaMediaType.oaMTInternal || !Directory.Exists(path))
            {
                return new OAEnumDvrFile(new List<OADeviceFile>());
            }
            List<OADeviceFile> files = Directory.GetFiles(path)
                .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                .Select(p => new OADeviceFile(this.store, folder, p))
                .ToList();
            return new OAEnumDvrFile(files);
        }

        /// <summary>
        /// Hands out a function interface of this recorder: the pointer is nonzero when the recorder
        /// offers the interface asked for, and zero otherwise.
        /// </summary>
        public void QueryDvrFunctionInterface(ref Guid riid, ref IntPtr pointer)
        {
            Guid asked = riid;
            bool offered = this.GetType().GetInterfaces().Any(i => i.GUID == asked);
            pointer = offered ? new IntPtr((int)this.handle) : IntPtr.Zero;
        }
        #endregion

        #region Manufacturer interfaces
        public uint SubCPUVersion
        {
            get { return this.store.ReadNumber("SubCPUVersion", 0); }
        }

        public deviceStateExFlag StateEx
        {
            get { return deviceStateExFlag.deviceStateExFlagNone; }
        }

        /// <summary>The recorder is on this machine, so its remote drive is its local one.</summary>
        public OAIndexedProperty<oaMediaType, string> RemoteDriveLetter
        {
            get { return new OAIndexedProperty<oaMediaType, string>(this.DriveOf, null); }
        }

        /// <summary>The recorder shows only its storage.</summary>
        public oaUSBModes USBMode
        {
            get { return oaUSBModes.oaUSBModeStorageClass; }
        }

        public void ChangeMode(oaUSBModes mode)
        {
            this.CheckConnected();
            if (mode != oaUSBModes.oaUSBModeStorageClass)
            {
                throw new COMException("Only the storage mode is available.", unchecked((int)0x80042003));
            }
        }

        public OAIndexedProperty<oaMediaType, bool> ReadOnlyAttribute
        {
            get
            {
                return new OAIndexedProperty<oaMediaType, bool>(
                    m => this.store.Get<bool>("ReadOnlyAttribute|" + m),
                    (m, on) => this.store.Set("ReadOnlyAttribute|" + m, on));
            }
        }

        public bool IsMediaAvailable(oaMediaType media)
        {
            return this.connected && media == oaMediaType.oaMTInternal;
        }

        /// <summary>Writes the recorder's dictation list: one line per file, folder then name.</summary>
        public void GetDictationManageDB(oaMediaType media, string outputPath)
        {
            this.CheckConnected();
            StringBuilder list = new StringBuilder();
            foreach (oaDeviceFolder folder in FolderList())
            {
                IOAEnumDvrFile files = this.GetFileList(media, folder);
                for (int i = 0; i < files.Count; i++)
                {
                    list.AppendLine(LetterOf(folder) + "\t" + ((IOAFile)files.Next()).FileName);
                }
            }
            File.WriteAllText(outputPath, list.ToString());
        }
        #endregion

        #region IOAFirmwareUpdate
        /// <summary>The stand-in takes firmware as a file copied to it.</summary>
        public oaFirmwareUpdateMethod FirmwareUpdateMethod
        {
            get { return oaFirmwareUpdateMethod.Copy; }
        }

        public void PrepareFirmware(string firmwarePath)
        {
            this.CheckConnected();
            if (!File.Exists(firmwarePath))
            {
                throw new FileNotFoundException("Firmware file not found.", firmwarePath);
            }
            this.preparedFirmware = firmwarePath;
        }

        /// <summary>Copies the prepared firmware into the recorder folder, reporting progress.</summary>
        public void StartUpdate(OAProgressEvent listener)
        {
            if (this.preparedFirmware == null)
            {
                throw new COMException("No firmware prepared.", unchecked((int)0x80042005));
            }
            OAFile file = new OAFile(this.preparedFirmware);
            listener.Begin();
            try
            {
                File.Copy(this.preparedFirmware, Path.Combine(this.StorageFolder, Path.GetFileName(this.preparedFirmware)), true);
                listener.Progress(file, 100, 100);
            }
            catch (Exception ex)
            {
                listener.FileControlError(file, oaOperationCode.oaOperationCopy, Marshal.GetHRForException(ex));
            }
            listener.End();
        }
        #endregion

        #region IOADvrSettings3 (methods)
        public ushort get_Menu_Mail_AddressBookEntryCount(ushort author)
        {
            ushort count = 0;
            while (this.store.Has("Menu_Mail_MailAddress|" + author + "|" + count))
            {
                count++;
            }
            return count;
        }

        /// <summary>The foot pedal function by pedal type: REW, Listen, FF, TOP.</summary>
        public oaHandsFreeFunctionID get_Advanced_HandsFree_Function(byte functionType)
        {
            return this.get_Advanced_HandsFree_Function(oaButtonID.oaButtonIDHandsFreeREW + functionType);
        }

        /// <summary>The functions a button can take in a mode, one bit per oaDvrFunctionID value.</summary>
        public uint get_Advanced_FunctionButton_FunctionList(oaButtonID button, oaFunctionButtonMode mode)
        {
            return this.store.Get<uint>("Advanced_FunctionButton_FunctionList|" + button + "|" + mode);
        }

        public void set_Advanced_Security_PINCode(string oldPinCode, string newPinCode)
        {
            string current = this.store.Get<string>("PINCode");
            if (current != (oldPinCode ?? string.Empty))
            {
                throw new COMException("The old PIN code does not match.", unchecked((int)0x80042003));
            }
            this.store.Set("PINCode", newPinCode ?? string.Empty);
        }

        /// <summary>Writes the settings the project has set to a file.</summary>
        public void Export(string path)
        {
            this.store.Export(path);
        }

        /// <summary>Reads settings written by Export.</summary>
        public void Import(string path)
        {
            this.store.Import(path);
        }

        /// <summary>Forgets every setting the project has set.</summary>
        public void Reset()
        {
            this.store.Reset();
        }

        /// <summary>Settings are kept as they are set, so there is nothing left to send.</summary>
        public void Transfer()
        {
            this.CheckConnected();
        }
        #endregion

        /// <summary>Marks the recorder as unplugged; later calls fail as on a removed device.</summary>
        internal void Disconnect()
        {
            this.connected = false;
        }

        private static IEnumerable<oaDeviceFolder> FolderList()
        {
            return Enum.GetValues(typeof(oaDeviceFolder)).Cast<oaDeviceFolder>().Distinct();
        }

        private static char LetterOf(oaDeviceFolder folder)
        {
            return (char)('A' + (int)folder - 1);
        }

        private string FolderPathOf(oaDeviceFolder folder)
        {
            return Path.Combine(this.StorageFolder, FolderPrefix + LetterOf(folder));
        }

        /// <summary>The drive of a medium: the recorder folder for the internal memory, none otherwise.</summary>
        private string DriveOf(oaMediaType media)
        {
            this.CheckConnected();
            return media == oaMediaType.oaMTInternal
                ? this.StorageFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar
                : string.Empty;
        }

        private void CheckConnected()
        {
            if (!this.connected)
            {
                throw new COMException("The device was removed.", E_OA_NO_DEVICE);
            }
        }
    }
}
