/*
 * Pairs a file's path from before an operation with the work item that describes the file
 * afterwards. Both values are fixed at construction and cannot be reassigned.
 */
using DSS.DictationLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// 処理により場所の変わったファイル(元のパスと変更後のアイテム)
    /// </summary>
    public class ChangedFile
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="originalPath">変更前のパス</param>
        /// <param name="item">変更後のアイテム</param>
        public ChangedFile(string originalPath, WorkItemProperties item)
        {
            OriginalPath = originalPath;
            Item = item;
        }

        /// <summary>変更前のパス</summary>
        public string OriginalPath { get; private set; }

        /// <summary>変更後のアイテム</summary>
        public WorkItemProperties Item { get; private set; }
    }
}
