/*
 * Moves single files between local disk and Azure Blob Storage, where each connectionString
 * argument is used as a blob or container URI. Downloads name the local file after the URL-decoded
 * last path segment of the blob URI and pass that name through CombineInFolder, which throws
 * rather than let the file land outside the destination folder. Uploads name the blob after the
 * local file name inside the container URI. The overloads taking IProgress turn the SDK's byte
 * counts into whole percentages, and the download one first reads the blob properties to learn the
 * total size.
 */
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Security;

using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using SOLLATRA.FileOperationLib.Log;
using static System.Net.Mime.MediaTypeNames;

namespace CloudCommLib
{
    /// <summary>
    /// 音声ファイルのためのAzure Storage 機能を提供
    /// </summary>
    public class CloudAzureStorage
    {

        #region REST TypeのPublic関数

        #region Newと同じ


        /// <summary>
        /// プログレス値は１回だけダウンロードの値
        /// を提供します。
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="destFolderPath"></param>
        /// <param name="progress"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<string> DownloadBlobAsync(string connectionString, string destFolderPath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            var destFilePath = string.Empty;

            // コネクション文字列からStorageの情報を取得
            var client = new BlobClient(new Uri(connectionString));


            // Uri.Segments excludes the query, so for .../container/a%20b.wav?sig=x the last
            // segment is a%20b.wav, which decodes to "a b.wav".
            var paths = client.Uri.Segments;
            var blobName = WebUtility.UrlDecode(paths[paths.Length - 1]);


            // The name is checked before any network call, so a name that resolves outside
            // destFolderPath throws IOException without contacting the blob.
            destFilePath = CombineInFolder(destFolderPath, blobName);


            // The properties request supplies ContentLength, which the progress callback below
            // divides by to express bytes as a percentage.
            var content = await client.GetPropertiesAsync();
            var totalBytes = content.Value.ContentLength;
            // ダウンロードオプションを作成
            var downloadOption = new BlobDownloadToOptions
            {
                // 一定のDownload後呼び出し
                ProgressHandler = new Progress<long>((long bytesTransferred) =>
                {
                    // Integer truncation applies: 1,500 of 4,000 bytes gives 37.5, reported as 37.
                    // Progress<long> posts each callback to the synchronization context captured
                    // when it was created, so on a UI thread the reports arrive there.
                    int progressPercentage = (int)(((double)bytesTransferred / totalBytes) * 100);
                    System.Console.WriteLine($"progressPercentage:{progressPercentage}");
                    progress.Report(progressPercentage);
                })
            };

            // File.Create replaces any existing file of the same name, and the using block closes
            // the stream once DownloadToAsync completes or throws.
            using (var fileStream = File.Create(destFilePath))
                await client.DownloadToAsync(fileStream, downloadOption, cancellationToken);

            return destFilePath;
        }


        #endregion


        /// <summary>
        ///  uploadをジンコン呼び出し
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="sourceFilePath"></param>
        /// <param name="progress"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task UploadBlobAsync(string connectionString, string sourceFilePath, IProgress<int> progress, CancellationToken cancellationToken)
        {

            // Blob名はアップロードファイルのファイル名を利用する
            string blobName = Path.GetFileName(sourceFilePath);
            // ContainerClientの取得
            var azureContainerClient = new BlobContainerClient(new Uri(connectionString));
            // BlobClientの取得
            var client = azureContainerClient.GetBlobClient(blobName);

            // Both locals are captured by the progress lambda, and totalBytes is set from the
            // stream length before the upload starts, so every callback divides by the real file
            // size.
            long uploadedBytes = 0;
            long totalBytes = 0;
            using (FileStream fileStream = File.OpenRead(sourceFilePath))
            {
                totalBytes = fileStream.Length;
                // Example: a 2,000,000-byte file with 500,000 bytes sent reports 25.
                var blobOption = new BlobUploadOptions
                {
                    // 一定のUpload後呼び出し
                    ProgressHandler = new Progress<long>((long bytesTransferred) =>
                    {
                        uploadedBytes = bytesTransferred;
                        int progressPercentage = (int)(((double)uploadedBytes / totalBytes) * 100);
                        progress.Report(progressPercentage);
                    })
                };

                // The file stream stays open for the whole upload and is disposed when the using
                // block exits, whether the upload succeeds, fails or is cancelled.
                await client.UploadAsync(fileStream, blobOption, cancellationToken);
            }

        }





        #endregion


        /// <summary>
        /// Azure Storage からブロブをダウンロードします。
        /// </summary>
        /// <param name="connectionString">BlobデータのURI</param>
        /// <param name="destFolderPath">ダウンロードファイルの格納場所</param>
        /// <param name="cancel">ダウンロードをキャンセルするTOKEN.</param>
        /// <returns>ダウンロードしたファイルのパス</returns>
        public static async Task<string> DownloadBlobAsync(string connectionString, string destFolderPath, CancellationToken cancel)
        {
            // コネクション文字列からStorageの情報を取得
            var client = new BlobClient(new Uri(connectionString));

            // Same naming and folder check as the progress overload, but without the properties
            // request or any progress reporting.
            var paths = client.Uri.Segments;
            var blobName = WebUtility.UrlDecode(paths[paths.Length - 1]);

            string destFilePath = CombineInFolder(destFolderPath, blobName);
            using (FileStream fileStream = File.Create(destFilePath))
                await client.DownloadToAsync(fileStream, cancel);

            return destFilePath;
        }

        /// <summary>
        /// フォルダとファイル名を結合し、結果がフォルダ配下にあることを確認します。
        /// </summary>
        /// <param name="folderPath">格納先フォルダ</param>
        /// <param name="fileName">ファイル名</param>
        /// <returns>結合したパス</returns>
        private static string CombineInFolder(string folderPath, string fileName)
        {
            string combined = Path.Combine(folderPath, fileName);
            // An empty folder is resolved as the current directory, matching Path.Combine, which
            // returns the bare file name for an empty first part.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath);
            // The trailing separator makes the prefix test match whole folder names; without it,
            // C:\dl would also accept C:\dl2\x.wav.
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string combinedFull = Path.GetFullPath(combined);
            // Example: folder C:\dl and name ..\x.wav combine to C:\dl\..\x.wav, which resolves to
            // C:\x.wav and fails this check. The comparison ignores case.
            if (!combinedFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Blob name resolves outside the destination folder.");
            }
            // Returns the combined path as built, not its fully resolved form.
            return combined;
        }

        /// <summary>
        ///  uploadをジンコン呼び出し
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="sourceFilePath"></param>
        /// <returns></returns>
        public static async Task UploadBlobAsync(string connectionString, string sourceFilePath)
        {
            // Errors are logged under this method's name and rethrown unchanged, so callers still
            // receive the original exception.
            try
            {
                // Blob名はアップロードファイルのファイル名を利用する
                string blobName = Path.GetFileName(sourceFilePath);

                // ContainerClientの取得
                var azureContainerClient = new BlobContainerClient(new Uri(connectionString));
                // BlobClientの取得
                var client = azureContainerClient.GetBlobClient(blobName);
                using (FileStream fileStream = File.OpenRead(sourceFilePath))
                {
                    // The true argument lets the upload replace an existing blob of the same name
                    // instead of failing.
                    await client.UploadAsync(fileStream, true);
                }
            }
            catch (Exception ex)
            {
                Logging.Error("UploadBlobAsync", "Error", string.Empty, ex);
                throw;
            }

        }



    }

}
