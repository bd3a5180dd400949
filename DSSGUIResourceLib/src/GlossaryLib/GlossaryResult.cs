namespace DSS.GlossaryLib
{
    /// <summary>
    /// Result of Glossary.Initialize, which CommonMethods.GlossaryInitializeResult turns into a
    /// yes or no.
    /// </summary>
    public enum GlossaryResult
    {
        /// <summary>
        /// The texts of the language were read and are now in use.
        /// </summary>
        Success,

        /// <summary>
        /// There is no glossary data file for that application and language. The texts read
        /// before stay in use.
        /// </summary>
        FileNotFound,
    }
}
