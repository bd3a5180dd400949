namespace DSS.DssFormat
{
    /// <summary>Result of a header or encryption call.</summary>
    public enum DssHeaderResult
    {
        Success = 0,
        S_OK = Success,
        NO_ERROR = Success,
        WRITE_WARNING = 1,
        ALLREADY_LOCK = 2,
        SaveHeaderFailed = 3,
        /// <summary>The file is not a DSS or DS2 file.</summary>
        NotDssFile = 4,
        /// <summary>The file could not be read or written.</summary>
        FileAccessError = 5,
        /// <summary>The password does not open the file.</summary>
        InvalidPassword = 6,
        /// <summary>The file is not encrypted.</summary>
        NotEncrypted = 7,
    }
}
