using System.Collections;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib.CommandParams
{
    /// <summary>
    /// SplitDictation コマンドのパラメータ
    /// </summary>
    internal class SplitDictationParam
    {
        /// <summary>Folder</summary>
        public FolderReference Folder { get; set; }

        /// <summary>Dictation</summary>
        public DictationReference Dictation { get; set; }

        /// <summary>FileNames</summary>
        public Queue<string> FileNames { get; set; }

        /// <summary>SplitPosition</summary>
        public int SplitPosition { get; set; }

        /// <summary>AudioFormat</summary>
        public AudioFormat AudioFormat { get; set; }
    }
}
