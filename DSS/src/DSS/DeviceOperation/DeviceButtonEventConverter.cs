namespace DSS.DeviceOperation
{
    /// <summary>
    /// デバイスのボタンイベント変換
    /// The one converter of recorder and foot-switch button events, made when the program starts.
    /// </summary>
    public class DeviceButtonEventConverter
    {
        private static readonly DeviceButtonEventConverter instance = new DeviceButtonEventConverter();

        private DeviceButtonEventConverter()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static DeviceButtonEventConverter GetInstance()
        {
            return instance;
        }
    }
}
