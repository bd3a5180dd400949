using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// ExportFile コマンドのパラメータ
    /// </summary>
    internal class ExportFileParam
    {
        /// <summary>SourceFolder</summary>
        public FolderReference SourceFolder { get; set; }

        /// <summary>SourceDictationList</summary>
        public List<DictationReference> SourceDictationList { get; set; }

        /// <summary>SourceDocumentList</summary>
        public List<DocumentReference> SourceDocumentList { get; set; }

        /// <summary>DestFolder</summary>
        public string DestFolder { get; set; }

        /// <summary>OriginalDelete</summary>
        public bool OriginalDelete { get; set; }

        /// <summary>DeleteKind</summary>
        public DeleteKinds DeleteKind { get; set; }
    }
}
