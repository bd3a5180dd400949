namespace DSS.FileOperationLib
{
    /// <summary>
    /// ChangeFolderAttributeイベントのハンドラ
    /// </summary>
    public delegate void ChangeFolderAttributeEventHandler(
        object sender, ChangeFolderAttributeEventArgs e);
}
