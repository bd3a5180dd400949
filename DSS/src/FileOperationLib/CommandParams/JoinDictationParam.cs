using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// JoinDictation コマンドのパラメータ
    /// </summary>
    internal class JoinDictationParam
    {
        /// <summary>Folder</summary>
        public FolderReference Folder { get; set; }

        /// <summary>DictationList</summary>
        public List<DictationReference> DictationList { get; set; }

        /// <summary>FileName</summary>
        public string FileName { get; set; }

        /// <summary>AudioFormat</summary>
        public AudioFormat AudioFormat { get; set; }
    }
}
