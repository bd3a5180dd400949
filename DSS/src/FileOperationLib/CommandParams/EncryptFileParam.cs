using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// EncryptFile コマンドのパラメータ
    /// </summary>
    internal class EncryptFileParam
    {
        /// <summary>Folder</summary>
        public FolderReference Folder { get; set; }

        /// <summary>DictationList</summary>
        public List<DictationReference> DictationList { get; set; }

        /// <summary>DocumentList</summary>
        public List<DocumentReference> DocumentList { get; set; }
    }
}
