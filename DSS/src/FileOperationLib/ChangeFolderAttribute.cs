/*
 * Names which single folder setting a change concerns, from the enabled state and encryption
 * through mail, FTP, backup and cleaning settings to background recognition and adaptation
 * queueing.
 */
namespace DSS.FileOperationLib
{
    /// <summary>フォルダ属性の変更属性</summary>
    internal enum ChangeFolderAttribute
    {
        /// <summary>
        /// First member with implicit value 0, so default(ChangeFolderAttribute) is None; later
        /// members are numbered by position, so inserting one shifts every value after it.
        /// </summary>
        None,

        /// <summary>有効設定の変更</summary>
        Enabled,

        /// <summary>暗号化属性の変更</summary>
        Encryption,

        /// <summary>パスワードの変更</summary>
        Password,

        /// <summary>所有者情報の変更</summary>
        Ownership,

        /// <summary>資料の添付の変更</summary>
        SupportDocument,

        /// <summary>自動ダウンロードの変更</summary>
        AutoDownload,

        /// <summary>フォーマットコンバートの変更</summary>
        FormatConversion,

        /// <summary>E-mailの変更</summary>
        EMail,

        /// <summary>E-mail予備１の変更</summary>
        EMailAlternative,

        /// <summary>FTPの変更</summary>
        FTP,

        /// <summary>FTP予備１の変更</summary>
        FTPAlternative,

        /// <summary>ジョブ通知先の変更</summary>
        Notification,

        /// <summary>バックアップ場所の変更</summary>
        Backup,

        /// <summary>クリーニング設定の変更</summary>
        Cleaning,

        /// <summary>PURGE設定の変更</summary>
        Purge,

        /// <summary>同期フォルダ名の変更</summary>
        SyncFolderName,

        /// <summary>バックアップファイルの暗号化フォーマットを変更</summary>
        EncryptionFormat,

        /// <summary>バックグラウンド音声認識設定のの変更</summary>
		BackgroundSR,
		
		/// <summary>適応キューイングの変更</summary>
		AdaptationQueuing
    }
}
