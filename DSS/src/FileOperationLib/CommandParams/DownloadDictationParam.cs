using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// DownloadDictation コマンドのパラメータ
    /// </summary>
    internal class DownloadDictationParam
    {
        /// <summary>SourceFolderList</summary>
        public List<FolderReference> SourceFolderList { get; set; }

        /// <summary>DestFolderList</summary>
        public List<FolderReference> DestFolderList { get; set; }

        /// <summary>DictationList</summary>
        public List<DictationReference> DictationList { get; set; }

        /// <summary>Effect</summary>
        public CopyEffect Effect { get; set; }

        /// <summary>ShowComplete</summary>
        public bool ShowComplete { get; set; }

        /// <summary>AutoRename</summary>
        public bool AutoRename { get; set; }

        /// <summary>JobDataEdit</summary>
        public bool JobDataEdit { get; set; }

        /// <summary>OriginalDelete</summary>
        public bool OriginalDelete { get; set; }

        /// <summary>DataLossPrevention</summary>
        public bool DataLossPrevention { get; set; }

        /// <summary>OriginalDeleteConfirm</summary>
        public bool OriginalDeleteConfirm { get; set; }

        /// <summary>DeleteLockedFile</summary>
        public bool DeleteLockedFile { get; set; }

        /// <summary>RenameFormat</summary>
        public ArrayList RenameFormat { get; set; }

        /// <summary>RenameFormatSeparator</summary>
        public uint RenameFormatSeparator { get; set; }

        /// <summary>SelectDictationWithAutoDownload</summary>
        public bool SelectDictationWithAutoDownload { get; set; }
    }
}
