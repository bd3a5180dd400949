namespace DSS.FileOperationLib
{
    /// <summary>非同期で実行するコマンド</summary>
    public enum AsyncCommand
    {
        /// <summary>不明</summary>
        Unknown = 0,

        /// <summary>ディクテーションの削除</summary>
        DeleteDictation,

        /// <summary>ドキュメントの削除</summary>
        DeleteDocument,

        /// <summary>フォルダの削除</summary>
        DeleteFolder,

        /// <summary>ディクテーションファイルのインポート</summary>
        ImportFile,

        /// <summary>ディクテーションのエクスポート</summary>
        ExportDictationFile,

        /// <summary>ドキュメントのエクスポート</summary>
        ExportDocumentFile,

        /// <summary>ファイルの貼り付け</summary>
        PasteFile,

        /// <summary>ファイルのドロップ</summary>
        FileDrop,

        /// <summary>リムーバブルデバイスへのアップロード</summary>
        UploadToDevice,

        /// <summary>リムーバブルデバイスからのダウンロード</summary>
        DownloadFromDevice,

        /// <summary>リムーバブルデバイスから一時保存フォルダへのダウンロード</summary>
        DownloadFilesFromDevice,

        /// <summary>リムーバブルデバイスの自動ダウンロード</summary>
        AutoDownloadFromDevice,

        /// <summary>ディクテーションファイルの暗号化</summary>
        DoEncryptDictationFile,

        /// <summary>ドキュメントファイルの暗号化</summary>
        DoEncryptDocumentFile,

        /// <summary>ディクテーションファイルの復号化</summary>
        DoDecryptDictationFile,

        /// <summary>ドキュメントファイルの復号化</summary>
        DoDecryptDocumentFile,

        /// <summary>ディクテーションファイルの連結</summary>
        JoinDictation,

        /// <summary>ディクテーションファイルの分割</summary>
        SplitDictation,

        /// <summary>フォーマットコンバート</summary>
        ConvertDictation,

        /// <summary>バックグラウンド認識</summary>
        StartBackgroundVR,

        /// <summary>音響適応の実行</summary>
        StartAcoAdaptation,

        /// <summary>語彙適応の実行</summary>
        StartVocAdaptation,
        
        /// <summary>言語モデル自動生成の実行</summary>
        StartVocExtention,

        /// <summary>適応ログの削除</summary>
        DeleteAdaptationLog,

        /// <summary>適応データのエクスポート</summary>
        ExportAdaptationData,
        
		/// <summary>通信状態の復帰</summary>
		RestorationNetwokStatus,

		/// <summary>WCS連携のダウンロード</summary>
		WCSDownload
    }
}
