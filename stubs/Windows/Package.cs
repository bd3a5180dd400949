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

        /// <summary>The package's identity; its version is the program's assembly version.</summary>
        public PackageId Id
        {
            get
            {
                var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
                var version = assembly.GetName().Version;
                return new PackageId(new PackageVersion
                {
                    Major = (ushort)version.Major,
                    Minor = (ushort)version.Minor,
                    Build = (ushort)version.Build,
                    Revision = (ushort)version.Revision,
                });
            }
        }

        /// <summary>The folder the package is installed in: the folder of the exe.</summary>
        public StorageFolder InstalledLocation
        {
            get { return new StorageFolder(System.AppDomain.CurrentDomain.BaseDirectory); }
        }
    }

    /// <summary>The identity of a package.</summary>
    public sealed class PackageId
    {
        internal PackageId(PackageVersion version)
        {
            Version = version;
        }

        /// <summary>The package's version.</summary>
        public PackageVersion Version { get; private set; }
    }

    /// <summary>A package version.</summary>
    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }
}
