namespace DSS.FileOperationLib
{
    /// <summary>
    /// 処理後に元ファイルを削除するときの削除方法
    /// </summary>
    public enum DeleteKinds
    {
        /// <summary>ファイルを削除する</summary>
        Delete = 0,
    }
}
