/*
 * Plain mutable record tying one device connection to its upload-scan state; only the path list is
 * initialized, to an empty list, so DeviceEventArgs starts null and IsProcessed starts false.
 */
namespace DorviRel.Utility
{
    public class ConnectedDevice
    {
        /// <summary>
        /// 色々なデバイスアーギュメントを格納
        /// </summary>
        public DSS.DeviceOperation.DeviceController.DeviceConnectEventArgs DeviceEventArgs { get; set; }
        /// <summary>
        /// 起動時にアップロード対象ファイルを探索済みか
        /// </summary>
        public bool IsProcessed { get; set; }
        /// <summary>
        /// アップロードキャッシュにコピーされたデバイスファイルのパス
        /// </summary>
        public System.Collections.Generic.List<string> UploadTargetFilePathList { get; set; } = new System.Collections.Generic.List<string>();
    }
}
