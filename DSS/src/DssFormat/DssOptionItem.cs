namespace DSS.DssFormat
{
    /// <summary>One option item of a dictation file's header: an id and its value.</summary>
    public struct DssOptionItem
    {
        /// <summary>Option item id.</summary>
        public string Id;

        /// <summary>Option item value.</summary>
        public string Name;
    }
}
