/*
 * Wraps a FileSystemWatcher on one folder and re-raises its Created, Changed and Renamed
 * notifications through its own three events. The sender is this wrapper, and the original event
 * args are passed on unchanged. Nothing is raised until SetEnableRaisingEvents(true) is called,
 * because a new FileSystemWatcher starts with EnableRaisingEvents false. Dispose releases the
 * watcher and clears the field, so SetEnableRaisingEvents must not be called afterwards.
 */
using System;
using System.IO;

namespace DorviRel.Utility
{
    public class FolderWatcher : IDisposable
    {
        private bool disposedValue;

        private FileSystemWatcher watcher;

        public string TargetFolderPath { get; protected set; }

        public event FileSystemEventHandler FolderCreatedEvent;
        public event FileSystemEventHandler FolderChangedEvent;
        public event FileSystemEventHandler FolderRenameEvent;

        public FolderWatcher(string targetFolder)
        {
            this.watcher = new FileSystemWatcher(targetFolder);
            this.watcher.Created += this.FolderCreated;
            this.watcher.Changed += this.FolderChanged;
            this.watcher.Renamed += this.FolderRename;

            this.TargetFolderPath = targetFolder;
        }

        public void SetEnableRaisingEvents(bool isEnable)
        {
            this.watcher.EnableRaisingEvents = isEnable;
        }

        private void FolderCreated(object sender, FileSystemEventArgs e)
        {
            this.FolderCreatedEvent?.Invoke(this, e);
        }

        private void FolderChanged(object sender, FileSystemEventArgs e)
        {
            this.FolderChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Renamed hands this method RenamedEventArgs, so FolderRenameEvent subscribers can cast e
        /// to read the old name and path.
        /// </summary>
        private void FolderRename(object sender, FileSystemEventArgs e)
        {
            this.FolderRenameEvent?.Invoke(this, e);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Dispose managed state (managed objects)
                    this.watcher?.Dispose();
                    this.watcher = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
