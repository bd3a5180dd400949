namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信処理結果. Mail errors also come back as negative codes cast to this type
    /// (-99997, -99975, -99986).
    /// </summary>
    public enum TransferResult
    {
        Success = 0,
        Error,
        E_EmptyArgument,
        E_InvalidArgument,
        E_Invalid,
        E_Invalid_OptionManager_SendReceive,
        E_Invalid_OptionManager_EmailProfileList,
        E_Invalid_EmptyEmailProfile,
        E_Invalid_EmptyDefaultEmailProfile,
        E_Invalid_Mail_Connect,
        E_Invalid_Mail_RecvList,
        E_Invalid_Mail_RecvFile,
        E_Encrypt,
        E_StartingThread,
        E_StoppingThread,
        /// <summary>送受信実行中</summary>
        A_Processing,
        /// <summary>一致するプロファイルが無い</summary>
        A_NoMatching,
        /// <summary>既に初期化済み</summary>
        AlreadyInitialized,
    }
}
