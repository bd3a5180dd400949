namespace DSS.FileOperationLib
{
    /// <summary>
    /// AsyncCommandCompletedイベントのハンドラ
    /// </summary>
    public delegate void AsyncCommandCompletedEventHandler(
        object sender, AsyncCommandCompletedEventArgs e);
}
