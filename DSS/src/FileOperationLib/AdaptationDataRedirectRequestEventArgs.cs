using System;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// AdaptationDataRedirectRequestイベントのデータ
    /// </summary>
    public class AdaptationDataRedirectRequestEventArgs : EventArgs
    {
    }
}
