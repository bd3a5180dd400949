namespace DSS.FileOperationLib
{
    /// <summary>
    /// 清書開始時に起動する対象の種類
    /// </summary>
    internal enum BootType
    {
        /// <summary>起動しない</summary>
        None,
        /// <summary>アプリケーション</summary>
        Application,
        /// <summary>リンクされた文書</summary>
        LinkedFile,
        /// <summary>テンプレート</summary>
        Template,
    }
}
