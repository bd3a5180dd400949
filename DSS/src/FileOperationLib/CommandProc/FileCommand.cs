/*
 * Base for file commands that run on a worker thread. Start launches Run with the parameter, and
 * Run calls the subclass's Execute, turns any exception into FAILED and logs the command kind with
 * the result. That result is only logged; the caller of Start learns only whether the thread
 * began. The static helpers TransferFile, DeleteFile and ForEachFile hold the per-file work shared
 * by the subclasses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DSS.FileOperationLib.Log;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// 別スレッドで実行するファイル操作コマンドの基底
    /// </summary>
    internal abstract class FileCommand
    {
        /// <summary>
        /// The most recently started worker. IsBusy reads it to refuse a new start while that
        /// worker is still alive.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="command">コマンドの種類</param>
        protected FileCommand(DateTime started, AsyncCommand command)
        {
            Started = started;
            Command = command;
        }

        /// <summary>処理の開始時刻</summary>
        internal DateTime Started { get; private set; }

        /// <summary>コマンドの種類</summary>
        internal AsyncCommand Command { get; private set; }

        /// <summary>実行中か</summary>
        internal bool IsBusy
        {
            // False before the first start and after the worker finishes, so the same command
            // object can be started again once it is idle.
            get { return thread != null && thread.IsAlive; }
        }

        /// <summary>
        /// 別スレッドで処理を開始する
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="isBackground">バックグラウンドスレッドで実行するか</param>
        /// <returns>true:開始した</returns>
        internal bool Start(object param, bool isBackground)
        {
            // A null parameter or a worker that is still running makes Start return false without
            // starting anything.
            if (param == null || IsBusy)
            {
                return false;
            }
            try
            {
                thread = new Thread(() => Run(param));
                // A background thread does not keep the process alive once the foreground threads
                // end, so its work can be cut off when the application exits.
                thread.IsBackground = isBackground;
                thread.Start();
                return true;
            }
            catch (Exception ex)
            {
                // Failures in creating or starting the thread are logged and reported as false
                // rather than thrown.
                Logging.Error(GetType().Name, "Start", string.Empty, ex);
                return false;
            }
        }

        private void Run(object param)
        {
            ResultCode result;
            try
            {
                result = Execute(param);
            }
            catch (Exception ex)
            {
                // The exception is caught so that it cannot end the worker thread unhandled, and
                // it counts as FAILED.
                Logging.Error(GetType().Name, "Run", string.Empty, ex);
                result = ResultCode.FAILED;
            }
            // Every run ends with one info entry that holds the command kind and the result,
            // whether it succeeded or failed.
            Logging.Info(GetType().Name, "Run", Logging.Args(Command, result));
        }

        /// <summary>処理本体</summary>
        protected abstract ResultCode Execute(object param);

        /// <summary>
        /// ファイルをフォルダへコピーまたは移動する
        /// </summary>
        /// <param name="srcPath">元ファイル</param>
        /// <param name="destFolder">先フォルダ</param>
        /// <param name="move">移動するか</param>
        /// <param name="overwrite">同名のファイルを上書きするか</param>
        /// <returns>作成したファイルのパス(できなかったときは null)</returns>
        protected static string TransferFile(string srcPath, string destFolder, bool move, bool overwrite)
        {
            // A null or empty source, a source file that does not exist, or an empty destination
            // returns null without throwing.
            if (string.IsNullOrEmpty(srcPath) || !File.Exists(srcPath) || string.IsNullOrEmpty(destFolder))
            {
                return null;
            }
            // Creates the destination folder if needed; CreateDirectory does nothing when the
            // folder already exists.
            Directory.CreateDirectory(destFolder);
            string destPath = Path.Combine(destFolder, Path.GetFileName(srcPath));
            // Paths that resolve to the same full path, compared case-insensitively, return null,
            // so a file is never copied or moved onto itself. For example, C:\a\x.wav into C:\A
            // returns null.
            if (string.Equals(Path.GetFullPath(srcPath), Path.GetFullPath(destPath), StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (File.Exists(destPath))
            {
                if (!overwrite)
                {
                    return null;
                }
                // The read-only attribute is cleared first, because File.Delete fails on read-only
                // files.
                File.SetAttributes(destPath, FileAttributes.Normal);
                File.Delete(destPath);
            }
            if (move)
            {
                File.Move(srcPath, destPath);
            }
            else
            {
                // Copy is called without overwrite; when overwrite was allowed, the existing file
                // has already been removed above.
                File.Copy(srcPath, destPath);
            }
            return destPath;
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        protected static void DeleteFile(string path)
        {
            // A path with no file is ignored. Attributes are reset so that read-only files can
            // also be deleted.
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        /// <summary>
        /// 一覧のファイルを順に処理し、失敗が一つでもあれば FAILED を返す
        /// </summary>
        protected static ResultCode ForEachFile(IEnumerable<string> files, Func<string, bool> action)
        {
            ResultCode result = ResultCode.SUCCESS;
            // A null list counts as success, and nothing is done.
            if (files == null)
            {
                return result;
            }
            foreach (string file in files)
            {
                // Each file runs in its own try block, so an exception is logged with the file
                // path, sets FAILED, and the loop moves on. For example, with three files and the
                // second failing, all three are tried and the result is FAILED.
                try
                {
                    if (!action(file))
                    {
                        result = ResultCode.FAILED;
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error("FileCommand", "ForEachFile", file, ex);
                    result = ResultCode.FAILED;
                }
            }
            return result;
        }
    }
}
