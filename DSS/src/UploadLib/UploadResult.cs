namespace DSS.UploadLib
{
    /// <summary>
    /// The result of an upload.
    /// </summary>
    /// <remarks>
    /// Ordered like DownloadResult: every value from LowLevelError upward is an error (see
    /// UploadResultExtensions). OK and Successful are other names of Success.
    /// </remarks>
    public enum UploadResult
    {
        Success = 0, // the upload ended normally
        OK = Success,
        Successful = Success,
        SameFileExist = 1, // the same file already exists
        SameFileNotExist = 2, // no same file was found
        DownloadCanceled = 3, // the user cancelled
        NoTargetFiles = 4, // there was nothing to upload
        ExistsNewVersionFile = 5, // the cloud already holds a newer version of the file

        LowLevelError = 20000, // errors from here on
        Error = 20001,
        ErrorCreateBackupFolder = 20002,
        ErrorCopyBackup = 20003,
        ErrorCopyUploadCache = 20004,
        ErrorFileCheck = 20005,
        ErrorMoveToDownloadFolder = 20006,
        BAD_REQUEST = 20007,
        UNKNOWN_ERROR = 20008,

        // errors reported by the cloud
        CloudNotAllowedNetwork = 20101,
        CloudInvalidCert = 20102,
        CloudInvalidUser = 20103,
        CloudUrlError = 20104,
        CloudServerError = 20105,
        CloudNotFound = 20106,
        CloudResourceConflict = 20107,
        CloudUnauthorized = 20108,
        CloudBadRequest = 20109,
        CloudUploadError = 20110,
    }
}
