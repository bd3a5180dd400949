namespace OptionManagement
{
    /// <summary>
    /// The data kinds a listener of evtDataChangeEvent tells apart (same numbers as DataType).
    /// </summary>
    public enum OptionManagerDataKind : uint
    {
        EmailProfile = DataType.DataType_CfgMfEmailProfile,
        SendReceive = DataType.DataType_CfgMfSendReceive,
    }
}
