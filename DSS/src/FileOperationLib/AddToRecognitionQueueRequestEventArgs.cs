using System;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// AddToRecognitionQueueRequestイベントのデータ
    /// </summary>
    public class AddToRecognitionQueueRequestEventArgs : EventArgs
    {
    }
}
