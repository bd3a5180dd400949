namespace DSS.FolderLib
{
    /// <summary>
    /// フォルダが扱うファイルの種類
    /// </summary>
    public enum FoldersTargetFile
    {
        /// <summary>音声ファイル</summary>
        Dictation,
        /// <summary>文書ファイル</summary>
        Document,
    }
}
