// Stand-in for the Windows runtime's Windows.Storage.ApplicationData: the application's local
// data folder is a folder under the user's local application data.
using System;
using System.IO;

namespace Windows.Storage
{
    /// <summary>The application's data stores.</summary>
    public sealed class ApplicationData
    {
        private static readonly ApplicationData current = new ApplicationData();

        private ApplicationData()
        {
        }

        /// <summary>The application's data.</summary>
        public static ApplicationData Current
        {
            get { return current; }
        }

        /// <summary>The local data folder; it is made when first asked for.</summary>
        public StorageFolder LocalFolder
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorviRel", "LocalState");
                Directory.CreateDirectory(path);
                return new StorageFolder(path);
            }
        }
    }
}
