namespace CloudCommLib.Model
{
    /// <summary>
    /// ログイン情報
    /// </summary>
    public class LoginInfo : ICloudCommand
    {
        /// <summary>
        /// Cloouコマンドの種類
        /// </summary>
        public CommandType CommandType { get; set; }

        /// <summary>
        /// Commandパラメータ
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// アクセストークン
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// リフレッシュトークン
        /// </summary>
        public string RefreshToken { get; set; }
        /// <summary>
        /// 言語ID
        /// </summary>
        public string Language { get; set; }

    }


}
