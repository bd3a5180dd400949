using OptionManagement;
using System;
using System.IO;

namespace DorviRel.Utility
{
    /// <summary>
    /// フォルダパスヘルパー
    /// The program's working folders. All but the local app and temp folders sit under the data
    /// folder that the options hold (CfgDapGeneral.DataFolderPath), so changing it in the settings
    /// moves them.
    /// </summary>
    public static class PathHelper
    {
        private const string cAPP_FOLDER_NAME = "DORVETRO Desktop App";

        /// <summary>
        /// データフォルダ
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string path = null;
                if (UtilDataManager.GetInstance()?.OptionManager.GetCfgDapGeneral(out CfgDapGeneral general) == Return.retSuccess)
                {
                    path = general.DataFolderPath;
                }
                return string.IsNullOrEmpty(path) ? LocalAppFolder : path;
            }
        }

        /// <summary>
        /// ログフォルダ
        /// </summary>
        public static string LogFolder => Path.Combine(DataFolder, "Log");

        /// <summary>
        /// ディクテーションの作業フォルダ
        /// </summary>
        public static string DictationFolder => Path.Combine(DataFolder, "Dictation");

        /// <summary>
        /// バックアップのルートフォルダ
        /// </summary>
        public static string BackupRootFolder => Path.Combine(DataFolder, "Backup");

        /// <summary>
        /// アップロードキャッシュのルートフォルダ
        /// </summary>
        public static string UploadCacheRootFolder => Path.Combine(DataFolder, "UploadCache");

        /// <summary>
        /// 添付文書の保存フォルダ
        /// </summary>
        public static string DocumentFolder => Path.Combine(DataFolder, "Document");

        /// <summary>
        /// アプリケーションのローカルフォルダ (ends with a separator, so names can be appended)
        /// </summary>
        public static string LocalAppFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), cAPP_FOLDER_NAME) + Path.DirectorySeparatorChar;

        /// <summary>
        /// 一時フォルダ
        /// </summary>
        public static string TempFolder => Path.Combine(Path.GetTempPath(), cAPP_FOLDER_NAME);
    }
}
