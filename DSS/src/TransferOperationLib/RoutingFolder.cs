/*
 * Holds a routing destination: a folder path, whether files are saved encrypted, and a password.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// ルーチングの情報を持つクラス
    /// </summary>
    public class RoutingFolder
    {
        /// <summary>格納フォルダ</summary>
        private string folderPath = string.Empty;
        /// <summary>送信フォルダへ暗号化して保存する:true/保存しない:false</summary>
        private bool encryption = false;
        /// <summary>パスワード</summary>
        private string password = string.Empty;

        #region プロパティ
        /// <summary>
        /// 格納フォルダのアクセッサ
        /// </summary>
        public string Path
        {
            get
            {
                return this.folderPath;
            }
            set
            {
                // A null value is stored as an empty string, so Path never returns null and an
                // unset folder reads as an empty string.
                this.folderPath = value != null ? value : string.Empty;
            }
        }
        /// <summary>
        /// 暗号化状態のアクセッサ
        /// </summary>
        public bool Encryption
        {
            get
            {
                return this.encryption;
            }
            set
            {
                this.encryption = value;
            }
        }
        /// <summary>
        /// 設定したパスワードのアクセッサ
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                // Null is normalized to an empty string here as well; the Encryption flag is kept
                // separately and does not depend on whether a password is set.
                this.password = value != null ? value : string.Empty;
            }
        }
        #endregion
    }
}
