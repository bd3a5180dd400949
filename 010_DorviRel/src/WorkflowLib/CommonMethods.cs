using DSS.GlossaryLib;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// Methods the program's start and its tray menu share.
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// Tells whether Glossary.Initialize succeeded.
        /// </summary>
        /// <param name="result">result of Glossary.Initialize</param>
        /// <returns>true when the texts of the language are in use</returns>
        public static bool GlossaryInitializeResult(GlossaryResult result)
        {
            return result == GlossaryResult.Success;
        }
    }
}
