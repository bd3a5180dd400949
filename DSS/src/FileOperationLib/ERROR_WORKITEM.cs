using DSS.DictationLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// 処理できなかったアイテムとその理由
    /// </summary>
    internal struct ERROR_WORKITEM
    {
        /// <summary>アイテム</summary>
        public WorkItemProperties item;
        /// <summary>理由</summary>
        public ResultCode code;
    }
}
