namespace OptionManagement
{
    /// <summary>
    /// The program's one set of options: the option manager opened for the current module, and
    /// the preference values the program changes while it runs (written back by WriteOptionData).
    /// </summary>
    public class UtilDataManager
    {
        private static UtilDataManager instance;
        private static readonly object instanceSync = new object();

        private UtilDataManager(ModuleType moduleType)
        {
            ModuleType = moduleType;
        }

        /// <summary>The option manager of the current module.</summary>
        public OptionManager OptionManager { get; private set; }

        /// <summary>The option manager to read workflow settings from.</summary>
        public IOptionManager AppropriateOptionManager
        {
            get { return OptionManager; }
        }

        /// <summary>The module the options were opened for.</summary>
        public ModuleType ModuleType { get; private set; }

        /// <summary>Other settings of the module; null when the options could not be opened.</summary>
        public UsrOtherSettings UserOtherSettings { get; private set; }

        /// <summary>Import settings; null when the options could not be opened.</summary>
        public CfgWfImport CfgImport { get; private set; }

        /// <summary>Position of the transcribe bar; kept here until WriteOptionData.</summary>
        public UsrWcTranscribeBar UserTranscribeBar { get; set; }

        /// <summary>
        /// Opens the options for the module. An instance that already exists is kept; call
        /// DestoryInstance first to open them for another module.
        /// </summary>
        /// <param name="moduleType">The module.</param>
        /// <param name="useSCP">Passed on to OptionManager.Initialize.</param>
        /// <param name="isEncryptMode">Not used: the desktop app keeps no encrypted option values.</param>
        public static void CreateInstance(ModuleType moduleType, bool useSCP, bool isEncryptMode)
        {
            lock (instanceSync)
            {
                if (instance != null)
                {
                    return;
                }

                UtilDataManager manager = new UtilDataManager(moduleType);
                manager.OptionManager = new OptionManager();
                if (manager.OptionManager.Initialize(moduleType, useSCP) == Return.retSuccess)
                {
                    UsrOtherSettings otherSettings;
                    manager.OptionManager.GetUsrOtherSettings(out otherSettings);
                    manager.UserOtherSettings = otherSettings;

                    CfgWfImport cfgImport = null;
                    manager.OptionManager.GetCfgWfImport(ref cfgImport);
                    manager.CfgImport = cfgImport;

                    UsrWcTranscribeBar transcribeBar;
                    manager.OptionManager.GetUsrWcTranscribeBar(out transcribeBar);
                    manager.UserTranscribeBar = transcribeBar;

                    // The desktop app's options belong to the role of the last sign-in: LoginProc
                    // opens them for another module only when the role changes.
                    CfgDapMode dapMode = null;
                    if (moduleType == ModuleType.DAP && manager.OptionManager.GetCfgDapMode(ref dapMode) == Return.retSuccess)
                    {
                        if (dapMode.LatestLoginMode == CloudUserType.Author)
                        {
                            manager.ModuleType = ModuleType.eDesktopAppAuthor;
                        }
                        else if (dapMode.LatestLoginMode == CloudUserType.Typist)
                        {
                            manager.ModuleType = ModuleType.eDesktopAppTypist;
                        }
                    }
                }
                instance = manager;
            }
        }

        /// <summary>The current instance (null before CreateInstance).</summary>
        public static UtilDataManager GetInstance()
        {
            lock (instanceSync)
            {
                return instance;
            }
        }

        /// <summary>Closes the options. Preference values held here and not yet written by WriteOptionData are dropped.</summary>
        public static void DestoryInstance()
        {
            lock (instanceSync)
            {
                if (instance == null)
                {
                    return;
                }
                instance.OptionManager.Terminate();
                instance = null;
            }
        }

        /// <summary>Writes the preference values the program changed, and saves the profile.</summary>
        public void WriteOptionData()
        {
            if (UserOtherSettings != null)
            {
                OptionManager.SetUsrOtherSettings(UserOtherSettings);
            }
            if (UserTranscribeBar != null)
            {
                OptionManager.SetUsrWcTranscribeBar(UserTranscribeBar);
            }
            OptionManager.Save();
        }
    }
}
