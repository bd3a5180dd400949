/*
 * Tells whether a path is the same as, or lies under, a registered folder target. It compares full
 * paths as case-insensitive prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.UtilityLib
{
    /// <summary>
    /// フォルダ名とパスの検査
    /// </summary>
    public static class NameAndPathCheck
    {
        /// <summary>
        /// パスが登録済みのフォルダと同じか、その中にあるか
        /// </summary>
        public static bool IsExsitsSubFolder(string path, List<Folder> folders, OptionManager optionManager)
        {
            if (string.IsNullOrEmpty(path) || folders == null)
            {
                return false;
            }
            // Both sides end in exactly one separator. This keeps C:\Data2 from counting as inside
            // C:\Data, while C:\Data itself and C:\Data\Sub still match. Relative paths resolve
            // against the current directory.
            string target = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return folders.Any(f => target.StartsWith(Path.GetFullPath(f.TargetPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
        }
    }
}
