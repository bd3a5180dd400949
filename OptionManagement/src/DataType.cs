namespace OptionManagement
{
    /// <summary>
    /// Data carried by OptionManagerEventArgs.uiDataType (CacheOptionManager sets 2 for an e-mail
    /// profile and 4 for the send/receive settings).
    /// </summary>
    public enum DataType : uint
    {
        DataType_CfgWfRouting = 3,
        DataType_CfgMfSendReceive = 4,
    }
}
