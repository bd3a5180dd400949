using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using DSS.CommonGUILib;
using DSS.DictationLib;

namespace DSS.FolderLib
{
    /// <summary>
    /// A folder this program manages: its path, its kind and the work items in it, keyed by
    /// <see cref="WorkItemProperties.GetHashKey"/>. A file system watcher reports files that
    /// other programs add, change or remove; the program's own moves go through
    /// <see cref="AddItem"/>, <see cref="ChangeItem"/> and <see cref="DeleteItem"/>, with the
    /// watcher suspended around them.
    /// </summary>
    public class Folder : IDisposable
    {
        /// <summary>Who made a change to the folder's items (kept for the caller's bookkeeping).</summary>
        public enum EventType
        {
            /// <summary>This program.</summary>
            Innner = 0,
            /// <summary>Another program (seen by the watcher).</summary>
            Outer = 1,
        }

        /// <summary>Raised when the watcher sees a file of the folder's extensions created, changed, renamed or deleted.</summary>
        public event FileSystemEventHandler FileChanged;

        private FileSystemWatcher watcher;
        private int suspendCount;

        /// <summary>Lock held while <see cref="WorkItems"/> is read or changed.</summary>
        public readonly object workItemSync = new object();

        /// <param name="targetPath">The folder's path.</param>
        /// <param name="folderType">The folder's kind.</param>
        /// <param name="extentions">File extensions (".DSS", ".DS2"…) of the items it holds.</param>
        public Folder(string targetPath, FolderType folderType, ArrayList extentions)
        {
            TargetPath = targetPath;
            MyFolderType = folderType;
            Extentions = extentions ?? new ArrayList();
            OfflinePath = string.Empty;
            if (Directory.Exists(targetPath))
            {
                watcher = new FileSystemWatcher(targetPath);
                watcher.Created += OnFileEvent;
                watcher.Changed += OnFileEvent;
                watcher.Deleted += OnFileEvent;
                watcher.Renamed += OnFileEvent;
                watcher.EnableRaisingEvents = true;
            }
        }

        public string TargetPath { get; private set; }

        public FolderType MyFolderType { get; private set; }

        /// <summary>File extensions of the items the folder holds.</summary>
        public ArrayList Extentions { get; private set; }

        /// <summary>Local copy of a network folder while it is offline (empty when there is none).</summary>
        public string OfflinePath { get; set; }

        /// <summary>The folder's work items by <see cref="WorkItemProperties.GetHashKey"/>.</summary>
        public Dictionary<string, WorkItemProperties> WorkItems { get; } = new Dictionary<string, WorkItemProperties>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Whether a path is on the network (a UNC path or a mapped network drive).</summary>
        public static bool IsNetworkFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.StartsWith(@"\\") || path.StartsWith("//"))
            {
                return true;
            }
            try
            {
                string root = Path.GetPathRoot(path);
                return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Network;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Whether a folder can be reached.</summary>
        /// <param name="wait">For a network folder, try a few times before giving up.</param>
        public static bool IsOnline(string path, bool wait = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            int tries = wait && IsNetworkFolder(path) ? 3 : 1;
            for (int i = 0; i < tries; i++)
            {
                if (Directory.Exists(path))
                {
                    return true;
                }
                if (i + 1 < tries)
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        public void AddItem(WorkItemProperties item, EventType eventType)
        {
            lock (workItemSync)
            {
                WorkItems[item.GetHashKey()] = item;
            }
        }

        public void ChangeItem(WorkItemProperties item, EventType eventType)
        {
            lock (workItemSync)
            {
                WorkItems[item.GetHashKey()] = item;
            }
        }

        public void DeleteItem(WorkItemProperties item, EventType eventType)
        {
            lock (workItemSync)
            {
                WorkItems.Remove(item.GetHashKey());
            }
        }

        /// <summary>Stops the watcher's reports until the matching <see cref="ResumeWatch"/>.</summary>
        public void SuspendWatch()
        {
            if (Interlocked.Increment(ref suspendCount) == 1 && watcher != null)
            {
                watcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>Restarts the watcher's reports stopped by <see cref="SuspendWatch"/>.</summary>
        public void ResumeWatch()
        {
            if (Interlocked.Decrement(ref suspendCount) <= 0)
            {
                Interlocked.Exchange(ref suspendCount, 0);
                if (watcher != null && Directory.Exists(TargetPath))
                {
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher = null;
        }

        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            string extension = Path.GetExtension(e.FullPath);
            foreach (object known in Extentions)
            {
                if (string.Equals(known as string, extension, StringComparison.OrdinalIgnoreCase))
                {
                    FileChanged?.Invoke(this, e);
                    return;
                }
            }
        }
    }
}
