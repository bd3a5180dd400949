namespace OptionManagement
{
    /// <summary>
    /// The data kinds a listener of evtDataChangeEvent tells apart (same numbers as DataType).
    /// </summary>
    public enum OptionManagerDataKind : uint
    {
        SendReceive = DataType.DataType_CfgMfSendReceive,
    }
}
