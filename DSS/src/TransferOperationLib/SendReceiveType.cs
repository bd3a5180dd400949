/*
 * Direction of a transfer: sending is zero, receiving one.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送信か受信か
    /// </summary>
    public enum SendReceiveType
    {
        Send = 0,
        Receive = 1,
    }
}
