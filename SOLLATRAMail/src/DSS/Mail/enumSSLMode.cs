namespace DSS.Mail
{
    /// <summary>
    /// SSLモード, stored as a number in the mail profile.
    /// </summary>
    public enum enumSSLMode
    {
        UseConfigration = 0,
        POP3 = 1,
    }
}
