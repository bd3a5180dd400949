using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// ImportDictation コマンドのパラメータ
    /// </summary>
    internal class ImportDictationParam
    {
        /// <summary>DestFolder</summary>
        public FolderReference DestFolder { get; set; }

        /// <summary>SourceFileList</summary>
        public List<string> SourceFileList { get; set; }

        /// <summary>AutoRename</summary>
        public bool AutoRename { get; set; }

        /// <summary>JobDataEdit</summary>
        public bool JobDataEdit { get; set; }

        /// <summary>OriginalDelete</summary>
        public bool OriginalDelete { get; set; }

        /// <summary>OriginalDeleteConfirm</summary>
        public bool OriginalDeleteConfirm { get; set; }

        /// <summary>DeleteLockedFile</summary>
        public bool DeleteLockedFile { get; set; }

        /// <summary>RenameFormat</summary>
        public ArrayList RenameFormat { get; set; }

        /// <summary>RenameFormatSeparator</summary>
        public uint RenameFormatSeparator { get; set; }
    }
}
