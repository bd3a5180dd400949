using Microsoft.Win32;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// The patches installed for a module: the value names under the module's Patch key in HKLM.
    /// </summary>
    public class PatchInformation
    {
        private const string REG_DM_PATCH = @"Software\Minoza\ODMSR7\Dictation Module\Patch";
        private const string REG_TM_PATCH = @"Software\Minoza\ODMSR7\Transcription Module\Patch";

        private readonly string[] patches = new string[0];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="module">R5Module</param>
        public PatchInformation(R5Module module)
        {
            string key = module == R5Module.R5_DM ? REG_DM_PATCH : module == R5Module.R5_TM ? REG_TM_PATCH : null;
            if (key == null) return;

            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (regKey != null)
                {
                    patches = regKey.GetValueNames();
                }
            }
        }

        /// <summary>
        /// The patch names, each after a space, e.g. " P1 P2"; "" when none.
        /// </summary>
        /// <param name="index">number of patches</param>
        public string GetPatchInformationString(out int index)
        {
            index = patches.Length;
            return patches.Length == 0 ? "" : " " + string.Join(" ", patches);
        }
    }
}
