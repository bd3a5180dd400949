using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// ExportAdaptationData コマンドのパラメータ
    /// </summary>
    internal class ExportAdaptationDataParam
    {
        /// <summary>SourceDictationRef</summary>
        public DictationReference SourceDictationRef { get; set; }

        /// <summary>DestFolderPath</summary>
        public string DestFolderPath { get; set; }
    }
}
