namespace SOLLATRA.Mail
{
    /// <summary>
    /// アドレス帳
    /// </summary>
    public class AddressBook
    {
    }
}
