/*
 * One progress report from an upload: file, folder, phase, progress value and remaining size, each
 * set once by the constructor.
 */
using System;

namespace DSS.UploadLib
{
    public class UploadProgressEventArgs : EventArgs
    {
        public UploadProgressEventArgs(string fileName, string folderName, UploadPhase phase, int progress, long remainSize)
        {
            Progress = progress;
            Phase = phase;
            FileName = fileName;
            RemainSize = remainSize;
            FolderName = folderName;
        }

        /// <summary>
        /// FileUpload puts this straight into the progress bar.
        /// </summary>
        public int Progress { get; private set; }

        public UploadPhase Phase { get; private set; }

        public string FileName { get; private set; }
        /// <summary>
        /// Shown as a number by ProgressUpdate; the first report of a dialog blanks it.
        /// </summary>
        public long RemainSize { get; private set; }
        public string FolderName { get; private set; }

    }//class
}
