using System;
using System.Collections.Generic;

using DSS.CommonGUILib;

namespace DSS.FolderLib
{
    /// <summary>
    /// A folder as callers hand it around: its path, its kind, its subfolders and its settings.
    /// </summary>
    [Serializable]
    public class FolderReference
    {
        /// <summary>A folder on this computer.</summary>
        public FolderReference(string path, FolderType folderType)
            : this(path, folderType, -1, false)
        {
        }

        /// <summary>A folder, on this computer or on a recorder.</summary>
        /// <param name="bufferPos">Index of the folder in the recorder's folder list (-1 for none).</param>
        /// <param name="isDeviceFolder">Whether the folder is on a recorder.</param>
        public FolderReference(string path, FolderType folderType, int bufferPos, bool isDeviceFolder)
        {
            TargetPath = new FolderAttributes.TargetPath(path);
            FolderType = folderType;
            BufferPosition = bufferPos;
            IsDeviceFolder = isDeviceFolder;
        }

        public FolderAttributes.TargetPath TargetPath { get; set; }

        public FolderType FolderType { get; set; }

        /// <summary>Index of the folder in the recorder's folder list (-1 for none).</summary>
        public int BufferPosition { get; set; }

        /// <summary>Whether the folder is on a recorder.</summary>
        public bool IsDeviceFolder { get; set; }

        /// <summary>Id of the folder: its path.</summary>
        public string IDString
        {
            get { return TargetPath?.PathIs; }
        }

        /// <summary>The whole folder is locked: none of its settings can be changed.</summary>
        public bool Locked { get; set; }

        public List<FolderReference> SubFolders { get; set; } = new List<FolderReference>();

        public FolderAttributes.Attribute Enabled { get; set; } = new FolderAttributes.Attribute(true, false);

        public FolderAttributes.Attribute AutoBackup { get; set; }

        public FolderAttributes.AutoCleaning AutoCleaning { get; set; }

        public FolderAttributes.AutoConversion AutoConversion { get; set; }

        public FolderAttributes.Attribute AutoDownload { get; set; }

        public FolderAttributes.Attribute AutoEncryption { get; set; }

        public FolderAttributes.AutoPurge AutoPurge { get; set; }

        public FolderAttributes.EncryptionFormat EncryptionFormat { get; set; }

        public FolderAttributes.Attribute Notification { get; set; }

        public FolderAttributes.Attribute Ownership { get; set; }

        public FolderAttributes.Password Password { get; set; }

        public FolderAttributes.SupprotDocumentType SupprotDocumentType { get; set; }

        public FolderAttributes.Attribute SyncFolderName { get; set; }
    }
}
