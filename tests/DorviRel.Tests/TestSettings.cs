using System.Runtime.CompilerServices;
using DSS.CryptionLibrary;
using Xunit;

// The tests share process-wide state (environment variables such as XDG_CONFIG_HOME, which also
// holds Mono's data-protection keys, the registry store and the program's singletons), so they
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorviRel.Tests
{
    internal static class TestSettings
    {
        /// <summary>
        /// Mono keeps the data-protection key where XDG_CONFIG_HOME pointed at its first use. Tests
        /// move that variable to folders they delete, so the key is made once, in the real one,
        /// before any test runs.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepDataProtectionKeyInTheUsersFolder()
        {
            CryptoHelper.EncryptString(string.Empty);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Not in .NET Framework 4.8; the compiler only needs the name.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
