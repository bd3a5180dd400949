/*
 * Tracks how many items of a send or receive run are done and turns that count into a percentage
 * from 0 to 100. Callers set Total, call Increment for each finished item and read GetProgress.
 * UpdateMaxProgress pins the value at 100.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信ステータスクラス
    /// </summary>
    public class SendReceiveStatus
    {
        /// <summary>送信総数</summary>
        private int total;
        /// <summary>送信数</summary>
        private int procesing;
        /// <summary>送信進行データ</summary>
        private int progress;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SendReceiveStatus()
        {
            this.total = 0;
            this.procesing = 0;
            this.progress = 0;
        }

        /// <summary>
        /// プロパティリセット
        /// </summary>
        public void Clear()
        {
            this.total = 0;
            this.procesing = 0;
            this.progress = 0;
        }

        /// <summary>
        /// 送信数を一つカウントアップし、進捗状態を更新する
        /// </summary>
        public void Increment()
        {
            this.procesing++;
            this.UpdateProgress();
        }

        #region プロパティ
        /// <summary>
        /// 送信総数プロパティ
        /// </summary>
        public int Total
        {
            get
            {
                return this.total;
            }
            set
            {
                this.total = value;
            }
        }

        /// <summary>
        /// 送信済みデータプロパティ
        /// </summary>
        public int Processing
        {
            get
            {
                return this.procesing;
            }
            set
            {
                this.procesing = value;
            }
        }
        #endregion

        /// <summary>
        /// 処理済み
        /// </summary>
        /// <returns>処理済み</returns>
        public int GetProgress()
        {
            // Once progress reaches 100 or more, for example after UpdateMaxProgress, it is not
            // recomputed from the counts, so it stays at 100.
            if (this.progress < 100)
            {
                if (this.total != 0)
                {
                    // Integer division rounds down, so 2 of 3 gives 66; a Total of zero gives 0
                    // instead of dividing by zero.
                    this.progress = this.procesing * 100 / this.total;
                }
                else
                {
                    this.progress = 0;
                }
            }

            // This clamps counts above the total: 4 of 3 computes 133 and is returned as 100.
            this.progress = (100 < this.progress) ? 100 : this.progress;

            return this.progress;
        }

        /// <summary>
        /// 進捗状態を更新する
        /// </summary>
        public void UpdateProgress()
        {
            if (this.total != 0)
            {
                // Unlike GetProgress, this neither clamps above 100 nor keeps an earlier 100, so
                // Increment can lower a value that UpdateMaxProgress set, for example to 33 for 1
                // of 3.
                this.progress = this.procesing * 100 / this.total;
            }
            else
            {
                this.progress = 0;
            }
        }

        /// <summary>
        /// 進捗状態を最大にする
        /// </summary>
        public void UpdateMaxProgress()
        {
            this.progress = 100;            
        }
    }
}
