using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// CopyDictation コマンドのパラメータ
    /// </summary>
    internal class CopyDictationParam
    {
        /// <summary>DestFolder</summary>
        public FolderReference DestFolder { get; set; }

        /// <summary>SourceFileList</summary>
        public List<string> SourceFileList { get; set; }

        /// <summary>CopyEffect</summary>
        public CopyEffect CopyEffect { get; set; }
    }
}
