/*
 * Keeps one FileOperation for the whole application, built on first request and released by
 * Dispose. Both paths take the same lock, so concurrent first calls create only one instance and a
 * release cannot interleave with creation.
 */
using DSS.FileOperationLib;
using DSS.TransferOperationLib;
using OptionManagement;

namespace DSS.UtilityLib
{
    /// <summary>
    /// アプリケーション共通の部品(ファイル操作など)を保持する
    /// </summary>
    public static class AppCoreModule
    {
        private static readonly object sync = new object();
        private static FileOperation fileOperation;

        /// <summary>動作環境</summary>
        public static enumSystemType SystemType
        {
            // Always Standalone; nothing is read to decide it.
            get { return enumSystemType.Standalone; }
        }

        /// <summary>
        /// ファイル操作を取得する。初回は現在のオプションで作成する。
        /// デスクトップアプリはダウンロードした音声を清書するので、清書モジュールとして動作する。
        /// </summary>
        public static FileOperation GetFileOperation()
        {
            lock (sync)
            {
                if (fileOperation == null)
                {
                    UtilDataManager utilData = UtilDataManager.GetInstance();
                    // When UtilDataManager gives no instance, CreateInstance receives a null
                    // option manager instead of the call failing here.
                    fileOperation = FileOperation.CreateInstance(ModuleType.TranscriptionModule, utilData == null ? null : utilData.OptionManager);
                }
                return fileOperation;
            }
        }

        /// <summary>
        /// 保持している部品を解放する
        /// </summary>
        public static void Dispose()
        {
            lock (sync)
            {
                if (fileOperation != null)
                {
                    fileOperation.Dispose();
                    // Clearing the field makes a later GetFileOperation build a new instance
                    // rather than return the disposed one.
                    fileOperation = null;
                }
            }
        }
    }
}
