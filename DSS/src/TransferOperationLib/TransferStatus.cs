/*
 * Collects the status of a send or receive run for display: a TransferStatusId, a dialog message,
 * an icon name, a list of detail messages and an apply flag. Each Add overload records its input
 * and sets the apply flag, so a reader can tell that something changed. Clear resets everything,
 * while Stop resets only the status and the message. Messages are normalized to CRLF line breaks,
 * either when read or when a detail line is stored.
 */
namespace DSS.TransferOperationLib
{
    using System;
    using System.Collections;

    /// <summary>
    /// 送受信ステータス情報クラス
    /// </summary>
    public class TransferStatus
    {
        /// <summary> 送受信状態変更フラグ </summary>
        private bool apply;
        /// <summary>
        /// Thread処理内の状態
        /// </summary>
        private TransferStatusId statusId;
        /// <summary> 表示メッセージ </summary>
        private string dialogMessage;
        /// <summary> message represents error or worning </summary>
        private string dialogIcon;
        /// <summary> 表示詳細メッセージ </summary>
        private ArrayList detailMessage;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransferStatus()
        {
            this.statusId = TransferStatusId.SEND_INIT;
            this.apply = false;
            this.detailMessage = new ArrayList();
            this.dialogMessage = string.Empty;
            dialogIcon = string.Empty;
        }

        /// <summary>
        /// 状態クリア
        /// </summary>
        public void Clear()
        {
            this.statusId = TransferStatusId.SEND_INIT;
            this.apply = false;
            this.detailMessage.Clear();
            this.dialogMessage = string.Empty;
            dialogIcon = string.Empty;
        }

        /// <summary>
        /// ステータスを追加
        /// </summary>
        /// <param name="status">TransferStatusクラスの情報</param>
        public void Add(TransferStatusId status)
        {
            this.statusId = status;     
            // Only the status changes; the message and the detail lines are kept.
            this.apply = true;            
        }
        /// <summary>
        /// 表示用文字列を追加
        /// </summary>
        /// <param name="error">表示用文字列</param>
        public void Add(string error)
        {      
            this.dialogMessage = error;
            this.apply = true;          
        }
        /// <summary>
        /// ステータスと表示文字列を追加
        /// </summary>
        /// <param name="status">処理状態</param>
        /// <param name="error">ダイアログメッセージ</param>
        /// <param name="errorDetail">詳細メッセージ</param>
        public void Add(TransferStatusId status, string error, string errorDetail)
        {
            //一件でも送信完了したら、プログレスバーを100%にする
            if (status == TransferStatusId.SEND_FINISHED)
            {
                // This touches the shared static progress object of TransferOperationExec, so any
                // status instance reporting SEND_FINISHED sets the overall progress to 100, even
                // if other items remain.
                TransferOperationExec.sendReceiveStatusObject.UpdateMaxProgress();
            }
            this.statusId = status;
            // A null message or detail leaves the current value untouched rather than clearing it.
            if (error != null)
            {
                this.dialogMessage = error;
            }
            if (errorDetail != null)
            {
                this.AddDetailMessage(errorDetail);
            }
            this.apply = true;           
        }
        /// <summary>
        /// 送受信状態停止
        /// </summary>
        public void Stop()
        {
            // The apply flag, the icon and the detail lines survive Stop; Clear drops them too.
            this.statusId = TransferStatusId.SEND_INIT;
            this.dialogMessage = string.Empty;
        }

        #region プロパティ
        /// <summary>
        /// 送受信状態変更フラグのアクセッサ
        /// </summary>
        public bool Apply
        {
            get { return this.apply; }
            set { this.apply = value; }
        }
        /// <summary>
        /// 送受信状態のアクセッサ
        /// </summary>
        public TransferStatusId StatusId
        {
            get { return this.statusId; }
            set { this.statusId = value; }
        }
        /// <summary>
        /// 表示メッセージのアクセッサ
        /// </summary>
        public string DialogMessage
        {
            get 
            {
                // Both replacements are needed: "a\nb" becomes "a\r\nb", while an existing
                // "a\r\nb" first turns into "a\r\r\nb" and is then folded back, so no line break
                // is doubled.
                if(this.dialogMessage == null)
                    return this.dialogMessage;
                else
                    return this.dialogMessage.Replace("\n", "\r\n").Replace("\r\r\n", "\r\n"); 
           
            }
            set { this.dialogMessage = value; }
        }
        /// <summary> message represents error or worning </summary>
        public string DialogIcon
        {
            get
            {
                return dialogIcon;
            }
            set
            {
                dialogIcon = value;
            }
        }

        /// <summary>
        /// 表示詳細メッセージのアクセッサ
        /// </summary>
        /// <returns>詳細メッセージ</returns>
        public ArrayList GetDetailMessage()
        {
            // This returns the live list, not a copy, so changes made by the caller show up in
            // later calls.
            return this.detailMessage;
        }
        #endregion
        #region ACL  
        /// <summary>
        /// 表示詳細メッセージのアクセッサ
        /// </summary>
        /// <returns>詳細メッセージ</returns>
        public string GetDetailMessageString()
        {
            string dmessage = string.Empty;
            foreach (string indmessage in this.detailMessage)
            {
                if (dmessage != string.Empty)
                {
                    // Lines are joined with a bare "\n", even though each stored line already uses
                    // CRLF inside.
                    dmessage = dmessage + "\n" + indmessage;
                }
                else
                {
                    dmessage = indmessage;
                }
            }
            return dmessage;
        }

        /// <summary>
        /// 表示詳細メッセージの追加
        /// </summary>
        /// <param name="message">メッセージ</param>
        public void AddDetailMessage(string message)
        {
            // A null message adds nothing, so the list holds only strings.
            if (message == null)
            {
                return;
            }
            string editmessage = message.Replace("\n", "\r\n").Replace("\r\r\n", "\r\n");
            this.detailMessage.Add(editmessage);
        }
        #endregion
    }
}
