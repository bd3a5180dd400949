namespace DSS.FileOperationLib
{
    /// <summary>
    /// ChangeCompletedイベントのハンドラ
    /// </summary>
    public delegate void ChangeCompletedEventHandler(
        object sender, ChangeCompletedEventArgs e);
}
