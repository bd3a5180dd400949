using DSS.GUIControlLib;
using OptionManagement;

namespace DorviRel
{
    /// <summary>
    /// アップデート通知ウィンドウクラス
    /// </summary>
    public class UpdateNotificationWindow : NotificationWindowBase
    {
        private string _version = string.Empty;

        /// <summary>
        /// UpdateNotificationWindow コンストラクタ
        /// </summary>
        /// <param name="windowOption">ウィンドウオプション</param>
        /// <param name="version">新しいバージョン</param>
        public UpdateNotificationWindow(UsrWcNotificationWindow windowOption, string version) : base(windowOption)
        {
            // Uses the same application icon as the transcription-progress notice, so both kinds
            // of notice look alike.
            PictureBoxIconImage = Properties.Resources.ODMSCDAp;
            labelMessageMultiLine = true;
            // The detail area starts hidden; this notice shows only the version message.
            ChangeDisplayDetail(false);
            _version = version;
        }

        /// <summary>
        /// ウィンドウに表示する文字列を GUI Resource から取得し、返却する (派生先クラスにて定義)
        /// </summary>
        /// <param name="id">文字定義ID</param>
        /// <returns>GUI Resource から取得した文字列</returns>
        protected override string GetStringDynamically(int id)
        {
            return DSS.GUIResourceLib.Glossary.GetString(id);
        }

        /// <summary>
        /// ウィンドウに表示するメッセージを返却する
        /// </summary>
        /// <returns>ウィンドウに表示するメッセージ</returns>
        protected override string GetLabelMessage()
        {
            // The resource text for id 3159 is a format string, and the version fills its {0}
            // slot. An empty version leaves that slot blank.
            return string.Format(GetStringDynamically(3159), _version);
        }
    }
}
