namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信の状態. The Receiving* names are the tray form's names of the receive states.
    /// </summary>
    public enum TransferStatusId
    {
        SEND_INIT = 0,
        SEND_START,
        ReceivingStart = SEND_START,
        SEND_CONNECTING,
        SEND_RECEIVING,
        SEND_SAVE_FILE_START,
        ReceivingSaveFile = SEND_SAVE_FILE_START,
        SEND_SAVE_FILE_END,
        SEND_FAILED,
        ReceivingError = SEND_FAILED,
        /// <summary>エラーダイアログを自動で開く失敗 (サーバがアカウント名かパスワードを拒否した)</summary>
        SEND_FAILED_DLG_AUTOOPEN,
        ReceivingErrorPass = SEND_FAILED_DLG_AUTOOPEN,
        SEND_FINISHED,
        SEND_END,
        ReceivingEnd = SEND_END,
    }
}
