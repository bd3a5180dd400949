/*
 * Carries the outcome of a change command to event handlers: the files whose location changed and
 * the command kind that caused the change, whose only value is AutoCorrection. Both are set once
 * in the constructor and are read-only afterwards.
 */
using System;
using System.Collections.Generic;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// ChangeCompletedイベントのデータ
    /// </summary>
    public class ChangeCompletedEventArgs : EventArgs
    {
        /// <summary>変更を起こしたコマンド</summary>
        public enum CommandType
        {
            /// <summary>自動修正(清書終了時の完了フォルダへの移動)</summary>
            AutoCorrection,
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="changedFiles">変更されたファイル</param>
        /// <param name="command">変更を起こしたコマンド</param>
        public ChangeCompletedEventArgs(List<ChangedFile> changedFiles, CommandType command)
        {
            // The list reference is stored as passed, so later changes to that list by the caller
            // are visible to handlers.
            ChangedFiles = changedFiles;
            Command = command;
        }

        /// <summary>変更されたファイル</summary>
        public List<ChangedFile> ChangedFiles { get; private set; }

        /// <summary>変更を起こしたコマンド</summary>
        public CommandType Command { get; private set; }
    }
}
