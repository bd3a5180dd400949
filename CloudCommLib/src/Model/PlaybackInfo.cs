namespace CloudCommLib.Model
{
    /// <summary>
    /// Playback情報
    /// </summary>
    public class PlaybackInfo : ICloudCommand
    {

        /// <summary>
        /// Cloouドコマンドの種類
        /// </summary>
        public CommandType CommandType { get; set; }

        /// <summary>
        /// Commandパラメータ
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// 音声ID
        /// </summary>
        public string AudioId { get; set; }
    }
}
