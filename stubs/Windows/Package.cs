// Stand-in for the Windows runtime's Windows.ApplicationModel.Package (the MSIX package identity).
// The program runs unpackaged here, so the package is the program's own folder.
using Windows.Storage;

namespace Windows.ApplicationModel
{
    /// <summary>The package the program runs from.</summary>
    public sealed class Package
    {
        private static readonly Package current = new Package();

        private Package()
        {
        }

        /// <summary>The running program's package.</summary>
        public static Package Current
        {
            get { return current; }
        }

        /// <summary>The folder the package is installed in: the folder of the exe.</summary>
        public StorageFolder InstalledLocation
        {
            get { return new StorageFolder(System.AppDomain.CurrentDomain.BaseDirectory); }
        }
    }
}
