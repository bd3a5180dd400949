/*
 * Declares two int-backed enumerations: FolderType, which numbers every folder kind explicitly and
 * adds FOLDER1 to FOLDER7 as aliases sharing the values of FolderA to FolderG, and PlayerState,
 * which numbers only its first member and lets the rest count up.
 */
namespace DSS.CommonGUILib
{
    public enum FolderType : int
    {
        /// <summary>
        /// Unknown is 0, the value any FolderType field holds before it is set.
        /// </summary>
        Unknown = 0,
        PCRoot = 1,
        DeviceManager = 2,
        DeviceRoot = 3,
        DictationTray = 4,
        DownloadTray = 5,
        FolderA = 6,
        FolderB = 7,
        FolderC = 8,
        FolderD = 9,
        FolderE = 10,
        FolderF = 11,
        FolderG = 12,
        CustomFolder = 13,
        SubFolder = 14,

        RecordingTray = 15,
        DictationInbox = 16,
        DictationOutBox = 17,
        DictationEmail = 18,
        DictationFTP = 19,
        Forwarded = 20,
        Finished = 21,
        Backup = 22,
        RecycleBox = 23,
        TranscriptionistTray = 24,
        DocumentTray = 25,
        MyDocument = 26,
        DocumentOutBox = 27,
        DocumentEMail = 28,
        DocumentFTP = 29,
        SentItem = 30,

        /// <summary>
        /// Folder kinds of the file operations, numbered on from SentItem.
        /// </summary>
        Transcribed = 31,
        Completed = 32,
        Dialog = 33,
        Warned = 34,
        Reported = 35,
        Proofing = 36,
        Recording = 37,
        Adaptation = 38,
        AdaptationForwarded = 39,

        /// <summary>
        /// The recorder's dictation folders under the names the device helper uses.
        /// </summary>
        FOLDER1 = FolderA, FOLDER2 = FolderB, FOLDER3 = FolderC, FOLDER4 = FolderD, FOLDER5 = FolderE, FOLDER6 = FolderF, FOLDER7 = FolderG,
    };

    public enum PlayerState : int
    {
        /// <summary>
        /// Each later member is one more than the previous one, so Stop is 3, Pause is 6 and REV is
        /// 10; inserting a member shifts every value after it.
        /// </summary>
        NotOpen = 0,
        Loading,
        Encrypted,
        Stop,
        Play,
        Rec,
        Pause,
        FF,
        CUE,
        REW,
        REV,
    };
}
