/*
 * Reads and writes password-protected zip archives with DotNetZip. ExtractZipFile unpacks an
 * archive into its own folder. It first checks every entry's resolved path against that folder,
 * then returns the full path of each entry. CompressZipFile puts the given files at the archive
 * root and saves it to the given name. Both methods hook a progress handler that raises the shared
 * static Completed callback when the library reports that the work is finished.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace DorviRel.Utility
{
    public class AudioFileArchive
    {
        /// <summary>
        /// The same constant password is set for both extraction and compression.
        /// </summary>
        private const string ZIP_PASSWORD = "<ZIP_PASSWORD>";

        /// <summary>
        /// 圧縮さらたか
        /// </summary>
        public static Action Completed;

        /// <summary>
        /// 圧縮ファイルの解凍
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        public static List<string> ExtractZipFile(string sourcePath)
        {
            // Stays empty when the file does not exist or when any exception is caught and logged.
            List<string> result = new List<string>();
            try
            {
                if (File.Exists(sourcePath))
                {
                    string targetDirectory = Path.GetDirectoryName(sourcePath);
                    using (ZipFile zip = Ionic.Zip.ZipFile.Read(sourcePath))
                    {
                        zip.Password = ZIP_PASSWORD;
                        foreach (var entry in zip)
                        {
                            // All entries are checked before anything is extracted, so one
                            // escaping entry aborts the whole extraction and an empty list is
                            // returned.
                            if (!IsInsideDirectory(targetDirectory, entry.FileName))
                            {
                                throw new InvalidDataException($"Entry '{entry.FileName}' is outside the extraction folder.");
                            }
                        }

                        zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(ProgressExtractZip);
                        // Files that already exist in the target folder are overwritten without
                        // prompting.
                        zip.ExtractAll(targetDirectory, ExtractExistingFileAction.OverwriteSilently);

                        foreach (var item in zip)
                        {
                            // Paths are built from entry names, so directory entries are listed
                            // too.
                            var Filepath = Path.Combine(targetDirectory, item.FileName);
                            result.Add(Filepath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, nameof(ExtractZipFile), "Exception", string.Empty, ex);
            }

            return result;
        }

        /// <summary>
        /// 圧縮ファイルの作成
        /// </summary>
        /// <param name="filespath"></param>
        /// <param name="zipfilename"></param>
        /// <returns></returns>
        public static string CompressZipFile(List<string> filespath , string zipfilename)
        {
            ZipFile zip = new ZipFile();
            {
                zip.Password = ZIP_PASSWORD;
                foreach (var item in filespath)
                {
                    // The empty directory argument drops the source folders, so files from
                    // different folders with the same name map to the same entry name.
                    zip.AddFile(item, "");
                }

                zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(ProgressSaveZip);
                zip.Save(zipfilename);
            }

            return zipfilename;
        }

        // エントリの展開先が展開フォルダ内に収まるか
        private static bool IsInsideDirectory(string baseDirectory, string entryName)
        {
            // Combining with "." and calling GetFullPath normalizes the base path. The trailing
            // separator added below keeps a base of C:\data from matching C:\data2\x.
            string basePath = Path.GetFullPath(Path.Combine(baseDirectory ?? string.Empty, "."));
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // The prefix test ignores case, so the result does not depend on letter casing in the
            // paths.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        // 圧縮が完了した
        private static void ProgressSaveZip(object sender, SaveProgressEventArgs  args)
        {

            // Only the final save event raises Completed; all other progress events are ignored.
            if (args.EventType == ZipProgressEventType.Saving_Completed)
            {
                
                Completed?.Invoke();
            }
        }

        //  解凍が完了した
        private static void ProgressExtractZip(object sender, ExtractProgressEventArgs args)
        {
            // Fires once after ExtractAll finishes, not once per entry.
            if (args.EventType == ZipProgressEventType.Extracting_AfterExtractAll)
            {
                Completed?.Invoke();
            }
        }
   
    }
}
