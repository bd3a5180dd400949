namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlookの取り込み対象フォルダ (メッセージストアの受信トレイ)
    /// </summary>
    public class OutlookInboxInfo
    {
        /// <summary>ストア ID (取り込み対象のキー)</summary>
        public string StoreID { get; set; }
        /// <summary>表示名</summary>
        public string DisplayName { get; set; }
        /// <summary>既定のストアか</summary>
        public bool IsDefault { get; set; }
    }
}
