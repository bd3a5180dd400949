using System;
using System.Threading;

namespace DSS.DictationLib
{
    /// <summary>
    /// Exclusive access to one dictation file: while an authority for a path is held, a second
    /// <see cref="GetAuthority"/> for the same path waits. Dispose releases it.
    /// </summary>
    public class FileAccessAuthority : IDisposable
    {
        private Mutex mutex;

        private FileAccessAuthority(Mutex mutex)
        {
            this.mutex = mutex;
        }

        /// <summary>Waits for and takes the access right to a file. A null or empty path takes nothing.</summary>
        public static FileAccessAuthority GetAuthority(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new FileAccessAuthority(null);
            }
            // Backslashes are not allowed in mutex names, so the path goes in as a hash.
            string name = "DSS.FileAccessAuthority." + path.ToUpperInvariant().GetHashCode().ToString("X8");
            Mutex mutex = new Mutex(false, name);
            try
            {
                mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                // The previous holder ended without releasing; the right is ours now.
            }
            return new FileAccessAuthority(mutex);
        }

        public void Dispose()
        {
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Dispose();
                mutex = null;
            }
        }
    }
}
