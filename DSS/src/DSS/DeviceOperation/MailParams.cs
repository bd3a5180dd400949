namespace DSS.DeviceOperation
{
    /// <summary>
    /// Keys of the recorder's mail settings.
    /// </summary>
    public static class MailParams
    {
        /// <summary>
        /// Author number under which the recorder keeps the mail address book used while no
        /// author in the author list is active.
        /// </summary>
        public const ushort AUTHORNO_FOR_INACTIVE_AUTHOR_LIST = 0xFFFF;
    }
}
