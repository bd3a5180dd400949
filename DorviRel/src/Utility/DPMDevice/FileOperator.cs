/*
 * Static file helpers for the device download: duplicate detection, free-name search, standard
 * folders, and deletions. IsExistSameFile and SearchSavePossibleFilePath walk the same series of
 * candidate names in a folder, first the plain name and then sequentially numbered variants, and
 * stop at the first name that does not exist. IsExistSameFile reads each existing candidate's DSS
 * header through GetDssHeaderInfo and compares the recording times with IsSameHeaderInfo, while
 * SearchSavePossibleFilePath returns the first free name. Most methods catch their exceptions and
 * turn them into a return value, an out flag, or nothing at all.
 */
using System;
using System.IO;
using System.Linq;
using DSS.CFAWrapperLib;
using DSS.DssFormat;
using DSS.UtilityLib;

namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// ファイル制御のラッパー
    /// </summary>
    public class FileOperator
    {
        /// <summary>
        /// 転送先のフォルダに同じ情報の音声データが既に存在するか
        /// </summary>
        /// <param name="srcFilePath">比較元のファイルパス</param>
        /// <param name="dstFolderPath">比較先のフォルダパス</param>
        /// <param name="dstFilePath">重複ファイルのファイルパス</param>
        /// <param name="isError">エラーが発生したか</param>
        /// <returns></returns>
        public static bool IsExistSameFile(string srcFilePath, string dstFolderPath, out string dstFilePath, out bool isError)
        {
            // Both out values are set first, so every return path leaves them defined: no error
            // and an empty path unless something below changes them.
            isError = false;
            dstFilePath = string.Empty;
            if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFolderPath))
            {
                isError = true;
                return false;
            }

            bool isBreak = false;

            try
            {
                string fileName = Path.GetFileName(srcFilePath);                            // ファイル名
                string serchFilePath = Path.Combine(dstFolderPath, fileName);               // 比較先の検索対象ファイルパス(同名ファイル)
                DssHeaderInfo? srcHeaderInfo = GetDssHeaderInfo(srcFilePath);               // 比較元のファイルヘッダ情報
                // An unreadable source header counts as an error rather than "no duplicate", so
                // the caller can tell the two apart through isError.
                if (srcHeaderInfo == null)
                {
                    isError = true;
                    return false;
                }

                // 比較先に録音が被るものがないか
                for (int i = 0; i < 9999; i++)
                {
                    string currentFilepath = (i == 0) ? serchFilePath : FilenameGenerater.CreateSequentialFormatName(serchFilePath, i);     // ファイルパス(i==0の場合は「DD.dss」、i > 0の場合は「DD_1.dss」)
                    // The walk stops at the first missing name. For example, with DD.dss and
                    // DD_2.dss present but DD_1.dss absent, DD_2.dss is never checked.
                    if (!File.Exists(currentFilepath))
                    {
                        // ファイルが存在しない
                        break;
                    }

                    // 比較先のファイルヘッダ情報
                    DssHeaderInfo? dstHeaderInfo = GetDssHeaderInfo(currentFilepath);
                    // If any existing candidate's header cannot be read, the whole search stops
                    // with isError set, even if a later name would have matched.
                    if (dstHeaderInfo == null)
                    {
                        isError = true;
                        return false;
                    }

                    // ファイルヘッダ情報を比較し、録音が被っているかどうか
                    isBreak = IsSameHeaderInfo(srcHeaderInfo.Value, dstHeaderInfo.Value);
                    // The first matching candidate wins, and its path goes to dstFilePath.
                    if (isBreak)
                    {
                        // 録音が被るファイルが存在
                        dstFilePath = currentFilepath;
                        break;
                    }

                    continue;
                }

                // isBreak stays false when the walk ends at a missing name or passes all 9999
                // candidates without a match.
                return isBreak;
            }
            catch (Exception)
            {
                // Any exception, such as one from an invalid path, is reported as an error with no
                // duplicate.
                isError = true;
                return false;
            }

        }

        /// <summary>
        /// ファイルの保存が可能なパスを検索する
        /// </summary>
        /// <param name="srcFilePath">比較元のファイルパス</param>
        /// <param name="dstFolderPath">比較先のフォルダパス</param>
        /// <returns>保存が可能なファイルパスを返す。</returns>
        public static string SearchSavePossibleFilePath(string srcFilePath, string dstFolderPath)
        {
            if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFolderPath))
            {
                return string.Empty;
            }

            try
            {
                string fileName = Path.GetFileName(srcFilePath);                     // ファイル名
                string serchFilePath = Path.Combine(dstFolderPath, fileName);        // 検索対象ファイルパス(同名ファイル)
                // Stays empty if every candidate, from the plain name through number 9998, already
                // exists.
                string savePossibleFilePath = string.Empty;
                for (int i = 0; i < 9999; i++)
                {
                    string currentFilepath = (i == 0) ? serchFilePath : FilenameGenerater.CreateSequentialFormatName(serchFilePath, i);     // ファイルパス(i==0の場合は「DD.dss」、i > 0の場合は「DD_1.dss」)
                    if (!File.Exists(currentFilepath))
                    {
                        // ファイルが存在しない
                        savePossibleFilePath = currentFilepath;
                        break;
                    }
                }

                return savePossibleFilePath;
            }
            catch (Exception)
            {
                // An exception also returns empty, which looks the same to the caller as the case
                // where every name is taken.
                return string.Empty;
            }

        }

        /// <summary>
        /// 指定ファイルの録音情報を取得する
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>ファイルがDssファイルでない、録音時間が取得できないなどでNullを返す。録音情報</returns>
        private static DssHeaderInfo? GetDssHeaderInfo(string filePath)
        {
            DssHeaderInfo? ret = null;
            try
            {
                DssHeaderInfo? headerInfo = null;
                // Initialize and Finalize bracket each header read; the using block disposes the
                // header control before Finalize runs.
                DssHeaderControl.DssHeaderInitialize();
                using (var hc = DssHeaderControl.GetHeaderControl(filePath, false))
                {
                    // Copies only the recording start, end and length, which are the values
                    // IsSameHeaderInfo compares.
                    headerInfo = new DssHeaderInfo
                    {
                        RecStartDateTime = hc.RecStartDateTime,
                        RecEndDateTime = hc.RecEndDateTime,
                        RecTimeLength = hc.RecTimeLength,
                    };
                }
                DssHeaderControl.DssHeaderFinalize();

                // ret is assigned only after Finalize returns, so a failure at any step leaves the
                // result null.
                ret = headerInfo;
            }
            catch (Exception)
            {

            }

            return ret;
        }

        /// <summary>
        /// 録音が被っているか
        /// </summary>
        /// <param name="srcInfo">比較元ファイルの情報</param>
        /// <param name="dstInfo">比較先ファイルの情報</param>
        /// <returns></returns>
        private static bool IsSameHeaderInfo(DssHeaderInfo srcInfo, DssHeaderInfo dstInfo)
        {
            bool ret = false;
            try
            {
                // Start and end times must agree to the second, ignoring any sub-second part, and
                // the lengths may differ by at most 300. For example, lengths 12000 and 12250
                // match, while 12000 and 12400 do not.
                if ((srcInfo.RecStartDateTime.Year == dstInfo.RecStartDateTime.Year) &&
                    (srcInfo.RecStartDateTime.Month == dstInfo.RecStartDateTime.Month) &&
                    (srcInfo.RecStartDateTime.Day == dstInfo.RecStartDateTime.Day) &&
                    (srcInfo.RecStartDateTime.Hour == dstInfo.RecStartDateTime.Hour) &&
                    (srcInfo.RecStartDateTime.Minute == dstInfo.RecStartDateTime.Minute) &&
                    (srcInfo.RecStartDateTime.Second == dstInfo.RecStartDateTime.Second) &&
                    (srcInfo.RecEndDateTime.Year == dstInfo.RecEndDateTime.Year) &&
                    (srcInfo.RecEndDateTime.Month == dstInfo.RecEndDateTime.Month) &&
                    (srcInfo.RecEndDateTime.Day == dstInfo.RecEndDateTime.Day) &&
                    (srcInfo.RecEndDateTime.Hour == dstInfo.RecEndDateTime.Hour) &&
                    (srcInfo.RecEndDateTime.Minute == dstInfo.RecEndDateTime.Minute) &&
                    (srcInfo.RecEndDateTime.Second == dstInfo.RecEndDateTime.Second) &&
                    (Math.Abs(srcInfo.RecTimeLength - dstInfo.RecTimeLength) <= 300)   // 最大誤差値：300
                    )
                {
                    ret = true;
                }
            }
            catch (Exception)
            {
                // のちの録音時間の差の部分は無視する。
            }

            // An exception during the comparison yields false, which means "not the same
            // recording".
            return ret;
        }

        /// <summary>
        /// バックアップ先のパス
        /// </summary>
        /// <returns>バックアップ先のパス</returns>
        public static string GetBackupParentPath()
        {
            // Located under the user's Personal (Documents) folder; this method does not create
            // the folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                "OBVOZA\\ODTD\\Backup");
        }

        /// <summary>
        /// Tempファイルの保存場所を取得
        /// </summary>
        /// <returns></returns>
        public static string GetDownloadTempPath()
        {
            // Located under the current user's temp path.
            return Path.Combine(Path.GetTempPath(),
                                "OBVOZA\\ODTD\\Download\\Temp");
        }

        /// <summary>
        /// 指定フォルダを作成(既に作成済みならスルー)
        /// </summary>
        /// <param name="folderPath">作成先フォルダパス</param>
        /// <returns>true:処理成功</returns>
        public static bool CreateFolder(string folderPath)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    // CreateDirectory also creates any missing parent folders, and a folder that
                    // already exists counts as success.
                    Directory.CreateDirectory(folderPath);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as denied access or an invalid path, returns false instead of
                // throwing.
                return false;
            }
        }

        /// <summary>
        /// フォルダを削除
        /// </summary>
        /// <param name="folderPath">削除するフォルダパス</param>
        /// <param name="isForce">強制削除</param>
        public static void DeleteFiolder(string folderPath, bool isForce)
        {
            try
            {
                // 強制削除でないなら、フォルダ内に要素があれば削除しない
                if (Directory.EnumerateFileSystemEntries(folderPath).Any() && !isForce)
                {
                    // Without isForce, only an empty folder is deleted; any file or subfolder
                    // inside keeps it.
                    return;
                }

                // The delete is recursive. A missing folder makes the enumeration above throw, and
                // like every failure here that exception is swallowed.
                Directory.Delete(folderPath, true);

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                // File.Delete does nothing for a missing file; other failures, such as a locked
                // file, are swallowed.
                File.Delete(filePath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deletes a file of the client terminal (VPN session). Failures are swallowed as in
        /// DeleteFile.
        /// </summary>
        /// <param name="filePath">file path on the client terminal</param>
        public static void DeleteFileFromRemote(string filePath)
        {
            try
            {
                ClientDeviceFile.Delete(filePath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Clears the read-only attribute of a folder, its subfolders and their files, so that a
        /// recursive delete can remove them all.
        /// </summary>
        /// <param name="directoryInfo">folder</param>
        public static void RemoveReadOnlyAttributeFolder(DirectoryInfo directoryInfo)
        {
            // Masking with &= ~ReadOnly clears only that bit and keeps every other attribute. The
            // root is handled here because the enumeration below covers only its contents.
            directoryInfo.Attributes &= ~FileAttributes.ReadOnly;
            foreach (FileSystemInfo entry in directoryInfo.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
            {
                entry.Attributes &= ~FileAttributes.ReadOnly;
            }
        }
    }
}
