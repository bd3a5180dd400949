namespace OptionManagement
{
    /// <summary>
    /// How users are managed.
    /// </summary>
    public enum UserManagementCategory
    {
        User = 0,
    }
}
