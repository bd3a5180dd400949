using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// UploadDictation コマンドのパラメータ
    /// </summary>
    internal class UploadDictationParam
    {
        /// <summary>SourceFolder</summary>
        public FolderReference SourceFolder { get; set; }

        /// <summary>DestFolder</summary>
        public FolderReference DestFolder { get; set; }

        /// <summary>DictationList</summary>
        public List<DictationReference> DictationList { get; set; }

        /// <summary>FileList</summary>
        public List<string> FileList { get; set; }

        /// <summary>Effect</summary>
        public CopyEffect Effect { get; set; }
    }
}
