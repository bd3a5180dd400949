namespace DSS.TransferOperationLib
{
    /// <summary>
    /// メールかFTPか
    /// </summary>
    public enum MailFTP
    {
        Mail = 0,
        FTP = 1,
    }
}
