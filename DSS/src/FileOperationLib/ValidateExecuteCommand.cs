/*
 * Pre-command checks on a dictation: one method returns the first failing condition as a result
 * code, and two others decide whether the user must be asked before going on with a dictation that
 * is being or has been transcribed. Callers pass the same four arguments to each method; in the
 * shown checks only the dictation, and for split or concatenate the command, decide the result.
 */
using System;
using System.IO;
using DSS.Common;
using DSS.DictationLib;
using DSS.FolderLib;
using OptionManagement;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// コマンドを実行する前のディクテーションの検証
    /// </summary>
    internal static class ValidateExecuteCommand
    {
        /// <summary>
        /// コマンドを実行できるか。ファイルがなければ FileNotFound、オフラインのフォルダなら
        /// FileOperationTargetFolderIsOffline、ロックされていれば FileProcessFileLocked、
        /// 分割・連結で暗号化されていれば DssFileOperationStatusInvalid。
        /// </summary>
        internal static ResultCode ValidateCommnad(DictationReference dictation, FolderReference folder, MainCommand command, ModuleType moduleType)
        {
            if (dictation == null)
            {
                return ResultCode.ArgumentNull;
            }
            // Reachability is tested before the file, so a dictation in an offline folder reports
            // the folder as offline rather than the file as missing.
            if (!Folder.IsOnline(dictation.FolderPath))
            {
                return ResultCode.FileOperationTargetFolderIsOffline;
            }
            if (!File.Exists(dictation.FilePath))
            {
                return ResultCode.FileNotFound;
            }
            if (dictation.IsLocked)
            {
                return ResultCode.FileProcessFileLocked;
            }
            // Only split and concatenate refuse an encrypted file; every other command passes this
            // check with it.
            if ((command == MainCommand.Split || command == MainCommand.Concat) && dictation.IsEncrypted)
            {
                return ResultCode.DssFileOperationStatusInvalid;
            }
            return ResultCode.NO_ERROR;
        }

        /// <summary>
        /// 通常は処理しない状態(清書中・清書完了)のディクテーションで、利用者に確認するか
        /// </summary>
        internal static bool IsShowDialogOfUnacceptableStatus(DictationReference dictation, FolderReference folder, MainCommand command, ModuleType moduleType)
        {
            if (dictation == null)
            {
                return false;
            }
            // Any one of the three conditions is enough: a Busy process asks even when the status
            // is not Complete.
            return dictation.DictationProcess == DictationProcess.Transcription
                || dictation.DictationProcess == DictationProcess.Busy
                || dictation.DictationStatus == DictationStatus.Complete;
        }

        /// <summary>
        /// 他のタイピストが清書中のディクテーションで、利用者に確認するか
        /// </summary>
        internal static bool IsShowDialogOfOthersTranscription(DictationReference dictation, FolderReference folder, MainCommand command, ModuleType moduleType)
        {
            if (dictation == null || dictation.DictationProcess != DictationProcess.Transcription || string.IsNullOrEmpty(dictation.TypistID))
            {
                return false;
            }
            // The current Windows user name goes through RegulateSingleByteString with this
            // character list and CONNECT_PROMPT before the compare, so the regulated name is
            // compared, not the raw one.
            string me = FileOperationUtilities.RegulateSingleByteString(Environment.UserName, "/\\?*:|\"<>. ", FileOperationProcessor.CONNECT_PROMPT);
            // string.Compare is case-sensitive here, so a typist ID that differs from the
            // regulated name only in letter case counts as another typist.
            return string.Compare(dictation.TypistID, me) != 0;
        }
    }
}
