using System.Collections.Generic;

namespace DSS.Mail
{
    /// <summary>
    /// メールアドレス一覧
    /// </summary>
    public class MailAddresses : List<MailAddress>
    {
    }
}
