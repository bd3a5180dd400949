namespace SOLLATRA.Mail
{
    /// <summary>
    /// 送信メール情報
    /// </summary>
    public class SendMailParams
    {
        /// <summary>本文</summary>
        public string text;
        /// <summary>添付ファイル</summary>
        public AttachFileNames Files = new AttachFileNames();
    }
}
