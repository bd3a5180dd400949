namespace DSS.Mail
{
    /// <summary>
    /// メール種別. The e-prefixed names are the transfer library's spellings of the same values.
    /// </summary>
    public enum EnumMailType
    {
        OTHER = 0,
        eEnumMailTypeDefaultValue = OTHER,
        SMTP,
        eSMTP = SMTP,
        POP3,
        ePOP = POP3,
        IMAP,
        eIMAP4 = IMAP,
        OUTLOOK,
        eOutlook = OUTLOOK,
        SMTPAUTH,
        POP3BEFORESMTP,
    }
}
