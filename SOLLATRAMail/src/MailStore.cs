/*
 * Holds one Outlook message store's ID, its display name and whether it is the default store.
 */
namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlookのメッセージストア情報
    /// </summary>
    public class MailStore
    {
        public string StoreID { get; set; }
        public bool IsDefault { get; set; }
        public string DisplayName { get; set; }
    }
}
