namespace DSS.CommonGUILib
{
    /// <summary>
    /// The job data dialog as an upload shows it for each dictation.
    /// </summary>
    public class ShowEditJob : EditJobDataCommonDialog
    {
        /// <summary>
        /// Where the dialog is opened from. (The base class cannot hold a property of the same
        /// name as its nested enum.)
        /// </summary>
        public new EditJobDataCommonDialog.StyleType StyleType { get; set; }
    }
}
