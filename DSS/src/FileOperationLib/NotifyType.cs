namespace DSS.FileOperationLib
{
    /// <summary>
    /// 作業中ファイル通知の種別
    /// </summary>
    internal enum NotifyType
    {
        /// <summary>追加</summary>
        Add,
        /// <summary>削除</summary>
        Delete,
    }
}
