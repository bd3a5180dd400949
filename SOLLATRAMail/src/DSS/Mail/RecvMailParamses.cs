using System.Collections.Generic;

namespace DSS.Mail
{
    /// <summary>
    /// 受信メール情報一覧
    /// </summary>
    public class RecvMailParamses : List<RecvMailParams>
    {
    }
}
