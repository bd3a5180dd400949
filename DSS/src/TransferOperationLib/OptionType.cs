namespace DSS.TransferOperationLib
{
    /// <summary>
    /// オプションの有効/無効 (送受信設定の値)
    /// </summary>
    public enum OptionType : uint
    {
        Disable = 0,
        Enable = 1,
    }
}
