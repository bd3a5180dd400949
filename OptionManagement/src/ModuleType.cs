namespace OptionManagement
{
    /// <summary>
    /// The module that opens the options. The value selects the preference section
    /// (1 reads module type 1, every other value reads module type 2).
    /// </summary>
    public enum ModuleType : uint
    {
        DictationModule = 1,
        typeDM = DictationModule,
        TranscriptionModule = 2,
        typeTM = TranscriptionModule,
        DataManager = 3,
        TransferMonitor = 4,
        Client = 5,
        /// <summary>The mail panel that receives mail (TransferOperationExec); its temporary folders are the transfer monitor's.</summary>
        eMsConfigPanel = TransferMonitor,
        eMsIntrPanel = 7,
        /// <summary>The desktop app before the user's role is known.</summary>
        DAP = 8,
        MY_MINOZA = 9,
        eDesktopAppAuthor = 10,
        /// <summary>The typist side of the desktop app, which receives mail as the mail panel.</summary>
        eDesktopAppTypist = eMsConfigPanel,
        /// <summary>The transcription side of the desktop app.</summary>
        Trans = eDesktopAppTypist,
    }
}
