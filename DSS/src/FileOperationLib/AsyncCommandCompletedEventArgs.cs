using System;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// AsyncCommandCompletedイベントのデータ
    /// </summary>
    public class AsyncCommandCompletedEventArgs : EventArgs
    {
    }
}
