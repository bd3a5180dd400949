using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

using SOLLATRA.UpdateManagerLibrary;

namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// One module of an update feed: a package element holding one module element and, once
    /// downloaded, a manager element with its status.
    /// </summary>
    /// <remarks>
    /// Feed layout: &lt;package name&gt; holds &lt;module name type management&gt; with
    /// &lt;version&gt;, &lt;destination&gt; (base URL of the files), &lt;file hash&gt; (the module file
    /// and its MD5) and &lt;description&gt; (the description file).
    /// </remarks>
    public class ModuleInformation : XMLDataReader, IDisposable
    {
        private const string cPACKAGE_NAME = "//package/@name";
        private const string cMODULE = "//package/module";
        private const string cMODULE_NAME = "//package/module/@name";
        private const string cMODULE_TYPE = "//package/module/@type";
        private const string cVERSION = "//package/module/version";
        private const string cDESTINATION = "//package/module/destination";
        private const string cFILE = "//package/module/file";
        private const string cHASH = "//package/module/file/@hash";
        private const string cDESCRIPTION = "//package/module/description";
        private const string cSTATUS = "//package/manager/status";
        private const string cTOTAL_SIZE = "//package/manager/total_size";

        protected ModuleStatus _status;
        protected string _dir = string.Empty;
        protected string _destination;
        private long _totalSize;
        private Downloader _downloader;

        public event StatusChangedEventHandler StatusChanged;
        public event InProgressEventHandler InProgress;
        public event UpdateBeginEventHandler UpdateBegin;
        public event UpdateEndEventHandler UpdateEnd;

        public ModuleInformation(XmlDocument xmlDoc) : base(xmlDoc)
        {
            _destination = getValue(cDESTINATION);
            long.TryParse(getValue(cTOTAL_SIZE), out _totalSize);
        }

        #region Properties

        public string PackageName
        {
            get { return getValue(cPACKAGE_NAME); }
        }

        public string ModuleName
        {
            get { return getValue(cMODULE_NAME); }
        }

        public string ModuleType
        {
            get { return getValue(cMODULE_TYPE); }
        }

        public string ModuleVersionString
        {
            get { return getValue(cVERSION); }
        }

        public ulong ModuleVersion
        {
            get { return VersionStringToInt(ModuleVersionString); }
        }

        public string Hash
        {
            get { return getValue(cHASH); }
        }

        public string FileName
        {
            get { return getValue(cFILE); }
        }

        public string Description
        {
            get { return getValue(cDESCRIPTION); }
        }

        public ModuleStatus Status
        {
            get { return _status; }
        }

        public long TotalSize
        {
            get { return _totalSize; }
        }

        /// <summary>
        /// Folder the module file is downloaded to.
        /// </summary>
        public string DirPath
        {
            get { return _dir; }
        }

        public string ExeFilePath
        {
            get { return Path.Combine(_dir, FileName); }
        }

        public virtual string BaseUrl
        {
            get { return GetSiteUrl(_destination); }
        }

        public virtual bool IsFirmwareUpdata
        {
            get { return false; }
        }

        public virtual bool IsExecuting
        {
            get { return false; }
        }

        public virtual bool IsExecutable
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Lists the modules of the named package whose management type matches; with
        /// matchModuleName the module name must match too.
        /// </summary>
        public static List<ModuleInformation> CreateList(XmlDocument xmlDoc, string packageName, string moduleName, string managementType, bool matchModuleName)
        {
            List<ModuleInformation> list = new List<ModuleInformation>();

            foreach (XmlElement package in xmlDoc.SelectNodes("//package"))
            {
                if (package.GetAttribute("name") != packageName)
                {
                    continue;
                }

                foreach (XmlElement module in package.SelectNodes("module"))
                {
                    if ((matchModuleName && module.GetAttribute("name") != moduleName) || module.GetAttribute("management") != managementType)
                    {
                        continue;
                    }

                    // Each module gets a document of its own package element holding only it.
                    XmlDocument doc = new XmlDocument();
                    XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("package"));
                    root.SetAttribute("name", packageName);
                    root.AppendChild(doc.ImportNode(module, true));
                    list.Add(new ModuleInformation(doc));
                }
            }

            return list;
        }

        /// <summary>
        /// "a.b.c.d" as a.10^9 + b.10^6 + c.10^3 + d, so versions compare as numbers; missing or
        /// unreadable parts count as 0.
        /// </summary>
        public static ulong VersionStringToInt(string version)
        {
            string[] parts = (version ?? string.Empty).Split('.');
            ulong result = 0;

            for (int i = 0; i < 4; i++)
            {
                ulong part = 0;
                if (i < parts.Length)
                {
                    ulong.TryParse(parts[i], out part);
                }
                result = (result * 1000) + part;
            }

            return result;
        }

        /// <summary>
        /// Downloads the module file into DirPath and checks it against Hash; StatusChanged reports
        /// Completed or Failed at the end.
        /// </summary>
        public void BeginDownload(Downloader downloader)
        {
            _downloader = downloader;
            downloader.URI = BaseUrl + FileName;
            downloader.Path = ExeFilePath;
            downloader.CorrectHash = Hash;
            downloader.DownloaderStatusChanged += Downloader_StatusChanged;
            downloader.DownloaderInProgress += Downloader_InProgress;

            _status = ModuleStatus.Downloading;
            downloader.BeginDownload();
        }

        /// <summary>
        /// Writes the status and size into the module's XML.
        /// </summary>
        public virtual void Save(string dir)
        {
            setValue(cSTATUS, _status.ToString());
            setValue(cTOTAL_SIZE, _totalSize.ToString());
        }

        /// <summary>
        /// Takes over the module, its download state and folder from src.
        /// </summary>
        public virtual void Copy(ModuleInformation src)
        {
            _xml.DocumentElement.InnerXml = src._xml.DocumentElement.InnerXml;
            _destination = src._destination;
            _status = src._status;
            _totalSize = src._totalSize;
            _dir = src._dir;
        }

        public void Dispose()
        {
            if (_downloader != null)
            {
                _downloader.Dispose();
                _downloader = null;
            }
        }

        protected void Initialize(string dir)
        {
            _dir = dir;
        }

        protected ModuleStatus GetStatus(string xpath)
        {
            ModuleStatus status;
            return Enum.TryParse(getValue(xpath), out status) ? status : ModuleStatus.None;
        }

        /// <summary>
        /// The destination as a base URL ending with '/'.
        /// </summary>
        protected string GetSiteUrl(string destination)
        {
            return destination.EndsWith("/") ? destination : destination + "/";
        }

        /// <summary>
        /// Deletes the downloaded files.
        /// </summary>
        protected void CleanupFiles()
        {
            if (_dir.Length > 0 && Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        private void Downloader_StatusChanged(Downloader sender, DownloaderStatus status, int failCount, bool end)
        {
            if (end)
            {
                sender.DownloaderStatusChanged -= Downloader_StatusChanged;
                sender.DownloaderInProgress -= Downloader_InProgress;

                _status = (status == DownloaderStatus.Finished) ? ModuleStatus.Completed : ModuleStatus.Failed;
                _totalSize = sender.DownloadedSize;
                Save(_dir);

                UpdateManagerCommon.Logger.Info(MethodBase.GetCurrentMethod(), string.Format("{0} {1}: {2}", PackageName, FileName, status));
            }

            if (StatusChanged != null)
            {
                StatusChanged(this, _status, failCount, end);
            }
        }

        private void Downloader_InProgress(Downloader sender, long size, long total)
        {
            if (InProgress != null)
            {
                InProgress(this, (int)(size * 100 / Math.Max(total, 1)), size, total);
            }
        }
    }
}
