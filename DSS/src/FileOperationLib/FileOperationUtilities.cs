/*
 * Shared helpers for the file operation library. They set and clear the read-only attribute, and
 * translate process and status values between the audio file header words and the dictation enums.
 * They write a changed process and status to the header and to the management file, copy, move and
 * delete files along with their management and instruction files, and build derived paths. They
 * also settle name clashes at a destination and compare or clean option items and strings. Helpers
 * that wrap their work in try/catch log the exception under CLASSNAME and report failure as false
 * or a ResultCode instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;
using DSS.UtilityLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// ファイル操作の共通処理
    /// </summary>
    internal static class FileOperationUtilities
    {
        /// <summary>
        /// Passed as the class name in every Logging.Error call here, so log lines from these
        /// helpers share one source label.
        /// </summary>
        private const string CLASSNAME = "FileOperationUtilities";

        /// <summary>同名のファイルがあるときの処理</summary>
        internal enum ResolveFileAction
        {
            /// <summary>同名のファイルはない</summary>
            None,
            /// <summary>上書きする</summary>
            Overwrite,
            /// <summary>別の名前にする</summary>
            Rename,
            /// <summary>中止する</summary>
            Cancel,
        }

        #region 属性

        /// <summary>読み取り専用属性を付ける</summary>
        internal static void AddReadOnlyAttribute(string path)
        {
            // A missing file is skipped silently, so callers may pass a path that does not exist
            // yet.
            if (File.Exists(path))
            {
                // OR-ing the flag into the current attributes keeps any other attributes the file
                // already has.
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
            }
        }

        /// <summary>読み取り専用属性を外す</summary>
        internal static void RemoveReadOnlyAttribute(string path)
        {
            if (File.Exists(path))
            {
                // AND with the complement clears only the read-only bit; for example
                // ReadOnly|Archive becomes Archive.
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            }
        }

        /// <summary>ファイルの属性を取得する(取得できなければ false)</summary>
        internal static bool GetFileFileAttributes(string path, out FileAttributes attributes)
        {
            // Set before the try so the out value is defined even when the method returns false.
            attributes = FileAttributes.Normal;
            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }
                attributes = File.GetAttributes(path);
                return true;
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "GetFileFileAttributes", path, ex);
                return false;
            }
        }

        #endregion

        #region 処理・状態

        /// <summary>ヘッダの処理・状態ワードをディクテーションの処理・状態にする</summary>
        internal static void ConvertDictationProcessStatus(DssProcessWord processWord, DssStatusWord statusWord, out DictationProcess process, out DictationStatus status)
        {
            ConvertDictationProcessStatusWithoutManagefile(processWord, statusWord, out process, out status);
        }

        /// <summary>ディクテーションの処理・状態をヘッダの処理・状態ワードにする</summary>
        internal static void ConvertDictationProcessStatus(DictationProcess process, DictationStatus status, out DssProcessWord processWord, out DssStatusWord statusWord)
        {
            ConvertDictationProcessStatusWithoutManagefile(process, status, out processWord, out statusWord);
        }

        /// <summary>
        /// ヘッダの処理・状態ワードをディクテーションの処理・状態にする。ワードには処理・状態の値が
        /// そのまま入っており、知らない値は None になる。
        /// </summary>
        internal static void ConvertDictationProcessStatusWithoutManagefile(DssProcessWord processWord, DssStatusWord statusWord, out DictationProcess process, out DictationStatus status)
        {
            // The header word holds the enum's numeric value directly; Enum.IsDefined guards the
            // cast, so a word whose number matches no DictationProcess member becomes None instead
            // of an out-of-range enum value.
            process = Enum.IsDefined(typeof(DictationProcess), (int)processWord) ? (DictationProcess)(int)processWord : DictationProcess.None;
            status = Enum.IsDefined(typeof(DictationStatus), (int)statusWord) ? (DictationStatus)(int)statusWord : DictationStatus.None;
        }

        /// <summary>ディクテーションの処理・状態をヘッダの処理・状態ワードにする</summary>
        internal static void ConvertDictationProcessStatusWithoutManagefile(DictationProcess process, DictationStatus status, out DssProcessWord processWord, out DssStatusWord statusWord)
        {
            // The reverse direction needs no check: the enum value is narrowed to ushort and
            // stored in the word as is.
            processWord = (DssProcessWord)(ushort)process;
            statusWord = (DssStatusWord)(ushort)status;
        }

        /// <summary>
        /// ディクテーションの処理・状態を変え、ヘッダ(あれば)と管理ファイルに書く
        /// </summary>
        /// <param name="item">対象</param>
        /// <param name="process">処理</param>
        /// <param name="status">状態</param>
        /// <param name="history">履歴を残すか</param>
        /// <param name="saveManageFile">管理ファイルに書くか</param>
        internal static ResultCode ChangeDictationProcessStatus(WorkItemProperties item, DictationProcess process, DictationStatus status, bool history, bool saveManageFile)
        {
            if (item == null)
            {
                return ResultCode.ArgumentNull;
            }
            // The history entry is queued before the item changes, so OriginalValue captures the
            // status from before this call.
            if (history)
            {
                if (item.EditHistory == null)
                {
                    item.EditHistory = new Queue<EditJobHistory>();
                }
                item.EditHistory.Enqueue(new EditJobHistory
                {
                    Editor = new UserInfo(Environment.MachineName, Environment.UserName),
                    EditDate = DateTime.Now,
                    Category = EditJobHistory.HistoryKind.Normal,
                    Kind = EditJobHistory.JobKind.Status,
                    OriginalValue = item.DictationStatus,
                    AfterValue = status,
                });
            }
            item.DictationProcess = process;
            item.DictationStatus = status;

            DssProcessWord processWord;
            DssStatusWord statusWord;
            ConvertDictationProcessStatus(process, status, out processWord, out statusWord);
            // The header control's throw setting is shared static state; it is switched off only
            // around the header write and restored in finally, so a failure to open the header
            // does not throw here and other callers keep their own setting.
            bool throwException = DssHeaderControl.EnableThrowException;
            DssHeaderControl.EnableThrowException = false;
            try
            {
                using (DssHeaderControl header = DssHeaderControl.GetHeaderControl(item.FilePath, false))
                {
                    // Files without a DSS header are left alone; only the item fields and, if
                    // asked, the management file get the new values.
                    if (header != null && header.HasHeader)
                    {
                        header.ProcessWord = processWord;
                        header.StatusWord = statusWord;
                    }
                }
            }
            finally
            {
                DssHeaderControl.EnableThrowException = throwException;
            }

            if (saveManageFile)
            {
                DictationXML manageFile = new DictationXML(item.FilePath, item.ObjectKind);
                // The management file is locked, reloaded from disk and then saved from the item,
                // so fields that another process wrote in the meantime are read in before the
                // item's values are written.
                manageFile.Lock();
                manageFile.LoadFromManageFile();
                manageFile.Save(item);
                manageFile.Unlock();
            }
            return ResultCode.Success;
        }

        #endregion

        #region ファイル

        /// <summary>ファイルを複写する(同名のファイルは上書き)</summary>
        internal static void CopyFile(FileInfo source, string destPath)
        {
            // CopyTo with overwrite fails on a read-only destination, so the flag is cleared
            // first.
            RemoveReadOnlyAttribute(destPath);
            source.CopyTo(destPath, true);
        }

        /// <summary>ファイルを移動する(同名のファイルは置き換え)</summary>
        internal static void MoveFile(FileInfo source, string destPath)
        {
            // FileInfo.MoveTo does not overwrite, so an existing destination is made writable and
            // deleted before the move.
            if (File.Exists(destPath))
            {
                RemoveReadOnlyAttribute(destPath);
                File.Delete(destPath);
            }
            source.MoveTo(destPath);
        }

        /// <summary>管理ファイルの予約ファイル名</summary>
        internal static string GetManagementResvFileName(string filePath)
        {
            return filePath + ".xml.resv";
        }

        /// <summary>
        /// 管理ファイルの予約ファイルを作る(同じ名前への保存を他の処理に取られないようにする)
        /// </summary>
        internal static ResultCode CreateManageResevFile(string resvPath, out FileInfo resvInfo)
        {
            resvInfo = null;
            try
            {
                // FileMode.CreateNew fails if the file already exists, so only one caller can
                // create the reservation; the stream is closed at once, leaving an empty file.
                using (new FileStream(resvPath, FileMode.CreateNew, FileAccess.Write))
                {
                }
                resvInfo = new FileInfo(resvPath);
                return ResultCode.Success;
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "CreateManageResevFile", resvPath, ex);
                return ResultCode.FAILED;
            }
        }

        /// <summary>アイテムのファイル、管理ファイル、作業指示ファイルを削除する</summary>
        internal static void DeleteItemFileSet(WorkItemProperties item)
        {
            if (item == null)
            {
                return;
            }
            // The management file is the audio path plus ".xml"; the instruction file is added
            // only when the item names one.
            List<string> files = new List<string> { item.FilePath, item.FilePath + ".xml" };
            if (!string.IsNullOrEmpty(item.InstructionCommentName))
            {
                files.Add(Path.Combine(item.FolderPath, item.InstructionCommentName));
            }
            foreach (string file in files)
            {
                // Each file has its own try, so a failure on one is logged and the rest are still
                // deleted.
                try
                {
                    RemoveReadOnlyAttribute(file);
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(CLASSNAME, "DeleteItemFileSet", file, ex);
                }
            }
        }

        /// <summary>テンプレートの拡張子を文書の拡張子にする(.dot→.doc、.dotx→.docx、.dotm→.docm)</summary>
        internal static string ExchangeDocumentsExt(string filePath)
        {
            // Upper-casing makes the match case-insensitive; for example "a.DotX" becomes
            // "a.docx", and any other extension returns the path unchanged.
            string ext = Path.GetExtension(filePath).ToUpperInvariant();
            switch (ext)
            {
                case ".DOT": return Path.ChangeExtension(filePath, ".doc");
                case ".DOTX": return Path.ChangeExtension(filePath, ".docx");
                case ".DOTM": return Path.ChangeExtension(filePath, ".docm");
                default: return filePath;
            }
        }

        /// <summary>複写の前にファイルを確かめる(存在し、読めること)</summary>
        internal static ResultCode FilePreCheckCopy(string path, out FileInfo fileInfo)
        {
            fileInfo = null;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return ResultCode.FileNotFound;
            }
            try
            {
                // Opening with FileShare.ReadWrite succeeds even if another process has the file
                // open for writing; the check only proves the file can be read.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                }
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "FilePreCheckCopy", path, ex);
                return ResultCode.FileOpenError;
            }
            fileInfo = new FileInfo(path);
            return ResultCode.SUCCESS;
        }

        /// <summary>削除の前にファイルを確かめる(存在し、他で開かれていないこと)</summary>
        internal static ResultCode FilePreCheckDelete(string path, out FileInfo fileInfo)
        {
            fileInfo = null;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return ResultCode.FileNotFound;
            }
            try
            {
                // FileShare.None fails while any other handle on the file is open, so success
                // means nothing else is using it at this moment.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "FilePreCheckDelete", path, ex);
                return ResultCode.FileOpenError;
            }
            fileInfo = new FileInfo(path);
            return ResultCode.Success;
        }

        /// <summary>暗号化ファイルの名前(拡張子)から形式を判断する</summary>
        internal static DssFileFormat GetEncryptedFileFormatFromPath(string fileName)
        {
            switch (Path.GetExtension(fileName).ToUpperInvariant())
            {
                case ".DSS": return DssFileFormat.DSS;
                case ".DS2": return DssFileFormat.DS2;
                default: return DssFileFormat.Undefined;
            }
        }

        /// <summary>作業指示ファイルのパス(音声ファイルと同じ場所の .rtf)</summary>
        internal static string GetInstructionCommentFileName(string dictationPath)
        {
            return Path.ChangeExtension(dictationPath, ".rtf");
        }

        /// <summary>音声認識の一時文書のパス(音声ファイル名 + "_VR" + 拡張子)</summary>
        internal static string GetVRTempDocFileName(string dictationPath, string extension)
        {
            // For example "C:\d\rec.dss" with ".docx" gives "C:\d\rec_VR.docx".
            return Path.Combine(Path.GetDirectoryName(dictationPath), Path.GetFileNameWithoutExtension(dictationPath) + "_VR" + extension);
        }

        /// <summary>
        /// 保存先に同名のファイルがあるとき、利用者に上書き・別名・中止を選ばせる
        /// </summary>
        /// <param name="path">保存先のパス</param>
        /// <param name="resolveName">保存するパス</param>
        /// <param name="showDialog">確認するか(しないときは別名にする)</param>
        internal static ResolveFileAction GetResolveFileName(string path, out string resolveName, bool showDialog)
        {
            resolveName = path;
            if (!File.Exists(path))
            {
                return ResolveFileAction.None;
            }
            // Without a dialog the answer stays No, which leads to the rename branch below.
            DialogResult answer = DialogResult.No;
            if (showDialog)
            {
                // Yes means overwrite, No means pick another name and Cancel means stop; only the
                // file name is shown, with an empty caption.
                answer = MessageBox.Show(Path.GetFileName(path), string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
            if (answer == DialogResult.Cancel)
            {
                resolveName = string.Empty;
                return ResolveFileAction.Cancel;
            }
            if (answer == DialogResult.Yes)
            {
                return ResolveFileAction.Overwrite;
            }
            string newPath;
            // The generated name replaces the path; if no name can be generated the result is
            // Cancel with an empty name.
            if (FilenameGenerater.GetSequentialName(out newPath, path) != ResultCode.Success)
            {
                resolveName = string.Empty;
                return ResolveFileAction.Cancel;
            }
            resolveName = newPath;
            return ResolveFileAction.Rename;
        }

        #endregion

        #region その他

        /// <summary>ヘッダのオプション項目をアイテムに入れる</summary>
        internal static void GetOptionItemData(DssOptionItem[] optionItems, WorkItemProperties item)
        {
            // The queue is always replaced, so a null array leaves the item with an empty queue
            // instead of the old items.
            item.OptionItemData = new Queue<DssOptionItem>();
            if (optionItems == null)
            {
                return;
            }
            foreach (DssOptionItem optionItem in optionItems)
            {
                item.OptionItemData.Enqueue(optionItem);
            }
        }

        /// <summary>オプション項目が変わったか</summary>
        internal static bool IsOptionItemChanged(IEnumerable<DssOptionItem> before, IEnumerable<DssOptionItem> after)
        {
            // Null counts as an empty list. Items are compared by position on Id and Name only, so
            // [A,B] against [B,A] counts as changed, while a change to any other field does not.
            DssOptionItem[] a = before == null ? new DssOptionItem[0] : before.ToArray();
            DssOptionItem[] b = after == null ? new DssOptionItem[0] : after.ToArray();
            if (a.Length != b.Length)
            {
                return true;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i].Id != b[i].Id || a[i].Name != b[i].Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 文字列を1バイト文字だけにし、禁止文字を除き、最大長で切る
        /// </summary>
        internal static string RegulateSingleByteString(string value, string invalidChars, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // Only printable ASCII (0x20 space to 0x7E tilde) is kept, minus the given
                // characters.
                if (c < 0x20 || c > 0x7e || invalidChars.IndexOf(c) >= 0)
                {
                    continue;
                }
                sb.Append(c);
                // Checked after each append, so the loop stops as soon as maxLength characters are
                // kept; for example "ab\tcd" with maxLength 3 gives "abc".
                if (sb.Length == maxLength)
                {
                    break;
                }
            }
            return sb.ToString();
        }

        /// <summary>サブフォルダの親のフォルダ(サブフォルダでなければ null)</summary>
        internal static Folder GetSubfoldersParent(Folder folder, bool topLevel)
        {
            if (folder == null || FileOperation.Instance == null)
            {
                return null;
            }
            Folder parent = null;
            // The walk starts at the folder's parent directory, so the folder never matches
            // itself, and it ends once GetDirectoryName returns null at the root.
            string path = Path.GetDirectoryName(folder.TargetPath);
            while (!string.IsNullOrEmpty(path))
            {
                // Registered paths are compared with a trailing separator trimmed and without
                // regard to case.
                Folder candidate = FileOperation.Instance.Processor.GetFolders().FirstOrDefault(f => string.Equals(f.TargetPath.TrimEnd(Path.DirectorySeparatorChar), path, StringComparison.OrdinalIgnoreCase));
                if (candidate != null)
                {
                    parent = candidate;
                    // Without topLevel the nearest registered ancestor is returned. With topLevel
                    // the walk goes on and the last match is kept. For example, for C:\A\B\C with
                    // C:\A\B and C:\A registered, false gives C:\A\B and true gives C:\A.
                    if (!topLevel)
                    {
                        break;
                    }
                }
                path = Path.GetDirectoryName(path);
            }
            return parent;
        }

        /// <summary>
        /// アイテムをバックアップフォルダへ複写する(バックアップフォルダがなければ何もしない)
        /// </summary>
        internal static void BackupItem(Folder sourceFolder, WorkItemProperties item)
        {
            // Uses the configured backup folder, keeps the item's own file name and never
            // overwrites an existing backup.
            BackupItem(sourceFolder, item, null, false, null, null);
        }

        /// <summary>
        /// アイテムをバックアップフォルダへ複写する(バックアップフォルダがなければ何もしない)
        /// </summary>
        internal static void BackupItem(Folder sourceFolder, WorkItemProperties item, string backupPath, bool overwrite, string password, string newName)
        {
            if (item == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(backupPath) && FileOperation.Instance != null)
            {
                // With no path given, the backup folder comes from the processor's folder of type
                // Backup.
                backupPath = FileOperation.Instance.Processor.GetFolderPathFromType(DSS.CommonGUILib.FolderType.Backup);
            }
            if (string.IsNullOrEmpty(backupPath) || !File.Exists(item.FilePath))
            {
                return;
            }
            string dest = Path.Combine(backupPath, string.IsNullOrEmpty(newName) ? item.FileName : newName);
            try
            {
                // An existing backup is kept when overwrite is false, and BackupDate is then left
                // unchanged.
                if (File.Exists(dest) && !overwrite)
                {
                    return;
                }
                File.Copy(item.FilePath, dest, true);
                // Set only after the copy succeeds, so a failed copy leaves the previous backup
                // date.
                item.BackupDate = DateTime.Now;
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "BackupItem", dest, ex);
            }
        }

        #endregion
    }
}
