namespace DSS.DssFormat
{
    /// <summary>The verbal comments of a dictation file's header.</summary>
    public class DssHeaderVerbalComments
    {
        /// <summary>The comments, in the order they were recorded.</summary>
        public DssVerbalComment[] Items { get; set; } = new DssVerbalComment[0];
    }
}
