namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信の起動元
    /// </summary>
    public enum SendReceiveOption
    {
        /// <summary>手動</summary>
        NoUse = 0,
        /// <summary>受信定時スレッド</summary>
        Timer,
        /// <summary>自動</summary>
        Auto,
    }
}
