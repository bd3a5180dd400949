using System.Reflection;
using System.Runtime.CompilerServices;
using DSS.CryptionLibrary;
using OptionManagement;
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

        /// <summary>
        /// The program's start (Program.InitializeOptionManager) for a user whose last sign-in
        /// was in this role, on the options of the current application data folder.
        /// </summary>
        internal static void StartAsReturningUser(CloudUserType role)
        {
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            CfgDapMode mode = null;
            UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref mode);
            mode.LatestLoginMode = role;
            UtilDataManager.GetInstance().OptionManager.SetCfgDapMode(mode);
            UtilDataManager.GetInstance().OptionManager.Save();
            UtilDataManager.DestoryInstance();
            typeof(DorviRel.HideForm).Assembly.GetType("DorviRel.Program").GetMethod("InitializeOptionManager", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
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
