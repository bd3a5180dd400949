/*
 * Writes a short report on one file to a log writer: its name, size, last write time and file
 * version, or a NOT FOUND line when the file does not exist.
 */
using System;
using System.IO;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// FileInformation の概要の説明です。
    /// </summary>
    /// 
    internal class FileInformation
    {
        private FileInformation()
        {
        }

        /// <summary>
        /// 指定したファイルの属性情報を取得する
        /// </summary>
        /// <param name="fileName">属性情報を取得するファイル名</param>
        /// <param name="writer">出力先ライター</param>
        public static void PrintFileInfo(string fileName, ILogWriter writer)
        {
            // Any exception is swallowed, so lines written before the failure stay in the log and
            // the rest are skipped without notice.
            try
            {
                if (!System.IO.File.Exists(fileName))
                {
                    writer.WriteLine("  -- " + fileName + " -- NOT FOUND");
                    return;
                }

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);

                writer.WriteLine("  -- " + fileInfo.Name + " --");
                writer.WriteLine("    File Size : " + fileInfo.Length.ToString());
                writer.WriteLine("    Last Modified : " + fileInfo.LastWriteTime.ToString());

                System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);
                
                // A file without a version resource gives a null FileVersion, and the
                // concatenation then prints an empty value.
                writer.WriteLine("    File Version : " + versionInfo.FileVersion);
            }
            catch
            {
            }
        }
    }
}
