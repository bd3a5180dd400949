/*
 * Wraps Folder.IsOnline behind one shared instance created with the class. The private constructor
 * leaves GetInstance as the only way to reach it.
 */
using DSS.FolderLib;

namespace DSS.UtilityLib
{
    /// <summary>
    /// フォルダに接続できるかを調べる
    /// </summary>
    public class FolderAccessChecker
    {
        private static readonly FolderAccessChecker instance = new FolderAccessChecker();

        private FolderAccessChecker()
        {
        }

        /// <summary>インスタンス</summary>
        public static FolderAccessChecker GetInstance()
        {
            return instance;
        }

        /// <summary>フォルダに接続できるか(ネットワークフォルダは少し待って確かめる)</summary>
        public bool IsOnline(string path)
        {
            return Folder.IsOnline(path, true);
        }
    }
}
