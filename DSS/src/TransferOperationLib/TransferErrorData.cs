/*
 * Pairs an EnumDSSTransfer error type with the name of the file it concerns; the class has no
 * access modifier, so it is visible only inside this assembly.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信エラーデータクラス
    /// </summary>
    class TransferErrorData
    {
        /// <summary>エラー種別</summary>
        private EnumDSSTransfer _errorType;
        /// <summary>ファイル名</summary>
        private string _filename = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="err">エラー種別</param>
        /// <param name="filename">ファイル名</param>
        public TransferErrorData(EnumDSSTransfer err, string filename)
        {
            this.ErrorType = err;
            // The empty-string default for the name is replaced by whatever is passed, including
            // null.
            this.Filename = filename;
        }

        /// <summary>
        /// エラー種別アクセッサ
        /// </summary>
        public EnumDSSTransfer ErrorType
        {
            get
            {
                return this._errorType;
            }
            set
            {
                this._errorType = value;
            }
        }
        /// <summary>
        /// ファイル名アクセッサ
        /// </summary>
        public string Filename
        {
            get
            {
                return this._filename;
            }
            set
            {
                // The setter stores the value unchanged, so a null name can also be set after
                // construction.
                this._filename = value;
            }
        }

    }

}
