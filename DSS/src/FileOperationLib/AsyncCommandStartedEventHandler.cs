namespace DSS.FileOperationLib
{
    /// <summary>
    /// AsyncCommandStartedイベントのハンドラ
    /// </summary>
    public delegate void AsyncCommandStartedEventHandler(
        object sender, AsyncCommandStartedEventArgs e);
}
