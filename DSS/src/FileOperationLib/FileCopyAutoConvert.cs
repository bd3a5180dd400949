/*
 * Copies or moves one work item's file into a destination folder, optionally decrypting it,
 * encrypting it, or both, then writes a manage file for the new copy. A caller sets the option
 * properties first and may call CheckEncryptPassword to fill EncryptPassword from the folder or
 * from the dialog event; Execute then does the work. Transformed data passes through files beside
 * the destination, and the last of them is moved into place. A requested audio format change is
 * only logged, and the file keeps its format.
 */
using System;
using System.IO;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;
using DSS.UtilityLib;
using OptionManagement;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// アイテムのファイルを管理ファイルと一緒にフォルダへ複写・移動し、必要なら復号・暗号化する。
    /// 音声形式の変換には音声エンジンが要るが、このシステムにはないので、形式はそのまま複写する。
    /// </summary>
    internal class FileCopyAutoConvert
    {
        /// <summary>
        /// Used as the class name in every log entry this class writes.
        /// </summary>
        private const string CLASSNAME = "FileCopyAutoConvert";

        /// <summary>暗号化のパスワードを利用者に尋ねる</summary>
        internal delegate bool DisplayEnprypDialogEventHandler(out string password, out EncryptionFormatType encryptFormat, string name, DssFileFormat fileFormat);

        /// <summary>暗号化のパスワードを利用者に尋ねるとき</summary>
        internal event DisplayEnprypDialogEventHandler displayEncryptDialog;

        /// <summary>
        /// Both fields are fixed by the constructor. OutputPath and Execute read them on every
        /// call.
        /// </summary>
        private readonly FolderReference destFolder;
        private readonly WorkItemProperties sourceItem;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="destFolder">複写先のフォルダ</param>
        /// <param name="sourceItem">複写するアイテム</param>
        internal FileCopyAutoConvert(FolderReference destFolder, WorkItemProperties sourceItem)
        {
            this.destFolder = destFolder;
            this.sourceItem = sourceItem;
        }

        /// <summary>同名のファイルがあれば別名にするか</summary>
        internal bool AutoRename { get; set; }

        /// <summary>変換後の音声形式</summary>
        internal AudioFormat ConvertFormat { get; set; }

        /// <summary>復号のパスワード</summary>
        internal string DecryptPassword { get; set; }

        /// <summary>暗号化のパスワード</summary>
        internal string EncryptPassword { get; set; }

        /// <summary>複写先のファイル名(null なら元の名前)</summary>
        internal string NewName { get; set; }

        /// <summary>進捗の通知先</summary>
        internal Action<int> UpdateProgress { get; set; }

        /// <summary>複写先のパス</summary>
        internal string OutputPath
        {
            // An empty or null NewName falls back to the source file name; destination "/data/in"
            // with FileName "a.ds2" gives "/data/in/a.ds2".
            get { return Path.Combine(destFolder.TargetPath.PathIs, string.IsNullOrEmpty(NewName) ? sourceItem.FileName : NewName); }
        }

        /// <summary>
        /// 複写先のフォルダが自動暗号化なら、暗号化のパスワードを決める(フォルダのパスワード、なければ利用者に尋ねる)
        /// </summary>
        internal void CheckEncryptPassword()
        {
            // A destination without enabled automatic encryption leaves EncryptPassword as it is.
            if (destFolder.AutoEncryption == null || !destFolder.AutoEncryption.Enabled)
            {
                return;
            }
            // A password stored on the folder takes priority, and the dialog is not raised.
            if (destFolder.Password != null && !string.IsNullOrEmpty(destFolder.Password.PasswordIs))
            {
                EncryptPassword = destFolder.Password.PasswordIs;
                return;
            }
            // The handler is read into a local first, so a subscriber that detaches at this moment
            // cannot cause a null call.
            DisplayEnprypDialogEventHandler handler = displayEncryptDialog;
            string password;
            EncryptionFormatType format;
            // If there is no subscriber, or the handler returns false, EncryptPassword keeps its
            // previous value.
            if (handler != null && handler(out password, out format, sourceItem.FileName, sourceItem.FileFormat))
            {
                EncryptPassword = password;
            }
        }

        /// <summary>
        /// 複写・移動する
        /// </summary>
        /// <param name="keepSource">元のファイルを残すか(false なら移動)</param>
        /// <param name="newItem">複写先のアイテム</param>
        /// <param name="oldItem">元のアイテム</param>
        internal ResultCode Execute(bool keepSource, out WorkItemProperties newItem, out WorkItemProperties oldItem)
        {
            // The out values are set before any check, so a failing call still returns oldItem as
            // the source item and newItem as null.
            newItem = null;
            oldItem = sourceItem;
            if (destFolder == null || destFolder.TargetPath == null || sourceItem == null || !File.Exists(sourceItem.FilePath))
            {
                return ResultCode.InvalidArgument;
            }
            string destPath = OutputPath;
            // A name clash fails with DssFileOperationSourceConflicted unless AutoRename is set.
            // In that case FilenameGenerater.GetSequentialName must supply another path, or the
            // call fails.
            if (File.Exists(destPath))
            {
                if (!AutoRename)
                {
                    return ResultCode.DssFileOperationSourceConflicted;
                }
                if (FilenameGenerater.GetSequentialName(out destPath, destPath) != ResultCode.Success)
                {
                    return ResultCode.FAILED;
                }
            }
            // Only a warning is logged; the file is copied in its current format.
            if (ConvertFormat != AudioFormat.None)
            {
                Logging.Warn(CLASSNAME, "Execute", "no audio engine, format kept: " + ConvertFormat);
            }
            try
            {
                // Creates the destination directory and any missing parents, so a new subfolder
                // path works.
                Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                string current = sourceItem.FilePath;
                string temp = null;
                // Decrypted data goes to the destination path plus ".dec", for example
                // "/data/in/a.ds2.dec". A nonzero return from DecryptFile removes that file and
                // fails the call.
                if (!string.IsNullOrEmpty(DecryptPassword))
                {
                    temp = destPath + ".dec";
                    if (DssCryptMulti.DecryptFile(temp, current, DecryptPassword, null, 0, false) != 0)
                    {
                        File.Delete(temp);
                        return ResultCode.FAILED;
                    }
                    current = temp;
                }
                // Encryption reads the current file, which is either the decrypted temporary or
                // the original, and writes destination plus ".enc". Once that succeeds, the ".dec"
                // file is deleted and the ".enc" file becomes the one to move.
                if (!string.IsNullOrEmpty(EncryptPassword))
                {
                    string encrypted = destPath + ".enc";
                    if (DssCryptMulti.EncryptFile(encrypted, current, EncryptPassword, null, 0, false) != 0)
                    {
                        File.Delete(encrypted);
                        return ResultCode.FAILED;
                    }
                    if (temp != null)
                    {
                        File.Delete(temp);
                    }
                    current = temp = encrypted;
                }
                // A non-null temp means transformed data exists and is renamed into place.
                // Otherwise the untouched source is copied, and File.Copy throws if the
                // destination appeared meanwhile, which ends in FAILED.
                if (temp != null)
                {
                    File.Move(temp, destPath);
                }
                else
                {
                    File.Copy(current, destPath);
                }
                // For a move, the read-only attribute is cleared before the source is deleted. The
                // source's ".xml" manage file goes too, because a new manage file is written at
                // the destination below.
                if (!keepSource)
                {
                    FileOperationUtilities.RemoveReadOnlyAttribute(sourceItem.FilePath);
                    File.Delete(sourceItem.FilePath);
                    if (File.Exists(sourceItem.FilePath + ".xml"))
                    {
                        File.Delete(sourceItem.FilePath + ".xml");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O or encryption exception is logged with the destination path and reported
                // as FAILED; newItem stays null.
                Logging.Error(CLASSNAME, "Execute", destPath, ex);
                return ResultCode.FAILED;
            }
            // Progress is reported once, as 100, after the file work is done, not as it goes.
            if (UpdateProgress != null)
            {
                UpdateProgress(100);
            }

            newItem = new WorkItemProperties(sourceItem);
            newItem.FilePath = destPath;
            // The copy is marked encrypted if it was encrypted here, or if the source was
            // encrypted and was not decrypted. For example, an encrypted source with
            // DecryptPassword set and no EncryptPassword gives false.
            newItem.IsEncrypted = !string.IsNullOrEmpty(EncryptPassword) || (sourceItem.IsEncrypted && string.IsNullOrEmpty(DecryptPassword));
            newItem.EncryptionPassword = EncryptPassword;
            newItem.LastMovedDate = DateTime.Now;
            // The new manage file is written at the destination path under Lock/Unlock, using the
            // item kind of the copy.
            DictationXML manageFile = new DictationXML(destPath, newItem.ObjectKind);
            manageFile.Lock();
            manageFile.SaveAll(newItem);
            manageFile.Unlock();
            return ResultCode.SUCCESS;
        }
    }
}
