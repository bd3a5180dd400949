/*
 * Helpers for carrying per-user settings from the R5 and R6 locations named in the constants into
 * the R7 one. Registry values under HKEY_CURRENT_USER are copied only where the new key lacks
 * them. Profile files are copied or moved between folders without overwriting a file already at
 * the target. A per-user Inherited value records that inheriting has been done. File failures are
 * logged and reported as a false return instead of being thrown.
 */
using DSS.DSSLogger;
using System;

using System.Text;

namespace OptionManagement
{
    public class InheritOldPrdctSettings
    {
        #region ログ
        /// <summary>
        /// Shared file logger. The file helpers write a debug entry for each copy or move that
        /// succeeds, and an error entry with the exception for each one that fails.
        /// </summary>
        private static IDssLog iDssLog_ = LogManager.GetFileLogger(ComponentType.OptionManager);

        private const string cstrClassNameOptionManager = "OptionManager";

        private const string cstrMethodNameGetSystemManagementType = "GetSystemManagementType";

        /// <summary>
        /// Every log entry from MoveFileIfNotExist is labelled with this name instead of the
        /// method's own.
        /// </summary>
        private const string cstrMethodNameMoveFileForRoaming = "MoveFileForRoaming";

        private const string cstrInfoMethodStart = "Method_Start";

        private const string cstrInfoMethodEnd = "Method_End";

        private const string cstrFatalRegistry = "exception:Registry";
        #endregion
        #region 定義値
        // Preferenceファイル名
        private const string cstrPreferenceFile = @"Preference.xml";
        // Installキー
        private const string cstrRegKeyDSSPlayerProInstall = @"SOFTWARE\Minoza\ODMSR7\Install";
        // InstallMode
        private const string cstrRegValInstallMode = @"InstallMode";
        // ConfigManagementMode
        private const string cstrRegValConfigManagementMode = @"ConfigManagementMode";
        // 設定の継承済みキー
        private const string cstrRegKeyInherited = @"SOFTWARE\Minoza\ODMSR7\InheritPreviousSettings";
        // 設定の継承済み名
        private const string cstrRegValInherited = @"Inherited";
        // R7格納ファイル群のパス
        private const string cstrApplicationPath = @"\Minoza\ODMSR7\DMTM\";
        /// <summary>
        /// These name the same folders as the matching ApplicationPath constants, in the relative
        /// form that the roaming base-path builder takes as subFolderName.
        /// </summary>
        private const string cstrProfileLocationFolderName = @"ODMSR7\DMTM";

        // R6格納ファイル群のパス
        private const string cstrR6ApplicationPath = @"\Minoza\ODMSR6\DMTM\";
        private const string cstrR6ProfileLocationFolderName = @"ODMSR6\DMTM";

        // R5格納ファイル群のパス
        private const string cstrR5ApplicationPath = @"\Minoza\DSSPlayerProR5\";
        private const string cstrR5ProfileLocationFolderName = @"DSSPlayerProR5";
        private const string cstrExtension = @".xml";
        private const string cstrExtRepo = @".repo";

        #endregion
        /// <summary>
        /// Copies one string value from r5Key to r6Key under the current user. This happens only
        /// when reading the destination yields invalidData and the source yields something else, so
        /// an existing destination value is never overwritten.
        /// </summary>
        private void CopyHKCURegistryStringIfNotExist(string r5Key, string r6Key, string valueName, string invalidData)
        {
            if (RegistryAccessor<string>.GetRegistryValue(RegType.HKEY_CURRENT_USER, r6Key, valueName, invalidData) == invalidData)
            {
                string data = RegistryAccessor<string>.GetRegistryValue(RegType.HKEY_CURRENT_USER, r5Key, valueName, invalidData);
                if (data != invalidData)
                {
                    RegistryAccessor<string>.SetRegistryValue(RegType.HKEY_CURRENT_USER, r6Key, valueName, data);
                }
            }
        }
        /// <summary>
        /// Same rule for DWORD values. invalidData must never be a real setting: a destination that
        /// holds that number counts as missing, and a source that holds it is not copied.
        /// </summary>
        private void CopyHKCURegistryDWORDIfNotExist(string r5Key, string r6Key, string valueName, int invalidData)
        {
            if (RegistryAccessor<int>.GetRegistryValue(RegType.HKEY_CURRENT_USER, r6Key, valueName, invalidData) == invalidData)
            {
                int data = RegistryAccessor<int>.GetRegistryValue(RegType.HKEY_CURRENT_USER, r5Key, valueName, invalidData);
                if (data != invalidData)
                {
                    RegistryAccessor<int>.SetRegistryValue(RegType.HKEY_CURRENT_USER, r6Key, valueName, data);
                }
            }
        }
        private bool CopyFileIfNotExist(string srcPath, string dstPath, string targetFile)
        {
            string METHOD_NAME = "CopyFileIfNotExist";
            // Returns true only when a copy actually happened. It returns false for an empty
            // argument, an existing target, a missing source, or a copy that threw and was logged.
            // The source file stays in place.
            if (!string.IsNullOrEmpty(srcPath) && !string.IsNullOrEmpty(dstPath) && !string.IsNullOrEmpty(targetFile))
            {
                string srcFile = System.IO.Path.Combine(srcPath, targetFile);
                string dstFile = System.IO.Path.Combine(dstPath, targetFile);

                if (!System.IO.File.Exists(dstFile) && System.IO.File.Exists(srcFile))
                {
                    try
                    {
                        if (!System.IO.Directory.Exists(dstPath))
                        {
                            // Creates the whole missing folder chain, so a first run with no
                            // profile folder still works.
                            System.IO.Directory.CreateDirectory(dstPath);
                        }
                        System.IO.File.Copy(srcFile, dstFile);
                        iDssLog_.Debug(cstrClassNameOptionManager, METHOD_NAME, "設定の継承:{0}", dstFile);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        string strMsg = "設定の継承用コピーに失敗";
                        iDssLog_.Error(cstrClassNameOptionManager, METHOD_NAME, strMsg, ex);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true when nothing is left to carry over: after a successful move, when the
        /// source is absent, or when the target already existed and the source was deleted. It
        /// returns false for an empty argument or an operation that threw.
        /// </summary>
        private bool MoveFileIfNotExist(string srcPath, string dstPath, string targetFile)
        {
            if (!string.IsNullOrEmpty(srcPath) && !string.IsNullOrEmpty(dstPath) && !string.IsNullOrEmpty(targetFile))
            {
                string srcFile = System.IO.Path.Combine(srcPath, targetFile);
                string dstFile = System.IO.Path.Combine(dstPath, targetFile);

                if (!System.IO.File.Exists(dstFile))
                {
                    if (System.IO.File.Exists(srcFile))
                    {
                        try
                        {
                            if (!System.IO.Directory.Exists(dstPath))
                            {
                                System.IO.Directory.CreateDirectory(dstPath);
                            }
                            System.IO.File.Move(srcFile, dstFile);
                            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameMoveFileForRoaming, "Roaming用に移動:{0}", dstFile);
                        }
                        catch (Exception ex)
                        {
                            System.Text.StringBuilder cStrBuilder = new System.Text.StringBuilder();
                            cStrBuilder.Append("ProfileのRoaming用移動に失敗");
                            iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameMoveFileForRoaming, cStrBuilder.ToString(), ex);
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        // A missing source is not an error here, whereas CopyFileIfNotExist
                        // returns false in the same case.
                        return true;
                    }
                }
                else
                {
                    // The target already exists, so it is kept and the source file is deleted
                    // without comparing or merging the two.
                    if (System.IO.File.Exists(srcFile))
                    {
                        try
                        {
                            System.IO.File.Delete(srcFile);
                        }
                        catch (Exception ex)
                        {
                            System.Text.StringBuilder cStrBuilder = new System.Text.StringBuilder();
                            cStrBuilder.Append("旧設定ファイルの削除(移動なし)に失敗");
                            iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameMoveFileForRoaming, cStrBuilder.ToString(), ex);
                            return false;
                        }
                    }
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Builds a path under the roaming AppData folder with a trailing backslash, for example
        /// AppData\Roaming\Minoza\ODMSR7\DMTM\.
        /// </summary>
        private string GetMinozaProfileBasePath(string subFolderName)
        {

            string path = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Minoza");
            if (!string.IsNullOrEmpty(subFolderName))
            {
                path = System.IO.Path.Combine(path, subFolderName);
            }
            // The trailing backslash lets callers append a file name by plain concatenation. A
            // null or empty subFolderName gives the base folder itself.
            if (!(path.EndsWith(@"\")))
            {
                path = path + @"\";
            }
            return path;
        }

        private bool ExistsInheritPreviousSettings()
        {
            // Any non-zero value counts as already inherited. The default of 0 makes an absent
            // value read as not inherited.
            if (RegistryAccessor<int>.GetRegistryValue(RegType.HKEY_CURRENT_USER, cstrRegKeyInherited,
                cstrRegValInherited, 0) != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SetInheritPreviousSettings()
        {
            Int32 iEnabled = 1;
            // Writes 1, which ExistsInheritPreviousSettings then reads as already inherited for
            // this user.
            RegistryAccessor<int>.SetRegistryValue(RegType.HKEY_CURRENT_USER, cstrRegKeyInherited, cstrRegValInherited, iEnabled);
        }

    }
}
