namespace DSS.Mail
{
    /// <summary>
    /// The mail facade SOLLATRA.Mail.SOLLATRAMail under its DSS name.
    /// </summary>
    public class DSSMail : SOLLATRA.Mail.SOLLATRAMail
    {
    }
}
