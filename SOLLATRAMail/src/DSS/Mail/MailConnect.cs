/*
 * Server connection settings held in a mutable struct of public fields; SetSSLParam and SetSSLType
 * change the fields of the value they are called on, so calling them on a copy leaves the original
 * unchanged.
 */
namespace DSS.Mail
{
    /// <summary>
    /// メールサーバ接続情報
    /// </summary>
    public struct MailConnect
    {
        /// <summary>アカウント名</summary>
        public string userName;
        /// <summary>パスワード</summary>
        public string password;
        /// <summary>サーバ名 (Outlookの場合はプロファイル名)</summary>
        public string hostName;
        /// <summary>ポート番号 (0はプロトコルの既定ポート)</summary>
        public uint port;
        /// <summary>SMTP認証を行うか</summary>
        public bool isSMTPAuth;
        /// <summary>OAuth認証を使うか</summary>
        public bool IsOutlook;
        /// <summary>SSLタイプ</summary>
        public enumSSLType sslType;
        /// <summary>SSLモード</summary>
        public enumSSLMode sslMode;

        /// <summary>
        /// SSLタイプとモードを設定
        /// </summary>
        public void SetSSLParam(enumSSLType type, enumSSLMode mode)
        {
            // Type and mode are set together here; SetSSLType changes only the type and leaves
            // sslMode as it was.
            sslType = type;
            sslMode = mode;
        }

        /// <summary>
        /// SSLタイプを設定
        /// </summary>
        public void SetSSLType(enumSSLType type)
        {
            sslType = type;
        }
    }
}
