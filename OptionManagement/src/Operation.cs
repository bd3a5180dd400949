namespace OptionManagement
{
    /// <summary>
    /// Operation carried by OptionManagerEventArgs.uiOperation (1 change, 2 add, 3 delete).
    /// </summary>
    public enum Operation : uint
    {
        Set = 1,
    }
}
