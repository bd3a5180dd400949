/*
 * Holds every property of a work item in one settable object. The kind constructor gives a fresh
 * item with a new GUID, empty strings and empty collections; the copy constructor duplicates
 * another item with its own collection containers. DictationXML writes each readable, writable
 * public property except FilePath to the manage file by name, and FilePath and GetHashKey derive a
 * path and a case-insensitive key from FolderPath and FileName.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DSS.DictationXMLLib;
using DSS.DssFormat;

namespace DSS.DictationLib
{
    /// <summary>
    /// The properties of a work item (dictation, document, log or recognition queue item), as read
    /// from its file header and its manage file. It has the shape of <see cref="IWorkItem"/>, with
    /// every property settable.
    /// </summary>
    [Serializable]
    public class WorkItemProperties : IWorkItem
    {
        /// <summary>
        /// Value-typed properties keep their defaults: DictationProcess and DictationStatus are
        /// None, Location is Local, numbers are 0 and dates are DateTime.MinValue. ReplyEncryption
        /// stays null until DictationXML.RoutingAttribute creates one.
        /// </summary>
        public WorkItemProperties(WorkItemKind kind)
        {
            ObjectKind = kind;
            GUID = Guid.NewGuid();
            FileName = string.Empty;
            FolderPath = string.Empty;
            EncryptionPassword = string.Empty;
            InstructionCommentName = string.Empty;
            WorkTypeID = string.Empty;
            AuthorID = string.Empty;
            TypistID = string.Empty;
            Notes = string.Empty;
            LinkFilePath = string.Empty;
            VRWorkDoc = string.Empty;
            OriginalLocation = string.Empty;
            OptionItemData = new Queue<DssOptionItem>();
            IndexMark = new List<int>();
            VerbalComment = new List<DssVerbalComment>();
            EditHistory = new Queue<EditJobHistory>();
            Author = new UserInfo();
            Transcriptionist = new UserInfo();
        }

        /// <summary>Copies every property of another work item (lists are copied, not shared).</summary>
        public WorkItemProperties(WorkItemProperties source)
        {
            // The four collections get new containers holding the same elements, so adding to or
            // removing from the copy leaves the source alone; Author, Transcriptionist and
            // ReplyEncryption are the very objects of the source, so editing their fields shows in
            // both. A property missing from this list keeps its default in the copy.
            ObjectKind = source.ObjectKind;
            FileName = source.FileName;
            FolderPath = source.FolderPath;
            FileFormat = source.FileFormat;
            // Unlike the kind constructor, this keeps the source's GUID, so the copy still
            // identifies the same item.
            GUID = source.GUID;
            PriorityLevel = source.PriorityLevel;
            PriorityStatus = source.PriorityStatus;
            VoiceRecognition = source.VoiceRecognition;
            IsEncrypted = source.IsEncrypted;
            EncryptionPassword = source.EncryptionPassword;
            InstructionCommentName = source.InstructionCommentName;
            WorkTypeID = source.WorkTypeID;
            CreatedDate = source.CreatedDate;
            CompletedDate = source.CompletedDate;
            DownloadDate = source.DownloadDate;
            DeletedDate = source.DeletedDate;
            BackupDate = source.BackupDate;
            DictationProcess = source.DictationProcess;
            DictationStatus = source.DictationStatus;
            RecordingTime = source.RecordingTime;
            FileSize = source.FileSize;
            // A null collection stays null in the copy instead of becoming empty.
            OptionItemData = source.OptionItemData == null ? null : new Queue<DssOptionItem>(source.OptionItemData);
            IndexMark = source.IndexMark == null ? null : new List<int>(source.IndexMark);
            TranscriptionStartedDate = source.TranscriptionStartedDate;
            TranscriptionCompletedDate = source.TranscriptionCompletedDate;
            ForwardDate = source.ForwardDate;
            LastMovedDate = source.LastMovedDate;
            JobNumber = source.JobNumber;
            VerbalComment = source.VerbalComment == null ? null : new List<DssVerbalComment>(source.VerbalComment);
            Location = source.Location;
            LinkFilePath = source.LinkFilePath;
            VRWorkDoc = source.VRWorkDoc;
            Author = source.Author;
            Transcriptionist = source.Transcriptionist;
            EditHistory = source.EditHistory == null ? null : new Queue<EditJobHistory>(source.EditHistory);
            LicenseID = source.LicenseID;
            AuthorID = source.AuthorID;
            ObjectWord = source.ObjectWord;
            OriginalLocation = source.OriginalLocation;
            IsLocked = source.IsLocked;
            TypistID = source.TypistID;
            QualityDetail = source.QualityDetail;
            Notes = source.Notes;
            PlaybackPosition = source.PlaybackPosition;
            RecognitionDone = source.RecognitionDone;
            IsAdaptationData = source.IsAdaptationData;
            TranscriptionDuration = source.TranscriptionDuration;
            EditedFileName = source.EditedFileName;
            EnablesAutoVoiceRecognition = source.EnablesAutoVoiceRecognition;
            RebuildManagefile = source.RebuildManagefile;
            ReplyEncryption = source.ReplyEncryption;
        }

        /// <summary>
        /// DictationXML stores each property below as an element named after it, so renaming a
        /// property makes older manage files skip that value, and renaming a member of an enum it
        /// holds makes Enum.Parse throw while loading them.
        /// </summary>
        public WorkItemKind ObjectKind { get; set; }
        /// <summary>
        /// The manage file records the name and folder too, but DictationXML puts the current ones
        /// back after loading or copying, so they name where the file is now.
        /// </summary>
        public string FileName { get; set; }
        public string FolderPath { get; set; }
        public DssFileFormat FileFormat { get; set; }
        public Guid GUID { get; set; }
        public int PriorityLevel { get; set; }
        public DssPriorityStatus PriorityStatus { get; set; }
        public bool VoiceRecognition { get; set; }
        public bool IsEncrypted { get; set; }
        /// <summary>
        /// Plain text in memory; DictationXML encrypts it only while writing the manage file and
        /// decrypts it after loading.
        /// </summary>
        public string EncryptionPassword { get; set; }
        public string InstructionCommentName { get; set; }
        public string WorkTypeID { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime CompletedDate { get; set; }
        public DateTime DownloadDate { get; set; }
        public DateTime DeletedDate { get; set; }
        public DateTime BackupDate { get; set; }
        public DictationProcess DictationProcess { get; set; }
        public DictationStatus DictationStatus { get; set; }
        /// <summary>Recording length in milliseconds.</summary>
        public int RecordingTime { get; set; }
        public long FileSize { get; set; }
        public Queue<DssOptionItem> OptionItemData { get; set; }
        /// <summary>
        /// An empty list writes an empty element and reads back empty; null writes nothing, so
        /// loading leaves the list this object already had.
        /// </summary>
        public List<int> IndexMark { get; set; }
        public DateTime TranscriptionStartedDate { get; set; }
        public DateTime TranscriptionCompletedDate { get; set; }
        public DateTime ForwardDate { get; set; }
        public DateTime LastMovedDate { get; set; }
        public int JobNumber { get; set; }
        public List<DssVerbalComment> VerbalComment { get; set; }
        public LocationStatus Location { get; set; }
        public string LinkFilePath { get; set; }
        public string VRWorkDoc { get; set; }
        public UserInfo Author { get; set; }
        public UserInfo Transcriptionist { get; set; }
        /// <summary>
        /// Kept by the manage file: Save(WorkItemProperties) keeps this object's history instead of
        /// the item's, and only SaveAll takes the item's; the copy constructor shares each entry
        /// object.
        /// </summary>
        public Queue<EditJobHistory> EditHistory { get; set; }
        public DssLicenseID LicenseID { get; set; }
        public string AuthorID { get; set; }
        public DssObjectWord ObjectWord { get; set; }
        public string OriginalLocation { get; set; }
        public bool IsLocked { get; set; }
        public string TypistID { get; set; }
        public DssQualityDetail QualityDetail { get; set; }
        public string Notes { get; set; }
        public int PlaybackPosition { get; set; }
        public bool RecognitionDone { get; set; }
        public bool IsAdaptationData { get; set; }
        public uint TranscriptionDuration { get; set; }

        /// <summary>Name of the file while it is being edited (empty when it is not).</summary>
        public string EditedFileName { get; set; }

        /// <summary>Whether the file is booked for automatic speech recognition.</summary>
        public bool EnablesAutoVoiceRecognition { get; set; }

        /// <summary>Whether (and how soon) the manage file must be rebuilt; 0 when it need not.</summary>
        public int RebuildManagefile { get; set; }

        /// <summary>How the reply to this dictation is encrypted (null when not set).</summary>
        public ReplyEncryption ReplyEncryption { get; set; }

        /// <summary>Full path of the file: the folder path and the file name.</summary>
        public string FilePath
        {
            // Null parts count as empty, e.g. FolderPath "C:\Dict" and FileName "a.dss" give
            // "C:\Dict\a.dss", and both empty give an empty string.
            get { return Path.Combine(FolderPath ?? string.Empty, FileName ?? string.Empty); }
            set
            {
                // Splits a path back into its parts, e.g. "C:\Dict\a.dss" into "C:\Dict" and
                // "a.dss"; a null from either call, as for a null path, is stored as empty.
                FolderPath = Path.GetDirectoryName(value) ?? string.Empty;
                FileName = Path.GetFileName(value) ?? string.Empty;
            }
        }

        /// <summary>Key of the item in a folder's item list: its full path, in upper case.</summary>
        public string GetHashKey()
        {
            // Upper-casing with the invariant culture gives paths that differ only in case, e.g.
            // "c:\dict\a.dss" and "C:\Dict\A.DSS", one key, as Windows file names are
            // case-insensitive.
            return FilePath.ToUpperInvariant();
        }
    }
}
