// Stand-in for the file classes of OlyAudComLib, the USB recorder SDK (COM): the dictation files of
// the stand-in recorder, listed, copied and deleted for real.
namespace OlyAudComLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>A file handed to a progress listener.</summary>
    public class OAFile
    {
        public OAFile(string path)
        {
            this.FilePath = path;
        }

        public string FilePath { get; private set; }
    }

    /// <summary>A dictation file in a recorder folder.</summary>
    public class OADeviceFile : IOADeviceFile, IOAFile, IOAManufacturerFile2
    {
        private readonly OARecorderStore store;

        internal OADeviceFile(OARecorderStore store, oaDeviceFolder folder, string path)
        {
            this.store = store;
            this.DeviceFolder = folder;
            this.FileFullPath = path;
        }

        public oaDeviceFolder DeviceFolder { get; private set; }

        public string FileFullPath { get; private set; }

        public string FileName
        {
            get { return Path.GetFileName(this.FileFullPath); }
        }

        /// <summary>The recording length in seconds; the stand-in reads no audio, so it knows none.</summary>
        public uint AudioDuration
        {
            get { return 0; }
        }

        /// <summary>The dictation status: finished until the project sets another.</summary>
        public oaDssDictationStatus DssDictationStatus
        {
            get
            {
                string key = "DssDictationStatus|" + this.FileFullPath;
                return this.store.Has(key) ? this.store.Get<oaDssDictationStatus>(key) : oaDssDictationStatus.finished;
            }
            set
            {
                this.store.Set("DssDictationStatus|" + this.FileFullPath, value);
            }
        }

        public string DssDownloadGUID
        {
            get { return this.store.Get<string>("DssDownloadGUID|" + this.FileFullPath); }
            set { this.store.Set("DssDownloadGUID|" + this.FileFullPath, value); }
        }
    }

    /// <summary>The files of one recorder folder, handed out one by one.</summary>
    public class OAEnumDvrFile : IOAEnumDvrFile
    {
        private readonly List<OADeviceFile> files;
        private int next;

        internal OAEnumDvrFile(List<OADeviceFile> files)
        {
            this.files = files;
        }

        public int Count
        {
            get { return this.files.Count; }
        }

        public IOADeviceFile Next()
        {
            if (this.next >= this.files.Count)
            {
                throw new COMException("No more files.", unchecked((int)0x80042006));
            }
            return this.files[this.next++];
        }
    }

    /// <summary>Copies recorder files to this machine.</summary>
    public class OAFileControlClass : IOAFileControl
    {
        public bool FailIfExists { get; set; }

        public void Download(OADeviceFile file, string destinationPath, bool deleteAfterDownload, oaProcessingMode mode, object progress)
        {
            string folder = Path.GetDirectoryName(destinationPath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.Copy(file.FileFullPath, destinationPath, !this.FailIfExists);
            if (deleteAfterDownload)
            {
                File.Delete(file.FileFullPath);
            }
        }
    }
}
