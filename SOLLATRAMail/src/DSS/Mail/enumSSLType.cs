namespace DSS.Mail
{
    /// <summary>
    /// SSLタイプ. SSLNoUse and SSLUse are other spellings of the same values.
    /// </summary>
    public enum enumSSLType
    {
        SSLType_None = 0,
        SSLNoUse = SSLType_None,
        SSLType_SSL = 1,
        SSLUse = SSLType_SSL,
    }
}
