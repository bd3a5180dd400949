/*
 * Static path helpers: the drive root of a path, a combine that treats null as empty, and
 * shortening of an over-long path to below the 260-character limit while keeping its extension.
 */
using System.IO;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// パスの操作
    /// </summary>
    public static class Path2
    {
        /// <summary>Windows の最大パス長</summary>
        private const int MAX_PATH = 260;

        /// <summary>パスのドライブ(ルート)。ルートがなければ空文字。</summary>
        public static string GetDrivePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            return Path.GetPathRoot(path) ?? string.Empty;
        }

        /// <summary>二つのパスを結合する</summary>
        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1 ?? string.Empty, path2 ?? string.Empty);
        }

        /// <summary>
        /// パスが最大長を超えるなら、拡張子を残してファイル名を切り詰める
        /// </summary>
        /// <returns>切り詰めたときは true</returns>
        public static bool PlasticMaxPath(ref string path)
        {
            // A path of exactly 260 characters is already cut; only shorter paths and null are
            // left alone.
            if (path == null || path.Length < MAX_PATH)
            {
                return false;
            }
            string ext = Path.GetExtension(path);
            string withoutExt = path.Substring(0, path.Length - ext.Length);
            // A 300-character path ending in ".DSS" keeps its first 255 characters before the
            // extension, then ".DSS", 259 in all, one below MAX_PATH.
            path = withoutExt.Substring(0, MAX_PATH - 1 - ext.Length) + ext;
            return true;
        }
    }
}
