namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 固定値定義クラス
    /// </summary>
    public class StaticValues
    {
        /// <summary>ログ出力（DSSSendReceiveOperation.TransferOperationExec)</summary>
        public const string TO_TRANSFEROPERATION_CLASSNAME = "TransferOperationExec";
        /// <summary>ログ出力（DSSSendReceiveOperation.SRThread)</summary>
        public const string TO_THREAD_CLASSNAME            = "SRThread";
        /// <summary>ログ出力（DSSSendReceiveOperation.AddressListAccess)</summary>
        public const string TO_ADDRESSLIST_CLASSNAME       = "AddressListAccess";

        /// <summary>ログ出力（INFOレベルのメッセージ開始）</summary>
        public const string INFO_TO_METHOD_START = "Method_Start";
        /// <summary>ログ出力（INFOレベルのメッセージ終了）</summary>
        public const string INFO_TO_METHOD_END = "Method_End";
        /// <summary>ログ出力（INFOレベルのメッセージ排他開始）</summary>
        public const string INFO_TO_LOCKSTART = "lock start";

        /// <summary>ログ出力（ERRORレベルのメッセージ_引数：OptionManagerの値が不正）</summary>
        public const string ERROR_TO_1 = "引数：OptionManagerの値が不正";
        /// <summary>ログ出力（ERRORレベルのメッセージ_引数：SenderNameの値が不正）</summary>
        public const string ERROR_TO_65 = "引数：senderNameの値が不正";
        /// <summary>ログ出力（ERRORレベルのメッセージ_引数：profileNameの値が不正）</summary>
        public const string ERROR_TO_70 = "引数：profileNameの値が不正";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのSendReceive情報取得処理失敗）</summary>
        public const string ERROR_TO_2 = "OptionManagerのSendReceive情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのFTPProfileList情報取得処理失敗）</summary>
        public const string ERROR_TO_10 = "OptionManagerのFTPProfileList情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのAuthorRule情報取得処理失敗）</summary>
        public const string ERROR_TO_15 = "OptionManagerのAuthorRule情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのFolderList情報取得処理失敗）</summary>
        public const string ERROR_TO_16 = "OptionManagerのFolderList情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのEmail情報取得処理失敗）</summary>
        public const string ERROR_TO_34 = "OptionManagerのEmail情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのEmail情報のデータが存在しない）</summary>
        public const string ERROR_TO_35 = "OptionManagerのEmail情報のデータが存在しない";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのSendReceive情報のデータが存在しない）</summary>
        public const string ERROR_TO_36 = "OptionManagerのSendReceive情報のデータが存在しない";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのEmailProfileList情報取得処理失敗）</summary>
        public const string ERROR_TO_37 = "OptionManagerのEmailProfileList情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのReceive情報取得処理失敗）</summary>
        public const string ERROR_TO_46 = "OptionManagerのReceive情報取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのEmailProfile情報更新処理失敗）</summary>
        public const string ERROR_TO_58 = "OptionManagerのEmailProfile情報更新処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのEmailProfileList情報のデータが存在しない）</summary>
        public const string ERROR_TO_60 = "OptionManagerのEmailProfileList情報のデータが存在しない";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのPopSmtpAddress取得処理失敗）</summary>
        public const string ERROR_TO_66 = "OptionManagerのPopSmtpAddress取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_OptionManagerのFTPProfile情報更新処理失敗）</summary>
        public const string ERROR_TO_69 = "OptionManagerのFTPProfile情報更新処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_sendThreadのStartProcess処理失敗）</summary>
        public const string ERROR_TO_3 = "sendThreadのStartProcess処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_sendThreadのTerminate処理失敗）</summary>
        public const string ERROR_TO_4 = "sendThreadのTerminate処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_receiveThreadのStartProcess処理失敗）</summary>
        public const string ERROR_TO_5 = "receiveThreadのStartProcess処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_receiveThreadのTerminate処理失敗）</summary>
        public const string ERROR_TO_8 = "receiveThreadのTerminate処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_自動送受信のThreadへの設定に失敗）</summary>
        public const string ERROR_TO_25 = "自動送受信のThreadへの設定に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_TransferOperationのインスタンス作成失敗）</summary>
        public const string ERROR_TO_7 = "TransferOperationのインスタンス作成失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_自動送受信Threadの開始処理で例外）</summary>
        public const string ERROR_TO_6 = "自動送受信Threadの開始処理で例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_Terminate処理時に例外）</summary>
        public const string ERROR_TO_9 = "Terminate処理時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_受信ルール取得時に例外）</summary>
        public const string ERROR_TO_17 = "受信ルール取得時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPサーバでの処理で例外）</summary>
        public const string ERROR_TO_13 = "FTPサーバでの処理で例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_送受信Threadの起動時に例外）</summary>
        public const string ERROR_TO_19 = "送受信Threadの起動時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバの切断時に例外）</summary>
        public const string ERROR_TO_23 = "メールサーバの切断時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_自動送受信のThreadへの設定で例外）</summary>
        public const string ERROR_TO_26 = "自動送受信のThreadへの設定で例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メール送信時に例外）</summary>
        public const string ERROR_TO_28 = "メール送信時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_送信処理時に例外）</summary>
        public const string ERROR_TO_32 = "送信処理時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTP送信時に例外）</summary>
        public const string ERROR_TO_45 = "FTP送信時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_受信処理時に例外）</summary>
        public const string ERROR_TO_48 = "受信処理時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTP受信時に例外）</summary>
        public const string ERROR_TO_54 = "FTP受信時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メール受信時に例外）</summary>
        public const string ERROR_TO_59 = "メール受信時に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバ接続時の例外）</summary>
        public const string ERROR_TO_67 = "メールサーバ接続時の例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPサーバへのConnectに失敗）</summary>
        public const string ERROR_TO_11 = "FTPサーバへのConnectに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPサーバからのFileListの取得失敗）</summary>
        public const string ERROR_TO_12 = "FTPサーバからのFileListの取得失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPサーバ接続の切断処理失敗）</summary>
        public const string ERROR_TO_14 = "FTPサーバ接続の切断処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPサーバへのファイルのアップロードの処理に失敗）</summary>
        public const string ERROR_TO_44 = "FTPサーバへのファイルのアップロードの処理に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTP受信ファイル一覧の取得に失敗）</summary>
        public const string ERROR_TO_49 = "FTP受信ファイル一覧の取得に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPダウンロードに処理に失敗）</summary>
        public const string ERROR_TO_50 = "FTPダウンロードに処理に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FTPファイル削除処理に例外）</summary>
        public const string ERROR_TO_72 = "FTPファイル削除処理に例外";
        /// <summary>ログ出力（ERRORレベルのメッセージ_手動での送信または受信実行中）</summary>
        public const string ERROR_TO_18 = "手動での送信または受信実行中";
        /// <summary>ログ出力（ERRORレベルのメッセージ_GetEmailDefaultProfile処理失敗）</summary>
        public const string ERROR_TO_20 = "GetEmailDefaultProfile処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_SendFtpDocument処理失敗）</summary>
        public const string ERROR_TO_29 = "SendFtpDocument処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_SendMail処理失敗）</summary>
        public const string ERROR_TO_30 = "SendMail処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_sendFtpDictation処理失敗）</summary>
        public const string ERROR_TO_31 = "sendFtpDictation処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_SendFtpFiles処理失敗）</summary>
        public const string ERROR_TO_43 = "SendFtpFiles処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_GetRouting処理失敗）</summary>
        public const string ERROR_TO_51 = "GetRouting処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_receiveMail処理失敗）</summary>
        public const string ERROR_TO_57 = "receiveMail処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバへのConnectに失敗）</summary>
        public const string ERROR_TO_21 = "メールサーバへのConnectに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバ接続の切断処理失敗）</summary>
        public const string ERROR_TO_22 = "メールサーバ接続の切断処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メール送信処理に失敗）</summary>
        public const string ERROR_TO_27 = "メール送信処理に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバからのRecvlistの取得失敗）</summary>
        public const string ERROR_TO_56 = "メールサーバからのRecvlistの取得失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバからのRecvfileの取得失敗）</summary>
        public const string ERROR_TO_64 = "メールサーバからのRecvfileの取得失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールアドレス一覧の取得処理失敗）</summary>
        public const string ERROR_TO_68 = "メールアドレス一覧の取得処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_メールサーバのメール削除処理失敗）</summary>
        public const string ERROR_TO_71 = "メールサーバのメール削除処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FileOperationのGetSendItems処理失敗）</summary>
        public const string ERROR_TO_33 = "FileOperationのGetSendItems処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FileOperationのSaveSentItem処理失敗）</summary>
        public const string ERROR_TO_42 = "FileOperationのSaveSentItem処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_FileOperationのSaveReceiveFile処理失敗）</summary>
        public const string ERROR_TO_53 = "FileOperationのSaveReceiveFile処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_送信ファイルオープンに失敗）</summary>
        public const string ERROR_TO_38 = "送信ファイルオープンに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_管理ファイルオープンに失敗）</summary>
        public const string ERROR_TO_39 = "管理ファイルオープンに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_InstructionCommentファイルオープンに失敗）</summary>
        public const string ERROR_TO_40 = "InstructionCommentファイルオープンに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_音声認識ドキュメントファイルオープンに失敗）</summary>
        public const string ERROR_TO_75 = "音声認識ドキュメントファイルオープンに失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_1ファイルで添付可能なサイズを超えています）</summary>
        public const string ERROR_TO_41 = "1ファイルで添付可能なサイズを超えています";
        /// <summary>ログ出力（ERRORレベルのメッセージ_受信処理に失敗）</summary>
        public const string ERROR_TO_47 = "受信処理に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_ファイルの復号に失敗）</summary>
        public const string ERROR_TO_52 = "ファイルの復号に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_デフォルト設定されているプロファイルが存在しない）</summary>
        public const string ERROR_TO_61 = "デフォルト設定されているプロファイルが存在しない";
        /// <summary>ログ出力（ERRORレベルのメッセージ_MailAttachedFileCryptのDecrypt処理失敗）</summary>
        public const string ERROR_TO_62 = "MailAttachedFileCryptのDecrypt処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_DssCryptのDecryptFile処理失敗）</summary>
        public const string ERROR_TO_63 = "DssCryptのDecryptFile処理失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_管理ファイルの操作に失敗）</summary>
        public const string ERROR_TO_73 = "管理ファイルの操作に失敗";
        /// <summary>ログ出力（ERRORレベルのメッセージ_ファイル名の解析に失敗）</summary>
        public const string ERROR_TO_74 = "ファイル名の解析に失敗";
        /// <summary>ログ出力（WARNレベルのメッセージ_TransferOperationは初期化済み）</summary>
        public const string WARN_TO_1 = "既にTransferOperationは初期化済み";
        /// <summary>ログ出力（WARNレベルのメッセージ_一致するデータが存在しない）</summary>
        public const string WARN_TO_2 = "一致するデータが存在しない";
        /// <summary>ログ出力（WARNレベルのメッセージ_Reply-toが指定されていない）</summary>
        public const string WARN_TO_3 = "Reply-toが指定されていない";
        /// <summary>ログ出力（WARNレベルのメッセージ_メール送信対応のデバイス以外から送信されたメールのため、受信対象外）</summary>
        public const string WARN_TO_4 = "メール送信対応のデバイス以外から送信されたメールのため、受信対象外";
        /// <summary>ログ出力（FATALレベルのメッセージ_自動送受信設定時）</summary>
        public const string FATAL_TO_1 = "自動送受信Threadの初期設定時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_Terminate処理時）</summary>
        public const string FATAL_TO_2 = "Terminate処理時:";
        /// <summary>ログ出力（FATALレベルのメッセージ_modeの値異常）</summary>
        public const string FATAL_TO_3 = "modeの値異常";
        /// <summary>ログ出力（FATALレベルのメッセージ_FTPサーバでの処理時）</summary>
        public const string FATAL_TO_4 = "FTPサーバでの処理時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_受信ルール取得時）</summary>
        public const string FATAL_TO_5 = "受信ルール取得時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_MyModuleTypeの値異常）</summary>
        public const string FATAL_TO_6 = "MyModuleTypeの値異常";
        /// <summary>ログ出力（FATALレベルのメッセージ_送受信Thread起動時）</summary>
        public const string FATAL_TO_7 = "送受信Thread起動時";
        /// <summary>ログ出力（FATALレベルのメッセージ_メールサーバの切断時）</summary>
        public const string FATAL_TO_8 = "メールサーバの切断時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_自動送受信設定時）</summary>
        public const string FATAL_TO_9 = "自動送受信設定時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_メールの送信時）</summary>
        public const string FATAL_TO_10 = "メールの送信時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_送信処理時）</summary>
        public const string FATAL_TO_11 = "送信処理時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_管理ファイルオープン時）</summary>
        public const string FATAL_TO_12 = "管理ファイルオープン時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_送信ファイルオープン時）</summary>
        public const string FATAL_TO_13 = "送信ファイルオープン時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_InstructionCommentファイルオープン時）</summary>
        public const string FATAL_TO_14 = "InstructionCommentファイルオープン時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_音声認識ドキュメントファイルオープン時）</summary>
        public const string FATAL_TO_76 = "音声認識ドキュメントファイルオープン時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_optionの値異常）</summary>
        public const string FATAL_TO_15 = "optionの値異常";
        /// <summary>ログ出力（FATALレベルのメッセージ_FTPのアップロード処理時）</summary>
        public const string FATAL_TO_16 = "FTPのアップロード処理時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_受信処理時）</summary>
        public const string FATAL_TO_17 = "受信処理時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_FTPファイル受信時）</summary>
        public const string FATAL_TO_18 = "FTPファイル受信時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_メール受信時）</summary>
        public const string FATAL_TO_19 = "メール受信時：";
        /// <summary>ログ出力（FATALレベルのメッセージ_メールサーバ接続時）</summary>
        public const string FATAL_TO_20 = "メールサーバ接続時：";

        /// <summary>port番号のデフォルト値</summary>
        public static uint PORT_DEFAULT = 0;
        /// <summary>文法指摘fileの区切り文字</summary>
        public static string PIRIOD = ".";

        /// <summary>1分</summary>
        public static int MINUTE_DEFAULT = 60;
        /// <summary>1000ミリ秒</summary>
        public static int SECOND_DEFAULT = 1000;

        /// <summary>送信出力Fileの拡張子</summary>
        public static string MANAGEMENT_EXTENSION = ".xml";
        /// <summary>
        /// バイトからキロバイト変換用定数
        /// </summary>
        public static long BYTE_CHANGING_SIZE = 1024;

        /// <summary>時間を表すフォーマット</summary>
        public static string DATETIME_FORMAT = "yyyyMMddHHmmss";
    }
}
