/*
 * Reads a dictation and transcription suite's install state from HKEY_LOCAL_MACHINE and reports it
 * for diagnosis. The constructor reads both module keys once and caches the install paths, a
 * module flag set and a version string; the path, status and version getters only return those
 * cached values. The version string is the chosen module version followed by patch text, which is
 * computed from the flags, so the flags must be set before the patch lookup runs. Install mode and
 * management mode are read from the registry again on every call.
 */
using System;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// DSSPlayerChecker の概要の説明です。
    /// </summary>
    public class DSSPlayerChecker
    {
        public DSSPlayerChecker()
        {
            this.InternalInit();
        }

        /// <summary>
        /// Both module keys hold a Path and a Version value, and a module counts as installed only
        /// when both are non-empty.
        /// </summary>
        const string REG_DM = @"Software\Minoza\ODMSR7\Dictation Module\Install";  // DM と EDM の R5 Path は共通
        const string REG_TM = @"Software\Minoza\ODMSR7\Transcription Module\Install";
        const string APP_VERSION = "Version"; // + 4桁
        const string APP_PATH = "Path";

        string appPathDM;
        string appPathTM;

        /// <summary>
        /// Flag set built with |= in InternalInit; it stays empty when neither module has both
        /// values.
        /// </summary>
        R7Module module;

        private string version = "";

        // Registry from ODMSR7 Installer
        const string REG_R7 = @"Software\Minoza\ODMSR7\Install"; // + 4桁

        /// <summary>
        /// ODMSインストールパスを返します（DMもしくはTMのいずれか）
        /// </summary>
        /// <returns></returns>
        public string GetR7InstalledPath()
        {
            // The Dictation Module path wins when both are set; null means neither key gave a
            // path. Only the path is checked here, not the module flags.
            if (!string.IsNullOrEmpty(appPathDM))
            {
                return appPathDM;
            }

            if (!string.IsNullOrEmpty(appPathTM))
            {
                return appPathTM;
            }

            return null;
        }

        private void InternalInit()
        {
            // DM
            appPathDM = RegistryAccessor.GetRegistryString(RegType.HKEY_LOCAL_MACHINE, REG_DM, APP_PATH);
            // The version is read even when the path is missing, so it can feed the version string
            // while the module flag stays unset.
            string versionDM = RegistryAccessor.GetRegistryString(RegType.HKEY_LOCAL_MACHINE, REG_DM, APP_VERSION);
            if (!string.IsNullOrEmpty(appPathDM) && !string.IsNullOrEmpty(versionDM))
            {
                module |= R7Module.R7_DM;
            }

            // TM
            appPathTM = RegistryAccessor.GetRegistryString(RegType.HKEY_LOCAL_MACHINE, REG_TM, APP_PATH);
            string versionTM = RegistryAccessor.GetRegistryString(RegType.HKEY_LOCAL_MACHINE, REG_TM, APP_VERSION);
            if (!string.IsNullOrEmpty(appPathTM) && !string.IsNullOrEmpty(versionTM))
            {
                module |= R7Module.R7_TM;
            }

            // The version comes from the DM value whenever that value is non-empty, even if only
            // TM is flagged as installed.
            if (!string.IsNullOrEmpty(versionDM))
            {
                // DM
                version = versionDM;
            }
            else if (!string.IsNullOrEmpty(versionTM))
            {
                // TM
                version = versionTM;
            }
            else
            {
                version = "";
            }

            // Must run after both flag updates above, because GetPatchInformationString picks its
            // module from those flags.
            version += GetPatchInformationString();
        }

        /// <summary>
        /// インストールされているパッチの情報を文字列で返します
        /// </summary>
        /// <returns></returns>
        public string GetPatchInformationString()
        {
            R5Module r5Module = R5Module.R5_NONE;
            // DM takes priority, so with both modules installed only DM patches are reported.
            if (module.HasFlag(R7Module.R7_DM))
            {
                r5Module = R5Module.R5_DM;
            }
            else if (module.HasFlag(R7Module.R7_TM))
            {
                r5Module = R5Module.R5_TM;
            }
            else
            {
                // With no flagged module no patch lookup is made, and the version string gets
                // nothing appended.
                return "";
            }

            PatchInformation patches = new PatchInformation(r5Module);
            int index = 0;
            // The index returned through out is discarded; only the string is used.
            return patches.GetPatchInformationString(out index);
        }

        /// <summary>
        /// R7 の状態を返す
        /// </summary>
        /// <returns></returns>
        public R7Module GetR7Status()
        {
            return module;
        }

        /// <summary>
        /// R7.0 のバージョン番号を返す
        /// </summary>
        /// <returns></returns>
        public string GetR7VersionString()
        {
            return version;
        }

        /// <summary>
        /// R7 のインストールモードを返す
        /// </summary>
        /// <returns></returns>
        public R7InstallMode GetR7InstallMode()
        {
            // The -1 default makes a missing value map to R7_INVALID, like any value other than 0
            // or 1.
            int mode = RegistryAccessor.GetRegistryInteger(RegType.HKEY_LOCAL_MACHINE, REG_R7, "InstallMode", -1);

            if (mode == 0)
            {
                return R7InstallMode.R7_STANDALONE;
            }
            else if (mode == 1)
            {
                return R7InstallMode.R7_WORKGROUP;
            }
            else
            {
                return R7InstallMode.R7_INVALID;
            }
        }

        /// <summary>
        /// R7 の管理方法を返す（ワークグループのみ）
        /// </summary>
        /// <returns></returns>
        public R7ManagementMode GetR7ManagementMode()
        {
            // Only 0, 1 and 20 are recognised; a missing value (default -1) and every other number
            // give R7_INVALID.
            int mode = RegistryAccessor.GetRegistryInteger(RegType.HKEY_LOCAL_MACHINE, REG_R7, "ConfigManagementMode", -1);

            //to check SCP_MANAGEMENT
            if (mode == 0)
            {
                return R7ManagementMode.R7_INDIVIDUAL;
            }
            else if (mode == 1)
            {
                return R7ManagementMode.R7_ALLUSERS;
            }
            else if (mode == 20)
            {
                return R7ManagementMode.R7_SCP_MANAGEMENT;

            }
            else
            {
                return R7ManagementMode.R7_INVALID;
            }
        }
    }
}
