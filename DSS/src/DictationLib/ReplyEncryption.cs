using System;

namespace DSS.DictationLib
{
    /// <summary>How the reply (the finished document) of a dictation is to be encrypted.</summary>
    [Serializable]
    public class ReplyEncryption
    {
        /// <summary>Where the reply's password comes from.</summary>
        public enum EncryptionPlace
        {
            /// <summary>No reply encryption.</summary>
            None = 0,
            /// <summary>The reply follows the dictation: one password per file.</summary>
            Follow = 1,
        }

        public EncryptionPlace EncryptionType { get; set; }

        public string Password { get; set; } = string.Empty;
    }
}
