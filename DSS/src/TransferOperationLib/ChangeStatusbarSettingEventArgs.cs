/*
 * Carries the state of a send or receive run to status bar handlers: a TransferStatusId, a
 * progress value, a message, whether receiving continues past errors, the running TransferMode,
 * and whether mail or FTP is being processed. Both constructors start from SEND_INIT, zero
 * progress and an empty message. UpdatedEventArgs then overwrites six of these fields at once, so
 * one instance can be refilled between updates. IsAllSuccess and extendstatus are set only through
 * their own properties.
 */
using System;

namespace DSS.TransferOperationLib
{
    /// <summary>
    /// ステータスバー変更イベント引数クラス
    /// </summary>
    public class ChangeStatusbarSettingEventArgs : EventArgs
    {
        /// <summary>変更ステータスの情報</summary>
        private TransferStatusId status;
        /// <summary>プログレス値</summary>
        private int progress;
        /// <summary>表示メッセージ</summary>
        private string dialogMessage;

        /// <summary>受信はエラーでも次へ処理する</summary>
        private bool _IsExecAutomatic;
        /// <summary>メールの処理中:true / FTPの処理中:false</summary>
        private bool _isMail;
        /// <summary>送受信実行中のモード</summary>
        private TransferMode _eSendAndRecv;

        /// <summary>送受信上の問題による、送信できなかったファイル（サーバのサイズ上限・60文字上限）</summary>
        private bool _isAllSuccess;

        /// <summary>拡張のステータス</summary>
        private uint _extendstatus;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChangeStatusbarSettingEventArgs(bool isExecAutomatic, TransferMode eSendAndRecv) 
        {
            this.status = TransferStatusId.SEND_INIT;
            this.progress = 0;
            this.dialogMessage = string.Empty;
            // This goes through the property, which writes the same field; IsMail, IsAllSuccess
            // and extendstatus keep their defaults of false and 0.
            this.IsExecAutomatic = isExecAutomatic;
            this._eSendAndRecv = eSendAndRecv;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChangeStatusbarSettingEventArgs()
        {
            // IsExecAutomatic, IsMail and IsAllSuccess stay false, and eSendAndRecv holds the
            // default TransferMode value.
            this.status = TransferStatusId.SEND_INIT;
            this.progress = 0;
            this.dialogMessage = string.Empty;
        }

        /// <summary>
        /// 更新値を設定する
        /// </summary>
        /// <param name="changeStatus">変更ステータスの情報</param>
        /// <param name="changeProgress">変更プログレス値</param>
        /// <param name="changeDialogMessage">変更表示メッセージ</param>
        /// <param name="isExecAutomatic">受信はエラーでも次へ処理する</param>
        public void UpdatedEventArgs(TransferStatusId changeStatus, int changeProgress, string changeDialogMessage,
            bool isExecAutomatic, TransferMode eMode, bool isMail) 
        {
            // IsAllSuccess and extendstatus are not touched here, so values set for an earlier
            // update remain unless the caller resets them.
            this.status = changeStatus;
            this.progress = changeProgress;
            this.dialogMessage = changeDialogMessage;
            this._IsExecAutomatic = isExecAutomatic;
            this._eSendAndRecv = eMode;
            this._isMail = isMail;
        }

        #region プロパティ
        /// <summary>
        /// 変更ステータスのアクセッサ
        /// </summary>
        public TransferStatusId changeStatus
        {
            get { return this.status; }
            set { this.status = value; }
        }
        /// <summary>
        /// プログレス値のアクセッサ
        /// </summary>
        public int changeProgress
        {
            // No range check is made, so any int, including negative values or values above 100,
            // passes through as given.
            get { return this.progress; }
            set { this.progress = value; }
        }
        /// <summary>
        /// 変更表示メッセージアクセッサ
        /// </summary>
        public string changeDialogMessage
        {
            get { return this.dialogMessage; }
            set { this.dialogMessage = value; }
        }

        /// <summary>
        /// 受信はエラーでも次へ処理する
        /// </summary>
        public bool IsExecAutomatic
        {
            get { return this._IsExecAutomatic; }
            set { this._IsExecAutomatic = value; }
        }
        /// <summary>
        /// 送受信実行中ののモード
        /// </summary>
        public TransferMode eSendAndRecv
        {
            get { return this._eSendAndRecv; }
            set { this._eSendAndRecv = value; }
        }
        /// <summary>
        /// メールの処理中:true / FTPの処理中:false
        /// </summary>
        public bool IsMail
        {
            get { return this._isMail; }
            set { this._isMail = value; }
        }
        /// <summary>
        /// 送受信上の問題による、送信できなかったファイル（サーバのサイズ上限・60文字上限）
        /// </summary>
        public bool IsAllSuccess
        {
            // Neither constructor nor UpdatedEventArgs changes this flag, so it is true only after
            // a caller sets it.
            get { return this._isAllSuccess; }
            set { this._isAllSuccess = value; }
        }

        /// <summary>
        /// 拡張のステータス
        /// </summary>
        public uint extendstatus
        {
            // The value is stored and returned as given; nothing in this class interprets it.
            get { return this._extendstatus; }
            set { this._extendstatus = value; }
        }
        #endregion
    }
}
