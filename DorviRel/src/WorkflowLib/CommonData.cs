namespace DSS.WorkflowLib
{
    /// <summary>
    /// Values the program's start and its tray menu share.
    /// </summary>
    public static class CommonData
    {
        /// <summary>
        /// Glossary language ID in use (ENU, FRA, DEU or ESP). English until a login or the saved
        /// login language sets another.
        /// </summary>
        public static string DefaultLanguage { get; set; } = "ENU";
    }
}
