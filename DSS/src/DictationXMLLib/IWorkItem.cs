/*
 * Read-only contract for a work item such as a dictation or a document. It covers identity, file
 * location and format, priority, encryption, job status and dates, users, comments and recognition
 * data, all as get-only properties. WorkItemKind says which kind of item an implementation
 * represents.
 */
using System;
using System.Collections.Generic;

using DSS.DssFormat;

namespace DSS.DictationXMLLib
{
    /// <summary>ワークオブジェクトインターフェース</summary>
    internal interface IWorkItem
    {
        /// <summary>
        /// Classifies the item with WorkItemKind; Unknown (0) is also what an unset field of that
        /// type holds.
        /// </summary>
        WorkItemKind ObjectKind { get; }
        string FileName         { get; }
        string FolderPath       { get; }
        DssFileFormat FileFormat { get; }
        Guid GUID               { get; }
        int PriorityLevel       { get; }
        DssPriorityStatus PriorityStatus { get; }
        bool VoiceRecognition   { get; }
        bool IsEncrypted        { get; }
        string EncryptionPassword { get; }
        string InstructionCommentName { get; }
        string WorkTypeID       { get; }
        DateTime CreatedDate    { get; }
        DateTime CompletedDate  { get; }
        DateTime DownloadDate   { get; }
        DateTime DeletedDate    { get; }
        DateTime BackupDate     { get; }
        DictationProcess DictationProcess { get; }
        DictationStatus DictationStatus { get; }
        int RecordingTime { get; }
        long FileSize { get; }
        /// <summary>
        /// Get-only properties still return the live Queue and List objects, so callers can change
        /// their contents through this interface.
        /// </summary>
        Queue<DssOptionItem> OptionItemData { get; }
        List<int> IndexMark { get; }
        DateTime TranscriptionStartedDate { get; }
        DateTime TranscriptionCompletedDate { get; }
        DateTime ForwardDate { get; }
        DateTime LastMovedDate { get; }
        int JobNumber { get; }
        List<DssVerbalComment> VerbalComment { get; }
        LocationStatus Location { get; }
        string LinkFilePath { get; }
        string VRWorkDoc { get; }
        UserInfo Author { get; }
        UserInfo Transcriptionist { get; }
        Queue<EditJobHistory> EditHistory { get; }
        DssLicenseID LicenseID { get; }
        string AuthorID { get; }
        DssObjectWord ObjectWord { get; }
        string OriginalLocation { get; }
        bool IsLocked { get; }
        string TypistID { get; }
        DssQualityDetail QualityDetail { get; }
        string Notes { get; }
        int PlaybackPosition { get; }
        bool RecognitionDone { get; }
        bool IsAdaptationData { get; }
        uint TranscriptionDuration { get; }
    }

    /// <summary>オブジェクトの種類</summary>
    public enum WorkItemKind
    {
        /// <summary>
        /// Values are explicit, so adding a member does not renumber the existing ones, and 0 maps
        /// to Unknown.
        /// </summary>
        Unknown = 0,
        Dictation = 1,
        Document = 2,
        Log = 3,
        /// <summary>音声認識キューファイル</summary>
        SpeechRecognition = 4
    }
}
