using System;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// AsyncCommandStartedイベントのデータ
    /// </summary>
    public class AsyncCommandStartedEventArgs : EventArgs
    {
    }
}
