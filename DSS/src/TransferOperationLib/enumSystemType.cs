namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 動作環境の種類
    /// </summary>
    public enum enumSystemType
    {
        /// <summary>単体のPCで動作する</summary>
        Standalone = 0,
    }
}
