using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// ConvertDictation コマンドのパラメータ
    /// </summary>
    internal class ConvertDictationParam
    {
        /// <summary>ParentFolder</summary>
        public FolderReference ParentFolder { get; set; }

        /// <summary>DestPath</summary>
        public string DestPath { get; set; }

        /// <summary>DictationList</summary>
        public List<DictationReference> DictationList { get; set; }

        /// <summary>AudioFormat</summary>
        public AudioFormat AudioFormat { get; set; }

        /// <summary>OriginalDelete</summary>
        public bool OriginalDelete { get; set; }

        /// <summary>DeleteKind</summary>
        public DeleteKinds DeleteKind { get; set; }
    }
}
