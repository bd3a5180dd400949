namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信状態の変更イベント
    /// </summary>
    public delegate void TransferEventHandler(object sender, ChangeStatusbarSettingEventArgs e);

    /// <summary>
    /// 受信処理
    /// </summary>
    public delegate void ThreadReceiveAsync();
}
