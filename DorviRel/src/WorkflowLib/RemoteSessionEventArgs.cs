using System;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// リモートセッションの接続通知イベント引数
    /// </summary>
    public class RemoteSessionEventArgs : EventArgs
    {
    }
}
