namespace OptionManagement
{
    /// <summary>
    /// Workflow: the author ID given to uploaded dictations.
    /// </summary>
    public class CfgWfAuthorID
    {
        /// <summary>Author ID.</summary>
        public string strId;
    }
}
