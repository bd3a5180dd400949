/*
 * Pairs a mail address with its display name; the constructor stores both as given, and both stay
 * settable afterwards.
 */
namespace DSS.Mail
{
    /// <summary>
    /// メールアドレス
    /// </summary>
    public class MailAddress
    {
        public MailAddress(string address, string name)
        {
            Address = address;
            Name = name;
        }

        /// <summary>アドレス</summary>
        public string Address { get; set; }
        /// <summary>表示名</summary>
        public string Name { get; set; }
    }
}
