namespace OptionManagement
{
    /// <summary>
    /// Data carried by OptionManagerEventArgs.uiDataType.
    /// </summary>
    public enum DataType : uint
    {
        DataType_CfgMfEmailProfile = 2,
        DataType_CfgWfRouting = 3,
        DataType_CfgMfSendReceive = 4,
    }
}
