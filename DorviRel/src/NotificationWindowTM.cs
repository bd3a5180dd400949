using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.WorkflowLib;
using OptionManagement;

namespace DorviRel
{
    /// <summary>
    /// 転記状況通知ウィンドウクラス(転記モード)
    /// </summary>
    public class NotificationWindowTM : NotificationWindowBase
    {
        /// <summary>
        /// NotificationWindowTM コンストラクタ
        /// </summary>
        /// <param name="windowOption">ウィンポオプション</param>
        public NotificationWindowTM(UsrWcNotificationWindow windowOption) : base(windowOption)
        {
            // Uses the same application icon as the update notice.
            PictureBoxIconImage = Properties.Resources.ODMSCDAp;
        }

        /// <summary>
        /// ウィンドウに表示する文字列を GUI Resource から取得し、返却する
        /// </summary>
        /// <param name="id">文字定義ID</param>
        /// <returns>GUI Resource から取得した文字列</returns>
        protected override string GetStringDynamically(int id)
        {
            return Glossary.GetString(id);
        }

        /// <summary>
        /// ウィンドウに表示するメッセージを返却する
        /// </summary>
        /// <returns>ウィンドウに表示するメッセージ</returns>
        protected override string GetLabelMessage()
        {
            // This notice always shows the same fixed message, whatever the transcription state.
            return GetStringDynamically(1594);
        }

        /// <summary>
        /// 転記処理の実行権限オブジェクトを取得する
        /// </summary>
        /// <returns>実行権限オブジェクト</returns>
        protected override ExecuteAuthorize GetAuthorize()
        {
            // The name must match the one used wherever transcription is run. Otherwise this
            // window and the transcription work would not share one execution right.
            return ExecuteAuthorize.GetAuthorize("TRANSCRIPTION_MUTEX");
        }

        /// <summary>
        /// ウィンドウオプションを更新する
        /// </summary>
        /// <param name="windowOption">ウィンドウオプション</param>
        protected override void SaveWindowOption(UsrWcNotificationWindow windowOption)
        {
            // The change is only stored on the option manager here. It reaches disk when Main
            // calls WriteOptionData at exit.
            UtilDataManager.GetInstance().OptionManager.SetUsrWcNotificationWindow(windowOption);
        }
    }
}
