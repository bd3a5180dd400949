/*
 * Copies one file to a destination path, either a local file read in blocks or a client terminal
 * file fetched through ClientDeviceFile.Download, and raises UpdateProgressEvent as the copy
 * advances. Both copy methods share RaiseProgress, which turns byte counts into a
 * FileCopyEventArgs and returns whether a handler set IsCanceled. A cancel ends the copy with
 * DownloadCanceled. Any exception ends it with Error instead of reaching the caller.
 */
using System;
using System.IO;
using DSS.CFAWrapperLib;
using DSS.UploadLib;

namespace DssAppCore.Upload
{
    /// <summary>
    /// Copies one file in blocks and reports progress after each block through
    /// UpdateProgressEvent. A handler that sets IsCanceled stops the copy; the partial
    /// destination is then deleted.
    /// </summary>
    public class FileCopyWrapper
    {
        /// <summary>
        /// Buffer length for local copies, so progress is raised once per 1 MiB block and once more
        /// after the final short block.
        /// </summary>
        private const int BLOCK_SIZE = 1024 * 1024;

        public event EventHandler<FileCopyEventArgs> UpdateProgressEvent;

        /// <summary>
        /// Copies a local file, overwriting the destination.
        /// </summary>
        public UploadResult FileCopy(object owner, string sourceFilePath, string destFilePath)
        {
            try
            {
                bool isCanceled = false;
                // FileMode.Create truncates an existing destination, and FileShare.Read still lets
                // other readers open the source.
                using (FileStream src = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (FileStream dst = new FileStream(destFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    long total = src.Length;
                    long copied = 0;
                    byte[] buffer = new byte[BLOCK_SIZE];
                    int read;
                    while ((read = src.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        dst.Write(buffer, 0, read);
                        copied += read;
                        // Progress is raised after the block is written, so a cancelled copy
                        // leaves a partial destination that is deleted below.
                        if (RaiseProgress(owner, sourceFilePath, copied, total))
                        {
                            isCanceled = true;
                            break;
                        }
                    }
                    // An empty source never enters the loop, so this single report (percent 100,
                    // remain 0) still lets handlers see the file and cancel it.
                    if (total == 0)
                    {
                        isCanceled = RaiseProgress(owner, sourceFilePath, 0, 0);
                    }
                }

                // This runs after both streams are disposed, so the destination handle is closed
                // before the delete.
                if (isCanceled)
                {
                    File.Delete(destFilePath);
                    return UploadResult.DownloadCanceled;
                }

                File.SetCreationTime(destFilePath, File.GetCreationTime(sourceFilePath));
                File.SetLastWriteTime(destFilePath, File.GetLastWriteTime(sourceFilePath));
                return UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.Error;
            }
        }

        /// <summary>
        /// Copies a file of the client terminal (VPN session) to this machine, overwriting the
        /// destination.
        /// </summary>
        public UploadResult FileCopyFromRemote(object owner, string sourceFilePath, string destFilePath)
        {
            try
            {
                // The native callback maps a handler's cancel to FA_PROGRESS_CANCEL and casts the
                // unmanaged sizes to long for RaiseProgress.
                ClientFileAccesserWrapper.PROGRESSNOTIFYFUNC progress = (totalFileSize, totalBytesTransferred, userParam) =>
                {
                    bool cancel = RaiseProgress(owner, sourceFilePath, (long)totalBytesTransferred, (long)totalFileSize);
                    return cancel ? ClientFileAccesserWrapper.FA_PROGRESS_CANCEL : ClientFileAccesserWrapper.FA_PROGRESS_CONTINUE;
                };

                // Every false return from Download is reported as DownloadCanceled.
                if (!ClientDeviceFile.Download(sourceFilePath, destFilePath, true, progress, 0))
                {
                    return UploadResult.DownloadCanceled;
                }
                // Keeps the delegate reachable until Download has returned, so it cannot be
                // collected while the native call may still invoke it.
                GC.KeepAlive(progress);
                return UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.Error;
            }
        }

        /// <summary>
        /// Returns true when a handler asked to cancel.
        /// </summary>
        private bool RaiseProgress(object owner, string sourceFilePath, long copied, long total)
        {
            // A local copy avoids a null call if the last handler unsubscribes between the check
            // and the call.
            var handler = UpdateProgressEvent;
            if (handler == null)
            {
                return false;
            }

            // Multiplying in long avoids overflow; for example, 3145728 of 4194304 bytes gives
            // 314572800 / 4194304 = 75.
            int percent = (total == 0) ? 100 : (int)(copied * 100 / total);
            FileCopyEventArgs args = new FileCopyEventArgs(owner, sourceFilePath, percent, total - copied);
            handler(this, args);
            return args.IsCanceled;
        }
    }
}
