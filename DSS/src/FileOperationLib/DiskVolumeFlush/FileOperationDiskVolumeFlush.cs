/*
 * Flushes pending disk writes by calling the C library's sync, which writes out every mounted file
 * system rather than a single drive. The outcome is reported as 0 or -1.
 */
using System;
using System.Runtime.InteropServices;

namespace DSS.FileOperationLib.DiskVolumeFlush
{
    /// <summary>
    /// ドライブのバッファをディスクへ書き出す
    /// </summary>
    internal static class FileOperationDiskVolumeFlush
    {
        /// <summary>
        /// Binds to sync in libc, which takes no arguments and returns nothing, so success can only
        /// be judged by the call not throwing.
        /// </summary>
        [DllImport("libc", EntryPoint = "sync")]
        private static extern void Sync();

        /// <summary>
        /// ドライブの書き込みを完了させる。このシステムではドライブ単位の書き出しがないので、
        /// すべてのファイルシステムを書き出す。
        /// </summary>
        /// <param name="drive">ドライブ文字</param>
        /// <returns>0:成功、それ以外:失敗</returns>
        internal static int Exec(char drive)
        {
            try
            {
                Sync();
                return 0;
            }
            catch (Exception)
            {
                // Any exception lands here, for example libc or its sync entry point not being
                // found when the call is first made.
                return -1;
            }
        }
    }
}
