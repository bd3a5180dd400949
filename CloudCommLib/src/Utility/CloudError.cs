namespace CloudCommLib.Utility
{
    /// <summary>
    /// CloudApiのエラー種別
    /// </summary>
    public enum CloudError
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 指定された音声データは存在しません。
        /// </summary>
        ErrorDictationNotExist,

        /// <summary>
        /// ライセンス未割当
        /// </summary>
        ErrorLicenseNotAssigned,

        /// <summary>
        /// アカウントロック
        /// </summary>
        ErrorAccountLocked,

        /// <summary>
        /// ライセンス有効期限切れ
        /// </summary>
        ErrorLicenseExpired,

        /// <summary>
        /// リクエスト値エラー
        /// </summary>
        ErrorRequestParameter,

        /// <summary>
        /// トークン認証エラー
        /// </summary>
        ErrorTokenServer,

        /// <summary>
        /// 認証エラー
        /// </summary>
        ErrorTokenClient,

        /// <summary>
        /// webサーバエラー
        /// </summary>
        ErrorServer,

        /// <summary>
        /// webサーバ内部エラー内部エラー
        /// </summary>
        ErrorServerInternal,

        /// <summary>
        /// その他のエラー
        /// </summary>
        OtherError,

        // The names the program (010) uses, joined to the values above in the order of their
        // message ids (CloudApiErrorMessageHelper).
        NotAllowedIpOrNetwork = ErrorDictationNotExist,
        CertificateInformationIsIncorrect = ErrorLicenseNotAssigned,
        UserInformationIsIncorrect = ErrorAccountLocked,
        ServerUrlIncorrect = ErrorLicenseExpired,
        ErrorOccurs = ErrorRequestParameter,
        NotFound = ErrorTokenServer,
        ResourceConflict = ErrorTokenClient,
        Unauthorized = ErrorServer,
        BadReq = ErrorServerInternal,
        Other = OtherError,

        /// <summary>
        /// 通信エラー（Cloud以外）
        /// </summary>
        NetworkError = 100,

        /// <summary>
        /// 再ログインが必要
        /// </summary>
        NeedReLogin,
    }
}
