/*
 * Transfer modes numbered from zero: NoUse, then Send, Recv and All.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信のモード
    /// </summary>
    public enum TransferMode
    {
        NoUse = 0,
        Send,
        Recv,
        All,
    }
}
