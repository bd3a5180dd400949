namespace DSS.Mail
{
    /// <summary>
    /// メール処理結果. The SOLLATRA mail library returns the same values as EnumSOLLATRAMailResult;
    /// OK and Success are other spellings of SUCCESS.
    /// </summary>
    public enum EnumDSSMailResult : uint
    {
        SUCCESS = 0,
        OK = SUCCESS,
        Success = SUCCESS,
        FAILED,
        NG_DEFAULT = FAILED,
        SYSTEMERROR,
        OTHER,
        SUBMAIL_ERROR,
        EDIT_MAIL_ERROR,
        /// <summary>The server refused the account name or password.</summary>
        CONFIG_AUTHENTICATE,
    }
}
