// Stand-in for the Windows runtime's Windows.Storage.StorageFolder: a folder on the local disk.
namespace Windows.Storage
{
    /// <summary>A folder on the local disk.</summary>
    public sealed class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        /// <summary>Full path of the folder.</summary>
        public string Path { get; private set; }
    }
}
