/*
 * Records one job history entry: who changed what, when, and the values before and after.
 * WorkItemProperties keeps entries in its EditHistory queue, and DictationXML writes each one to
 * the manage file with Category and Kind as enum names.
 */
using System;

namespace DSS
{
    /// <summary>One entry of a dictation's job history: who changed what, when, from and to which value.</summary>
    [Serializable]
    public class EditJobHistory
    {
        /// <summary>Category of a history entry.</summary>
        public enum HistoryKind
        {
            /// <summary>
            /// Members are saved by name, as are those of JobKind, so renaming one makes loading
            /// older manage files throw in Enum.Parse.
            /// </summary>
            Normal = 0,
            Edit,
            WorkFlow,
            order,
            SystemLog,
            UserLog,
            HType,
            /// <summary>Number of categories.</summary>
            COUNT,
        }

        /// <summary>What a history entry records.</summary>
        public enum JobKind
        {
            Update = 0,
            Lock,
            PriorityLevel,
            PriorityStatus,
            Author,
            Status,
            WorkType,
            OptionItem,
            Notes,
            Start,
            Resume,
            StartTranscription,
            FinishTranscript,
            BreakTranscript,
            OpenedForEditting,
            EndEditting,
            EndEdittingAnnotationMode,
            RecordingStarting,
            RecordingFinish,
            RecordingFinishAnnotationMode,
            DictationCreated,
            DictationSave,
            DictationCommitCodeHType,
            DictationCompleteCodeHType,
            Update_Author,
            Update_Type,
            Update_Priority,
            Update_Importance,
            Update_Note,
            Update_ConnectPrompt,
            DictationCreated_for_TR,
            DictationCreated_for_NonTR,
            DictationSave_for_TR,
            DictationSave_for_NonTR,
        }

        /// <summary>
        /// A null editor is left out of the manage file and reads back as null.
        /// </summary>
        public UserInfo Editor { get; set; }

        public DateTime EditDate { get; set; }

        public HistoryKind Category { get; set; }

        public JobKind Kind { get; set; }

        /// <summary>
        /// Stored as text, so after a manage file round trip it comes back as a string; e.g. a
        /// DateTime is written in round-trip "o" format and returns as that string.
        /// </summary>
        public object OriginalValue { get; set; }

        public object AfterValue { get; set; }

        public string AdditionalValue { get; set; }
    }
}
