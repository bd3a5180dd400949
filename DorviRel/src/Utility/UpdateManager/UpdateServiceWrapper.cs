namespace DorviRel.Utility.UpdateManager
{
    /// <summary>
    /// The update service's install modes. A mode's name is the management type that the update feed
    /// gives a module.
    /// </summary>
    public static class UpdateServiceWrapper
    {
        public enum InstallMode
        {
            /// <summary>
            /// The program is not installed by the update service; the user is only told of the update.
            /// </summary>
            NonInstall,
        }
    }
}
