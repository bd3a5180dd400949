/*
 * Points XDG_CONFIG_HOME at a new temporary folder for each test and opens UtilDataManager as the
 * program does. Each test changes options and checks them after destroying and recreating the
 * singleton. StartLikeProgram fills in the login mode and data folder only when they are empty,
 * then saves. The tests cover a first start from defaults, recovery from a damaged profile through
 * the backup and then the defaults, and cache changes applied with ApplyCache.
 */
using System;
using System.IO;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Options
{
    /// <summary>
    /// The options as Program.Main opens them: UtilDataManager over OptionManager, with the default
    /// option files beside the exe and the user's profile under a fresh application data folder.
    /// UtilDataManager is one per process, so tests that open it share this collection.
    /// </summary>
    [Collection("UtilDataManager")]
    public class OptionManagerTests : IDisposable
    {
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelOptions" + Guid.NewGuid().ToString("N"));
        private readonly string profilePath;

        public OptionManagerTests()
        {
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            // The user's profile file, e.g. <configHome>/OBVOZA/DORVETRODesktopApp/<user>.xml.
            profilePath = Path.Combine(configHome, "OBVOZA", "DORVETRODesktopApp", Environment.UserName + ".xml");
        }

        public void Dispose()
        {
            // Destroying the singleton first keeps it from outliving this test's folder, so the
            // next test creates it afresh.
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        /// <summary>The option part of Program.InitializeOptionManager, then a restart.</summary>
        private static void StartLikeProgram()
        {
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            CfgDapMode cfgDapMode = null;
            UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode);
            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out CfgDapGeneral cfgDapGeneral);
            // None means no login mode has been stored yet, and only then is MINOZA_CLOUD written.
            if (cfgDapMode.LatestLoginMode == CloudUserType.None)
            {
                cfgDapMode.LatestLoginMode = CloudUserType.MINOZA_CLOUD;
                UtilDataManager.GetInstance().OptionManager.SetCfgDapMode(cfgDapMode);
            }
            if (string.IsNullOrEmpty(cfgDapGeneral.DataFolderPath))
            {
                // This path is only stored and compared, never created on disk by these tests.
                cfgDapGeneral.DataFolderPath = @"C:\Users\me\Documents\DORVETRO Desktop App\";
                UtilDataManager.GetInstance().OptionManager.SetCfgDapGeneral(cfgDapGeneral);
            }
            UtilDataManager.GetInstance().OptionManager.Save();
        }

        private static CfgDapMode ReadMode()
        {
            CfgDapMode cfgDapMode = null;
            // Fails the test unless the read succeeds, then returns the mode object filled by ref.
            Assert.Equal(Return.Success, UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode));
            return cfgDapMode;
        }

        [Fact]
        public void EmptyProfileStartsFromTheDefaultsAndSavedValuesReadBack()
        {
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            // Before any save, the defaults leave the login mode at None.
            Assert.Equal(CloudUserType.None, ReadMode().LatestLoginMode);
            Assert.NotNull(UtilDataManager.GetInstance().UserOtherSettings);
            UtilDataManager.DestoryInstance();

            StartLikeProgram();
            UtilDataManager.GetInstance().UserOtherSettings.uiImportDialogDefaultSetting = 1;
            // WriteOptionData persists UserOtherSettings, which the next start reads back as 1.
            UtilDataManager.GetInstance().WriteOptionData();
            UtilDataManager.DestoryInstance();

            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            // After StartLikeProgram's Save, the profile exists on disk.
            Assert.True(File.Exists(profilePath));
            Assert.Equal(CloudUserType.MINOZA_CLOUD, ReadMode().LatestLoginMode);
            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out CfgDapGeneral general);
            Assert.Equal(@"C:\Users\me\Documents\DORVETRO Desktop App\", general.DataFolderPath);
            Assert.Equal(1u, UtilDataManager.GetInstance().UserOtherSettings.uiImportDialogDefaultSetting);
            Assert.Equal(OpenProfileStatusCode.SUCCESS, UtilDataManager.GetInstance().OptionManager.OpenUserProfileStatus);
        }

        [Fact]
        public void DamagedProfileFallsBackToTheBackupThenToTheDefault()
        {
            StartLikeProgram();
            // A second Save follows, and the later steps expect a .bak beside the profile.
            UtilDataManager.GetInstance().OptionManager.Save();
            UtilDataManager.DestoryInstance();

            // Truncated XML makes the profile unreadable.
            File.WriteAllText(profilePath, "<Profile version=");
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            Assert.Equal(OpenProfileStatusCode.LOAD_BACKUPFILE, UtilDataManager.GetInstance().OptionManager.OpenUserProfileStatus);
            // The backup still holds MINOZA_CLOUD, and the damaged file is kept as .err2.
            Assert.Equal(CloudUserType.MINOZA_CLOUD, ReadMode().LatestLoginMode);
            Assert.True(File.Exists(profilePath + ".err2"));
            UtilDataManager.DestoryInstance();

            File.WriteAllText(profilePath, "not xml");
            // With both the profile and its backup unusable, loading falls back to the default
            // file, where the mode is None.
            File.Delete(profilePath + ".bak");
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            Assert.Equal(OpenProfileStatusCode.LOAD_DEFAULTFILE, UtilDataManager.GetInstance().OptionManager.OpenUserProfileStatus);
            Assert.Equal(CloudUserType.None, ReadMode().LatestLoginMode);
        }

        [Fact]
        public void AutoReceiveSetThroughTheCacheIsSavedAndKeepsOtherChanges()
        {
            StartLikeProgram();
            OptionManager om = UtilDataManager.GetInstance().OptionManager;
            OptionManagerEventArgs raised = null;
            // Keeps only the most recent change event.
            om.evtDataChangeEvent += (s, e) => raised = e;

            // Two rounds run, with value 1 and then 2, each using a fresh cache.
            for (uint value = 1; value <= 2; value++)
            {
                // A login between two changes must survive the next ApplyCache.
                CfgDapMode mode = ReadMode();
                mode.LatestLoginAccessToken = "token" + value;
                // The token is set and saved on the manager directly, outside the cache.
                om.SetCfgDapMode(mode);
                om.Save();

                om.GetCfgMfSendReceive(out CfgMfSendReceive cfg);
                // The cache is created after the direct save, and only ApplyCache moves its change
                // into the manager.
                om.CreateCache(out CacheOptionManager cache);
                cfg.uiReceiveIntervalAutomaticallyReceive = value;
                cache.SetCfgMfSendReceive(cfg);
                Assert.Equal(Return.Success, om.ApplyCache());
                // ApplyCache raises the change event with the SendReceive kind.
                Assert.Equal((uint)OptionManagerDataKind.SendReceive, raised.uiDataType);
            }
            UtilDataManager.DestoryInstance();

            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            UtilDataManager.GetInstance().OptionManager.GetCfgMfSendReceive(out CfgMfSendReceive saved);
            // No Save follows the last ApplyCache, yet the restart reads 2. The token saved in
            // between comes back as token2 and is not lost.
            Assert.Equal(2u, saved.uiReceiveIntervalAutomaticallyReceive);
            Assert.Equal("token2", ReadMode().LatestLoginAccessToken);
        }
    }
}
