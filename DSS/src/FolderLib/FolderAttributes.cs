using System;

using OptionManagement;

namespace DSS.FolderLib
{
    /// <summary>
    /// The settings a folder carries (<see cref="FolderReference"/>). Each setting knows whether it
    /// is locked, that is, fixed by the administrator so that the user cannot change it.
    /// </summary>
    [Serializable]
    public class FolderAttributes
    {
        /// <summary>A setting that is on or off.</summary>
        [Serializable]
        public class Attribute
        {
            public Attribute()
            {
            }

            public Attribute(bool enabled, bool locked)
            {
                Enabled = enabled;
                Locked = locked;
            }

            public bool Enabled { get; set; }

            public bool Locked { get; set; }
        }

        /// <summary>The folder's path.</summary>
        [Serializable]
        public class TargetPath
        {
            public TargetPath(string path)
            {
                PathIs = path;
            }

            public string PathIs { get; set; }

            public bool Locked { get; set; }

            /// <summary>The path, so a log line shows it.</summary>
            public override string ToString()
            {
                return PathIs;
            }
        }

        /// <summary>The password of an encrypted folder.</summary>
        [Serializable]
        public class Password
        {
            public string PasswordIs { get; set; } = string.Empty;

            public bool Locked { get; set; }
        }

        /// <summary>The encryption format of an encrypted folder.</summary>
        [Serializable]
        public class EncryptionFormat
        {
            public EncryptionFormatType EncryptionFormatIs { get; set; }

            public bool Locked { get; set; }
        }

        /// <summary>The document type a folder takes.</summary>
        [Serializable]
        public class SupprotDocumentType
        {
            public string SupprotDocumentTypeIs { get; set; } = string.Empty;

            public bool Locked { get; set; }
        }

        /// <summary>A period of time: so many months, weeks or days.</summary>
        [Serializable]
        public class Conditions
        {
            public enum Units
            {
                Day = 0,
                Week = 1,
                Month = 2,
            }

            public int Period { get; set; }

            public Units Unit { get; set; }
        }

        /// <summary>Clean-up of old items: after the condition's period they are deleted or moved to the recycle box.</summary>
        [Serializable]
        public class AutoCleaning : Attribute
        {
            public enum Options
            {
                Delete = 0,
                MoveToRecycleBox = 1,
            }

            public Options Option { get; set; }

            public Conditions Condition { get; set; } = new Conditions();
        }

        /// <summary>Final deletion of old items, after the condition's period.</summary>
        [Serializable]
        public class AutoPurge : Attribute
        {
            public Conditions Condition { get; set; } = new Conditions();
        }

        /// <summary>Conversion of new items to another audio format.</summary>
        [Serializable]
        public class AutoConversion : Attribute
        {
            /// <summary>Delete the original once it is converted.</summary>
            public bool OriginalDeletion { get; set; }

            public AudioFormat Format { get; set; }
        }
    }
}
