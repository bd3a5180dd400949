using System;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// ChangeFolderAttributeイベントのデータ
    /// </summary>
    public class ChangeFolderAttributeEventArgs : EventArgs
    {
    }
}
