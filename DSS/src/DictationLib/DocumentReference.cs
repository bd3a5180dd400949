using System;

using DSS.DictationXMLLib;

namespace DSS.DictationLib
{
    /// <summary>A document (transcription) linked to a dictation: its work item properties.</summary>
    [Serializable]
    public class DocumentReference : WorkItemProperties
    {
        public DocumentReference()
            : base(WorkItemKind.Document)
        {
        }

        public DocumentReference(WorkItemProperties source)
            : base(source)
        {
        }
    }
}
