/*
 * Takes a snapshot of a work item's name, process step, status, dates and transcription fields
 * when built, keeping them for restoring; nothing can change them afterwards.
 */
using System;

namespace DSS.DictationLib
{
    /// <summary>The state of a dictation before an operation, kept so the operation can be undone.</summary>
    public class PreviousDictationInfo
    {
        /// <summary>
        /// A null item throws NullReferenceException on the first read.
        /// </summary>
        public PreviousDictationInfo(WorkItemProperties item)
        {
            FileName = item.FileName;
            Process = item.DictationProcess;
            Status = item.DictationStatus;
            CreatedDate = item.CreatedDate;
            CompletedDate = item.CompletedDate;
            TranscriptionStartedDate = item.TranscriptionStartedDate;
            Transcriptionist = item.Transcriptionist;
            TypistID = item.TypistID;
        }

        public string FileName { get; private set; }

        public DictationProcess Process { get; private set; }

        public DictationStatus Status { get; private set; }

        public DateTime CreatedDate { get; private set; }

        public DateTime CompletedDate { get; private set; }

        public DateTime TranscriptionStartedDate { get; private set; }

        /// <summary>
        /// The same UserInfo object as the item's, so later edits to its machine or user name show
        /// here too.
        /// </summary>
        public UserInfo Transcriptionist { get; private set; }

        public string TypistID { get; private set; }
    }
}
