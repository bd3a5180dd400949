namespace DSS.Mail
{
    /// <summary>
    /// 受信する添付ファイル
    /// </summary>
    public class RecvMailFile
    {
        /// <summary>メール上の添付ファイル名</summary>
        public string FileName { get; set; }
        /// <summary>保存先のファイルパス</summary>
        public string FilePath { get; set; }
    }
}
