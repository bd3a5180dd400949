using System;

namespace DSS.DssFormat
{
    /// <summary>The fixed fields of a dictation file's header, read and written in one go.</summary>
    public struct DssHeaderInfo
    {
        public DssLicenseID LicenseID;
        public DssObjectWord ObjectWord;
        public DssProcessWord ProcessWord;
        public DssStatusWord StatusWord;
        public string AuthorID;
        public int JobNumber;
        public string TypistID;
        public DateTime RecStartDateTime;
        public DateTime RecEndDateTime;
        /// <summary>Recording length in milliseconds.</summary>
        public int RecTimeLength;
        public int PriorityLevel;
        public DssAttributeFlag AttributeFlag;
        /// <summary>Index marks, in milliseconds from the start.</summary>
        public int[] IndexMarks;
    }
}
