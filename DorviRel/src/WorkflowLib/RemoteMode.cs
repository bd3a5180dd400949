namespace DSS.WorkflowLib
{
    /// <summary>
    /// リモートセッションの種類
    /// </summary>
    public enum RemoteMode
    {
        /// <summary>ローカル</summary>
        Local,
        /// <summary>Citrix</summary>
        Citrix,
        /// <summary>ターミナルサービス</summary>
        TS,
    }
}
