using System;
using System.Collections.Generic;
using DSS.DictationLib;
using DSS.FolderLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// アイテムの状態が変わったフォルダと、そのアイテム
    /// </summary>
    public class ItemStatusChangedEventArgs : EventArgs
    {
        /// <summary>対象フォルダ</summary>
        public FolderReference targetFolder;
        /// <summary>対象ディクテーション</summary>
        public List<DictationReference> dictationList;
        /// <summary>対象ドキュメント</summary>
        public List<DocumentReference> documentList;
    }
}
