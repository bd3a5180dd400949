using OlyAudComLib;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// Holds one button event from OlyAudComLib. The three values are assigned only in the
    /// constructor and have private setters, so they do not change afterwards.
    /// </summary>
    public class ASDKButtonEventInfo
    {
        #region プロパティ

        /// <summary>
        /// ボタンＩＤ
        /// </summary>
        public oaButtonID ButtonID { get; private set; }

        /// <summary>
        /// 機能ＩＤ
        /// </summary>
        public oaFunctionID FunctionID { get; private set; }

        /// <summary>
        /// ボタンイベント
        /// </summary>
        public oaButtonEvent ButtonEvent { get; private set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="buttonID">ボタンID</param>
        /// <param name="functionID">機能ＩＤ</param>
        /// <param name="buttonEvent">ボタンイベント</param>
        public ASDKButtonEventInfo( oaButtonID buttonID , oaFunctionID functionID , oaButtonEvent buttonEvent )
        {
            this.ButtonID = buttonID;
            this.FunctionID = functionID;
            this.ButtonEvent = buttonEvent;
        }
    }
}
