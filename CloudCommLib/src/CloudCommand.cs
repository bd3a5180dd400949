namespace CloudCommLib
{
    /// <summary>
    /// Commandの種類
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// 未知のCommand
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 引数なしコマンド
        /// </summary>
        NonOptions = 1,

        /// <summary>
        /// ログインコマンド
        /// </summary>
        LoginInfo = 2,

        /// <summary>
        /// Cloud再生コマンド
        /// </summary>
        PlaybackCloud = 3,

        /// <summary>
        /// Local再生コマンド
        /// </summary>
        PlaybackLocal = 4,

        // The names the program (010) uses.
        unknown = Unknown,
        login = LoginInfo,
        play_cloud = PlaybackCloud,
        play_stadalone = PlaybackLocal,

    }


    /// <summary>
    /// CommandInterface
    /// </summary>
    public interface ICloudCommand
    {
        /// <summary>
        /// Commandの種類
        /// </summary>
        CommandType CommandType { get; set; }

        /// <summary>
        /// Commandパラメータ
        /// コマンド文字列
        /// </summary>
        string Command { get; set; }
    }
}
