namespace DSS.DssFormat
{
    /// <summary>The optional job data of a dictation file's header.</summary>
    public struct DssOptionalInfo
    {
        public DssPriorityStatus PriorityStatus;
        public string WorkTypeID;
        public DssOptionItem[] OptionItems;
        public string Notes;
    }
}
