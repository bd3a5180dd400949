namespace DSS.FileOperationLib
{
    /// <summary>
    /// オプション画面からのサブフォルダコマンド要求
    /// </summary>
    public class SubFolderCommandRequest
    {
        /// <summary>
        /// 要求の複製を作る
        /// </summary>
        /// <param name="request">複製元の要求</param>
        public SubFolderCommandRequest(SubFolderCommandRequest request)
        {
        }
    }
}
