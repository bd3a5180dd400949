using System;

namespace DssAppCore.Upload
{
    /// <summary>
    /// Progress of one file copy. A handler stops the copy by setting IsCanceled.
    /// </summary>
    public class FileCopyEventArgs : EventArgs
    {
        public FileCopyEventArgs(object ownerObject, string sourceFilePath, int progress, long remain)
        {
            OwnerObject = ownerObject;
            SourceFilePath = sourceFilePath;
            Progress = progress;
            Remain = remain;
        }

        /// <summary>
        /// The object that started the copy.
        /// </summary>
        public object OwnerObject { get; private set; }

        public string SourceFilePath { get; private set; }

        /// <summary>
        /// Percent of the file copied so far (0-100).
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// Bytes left to copy.
        /// </summary>
        public long Remain { get; private set; }

        public bool IsCanceled { get; set; }
    }
}
