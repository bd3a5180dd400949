using System;

using DSS.DictationXMLLib;

namespace DSS.DictationLib
{
    /// <summary>A dictation as callers hand it around: its work item properties and its id (the file path).</summary>
    [Serializable]
    public class DictationReference : WorkItemProperties
    {
        public DictationReference()
            : base(WorkItemKind.Dictation)
        {
        }

        /// <summary>Takes a copy of a work item's properties.</summary>
        public DictationReference(WorkItemProperties source)
            : base(source)
        {
        }

        /// <summary>Id of the dictation: its full path.</summary>
        public string IDString
        {
            get { return FilePath; }
        }
    }
}
