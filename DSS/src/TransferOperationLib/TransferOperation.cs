/*
 * Front end for sending and receiving that forwards each call to a TransferOperationExec it
 * creates and keeps that object in step with option changes. Initialize subscribes CfgFdFolder to
 * the OptionManager given to the constructor before it initializes the exec object. Terminate
 * unsubscribes the handler before terminating, so option changes reach the exec object only
 * between those two calls. Each call to Initialize adds another subscription.
 */
namespace DSS.TransferOperationLib
{
    using OptionManagement;
    using SOLLATRA.TransferOperationLib;

    /// <summary>
    /// 送受信処理クラス
    ///     このクラスが送受信実行側のクラスになります。
    /// </summary>
    public class TransferOperation
    {
        /// <summary>送受信処理を行うクラスのインスタンス</summary>
        private TransferOperationExec m_TransferOperation;
        /// <summary>アドレスリストへのアクセシングを行うクラスのインスタンス</summary>
        private AddressListAccess m_AddressListAccess;
        /// <summary>OptionManagerへのアクセッシングを行うクラスのインスタンス</summary>
        private OptionManager m_OptionManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="optionManger">option情報</param>
        public TransferOperation(OptionManager optionManger)
        {
            this.m_TransferOperation = new TransferOperationExec();                 //送受信実行側のOBJ作成
            this.m_AddressListAccess = new AddressListAccess(optionManger);         //アドレスリスト
            // Initialize hooks the change event of this manager; the manager passed to Initialize
            // goes only to the exec object.
            this.m_OptionManager = optionManger;
        }

        /// <summary>
        /// 初期処理
        /// </summary>
        /// <param name="moduleType">プログラム属性</param>
        /// <param name="systemType">動作環境</param>
        /// <param name="transferopeInstance">本クラスのインスタンス</param>
        /// <param name="optionManager">オプションマネージャ</param>
        /// <returns>処理結果情報</returns>
        public TransferResult Initialize(ModuleType moduleType, enumSystemType systemType, OptionManager optionManager, out TransferOperationExec transferopeInstance)
        {
            //optionのイベントが発生したら、コンフィグ再取得
            this.m_OptionManager.evtDataChangeEvent += new OptionManager.DataChangeEventHandler(this.CfgFdFolder);

            //送受信設定実行開始
            TransferResult tr = this.m_TransferOperation.Initialize(moduleType, systemType,optionManager, out transferopeInstance);

            // Along with the result, the exec object hands its instance back through the out
            // parameter.
            return tr;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="mode">動作モード（送信のみ、受信のみ、送受信）</param>
        /// <returns>処理結果情報</returns>
        public TransferResult Terminate(TransferMode mode)
        {
            // Removal matches on target and method, so a new delegate for the same handler removes
            // one earlier subscription.
            this.m_OptionManager.evtDataChangeEvent -= new OptionManager.DataChangeEventHandler(this.CfgFdFolder);

            TransferResult tr = this.m_TransferOperation.Terminate(mode);

            return tr;
        }

        /// <summary>
        /// 送受信処理開始
        /// </summary>
        /// <param name="mode">動作モード（送信のみ、受信のみ、送受信）</param>
        /// <returns>処理結果情報</returns>
        public TransferResult StartTransferOperation(TransferMode mode)
        {
            // The mode is forwarded unchanged; checking or rejecting modes is left to the exec
            // object.
            TransferResult tr = this.m_TransferOperation.StartTransferOperation(mode);
            return tr;
        }

        /// <summary>
        /// 送受信処理実行キャンセル状態
        /// </summary>
        /// <param name="mode">動作モード（送信のみ、受信のみ、送受信）</param>
        /// <returns>処理結果情報</returns>
        public TransferResult StopTransferOperation(TransferMode mode)
        {
            TransferResult tr = this.m_TransferOperation.StopTransferOperation(mode);
            return tr;
        }

        #region プロパティ
        /// <summary>
        /// 送受信状態のアクセッサ
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                bool res = false;

                // The result mirrors IsReceiveStatus alone; no other state of the exec object is
                // checked.
                if (this.m_TransferOperation.IsReceiveStatus)
                {
                    res = true;
                }
                return res;
            }
        }
        #endregion

        /// <summary>
        /// オプション変更イベント受信処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CfgFdFolder(object sender, OptionManagerEventArgs e)
        {
            // データの変更を送受信側のOBJに伝える
            this.m_TransferOperation.SetNewProperty(e);
        }
    }
}
