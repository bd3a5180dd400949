/*
 * Reports splitting audio as unavailable: Execute ignores its parameter, logs an error and returns
 * FAILED on every call.
 */
using System;
using DSS.FileOperationLib.Log;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// 音声のSplit。音声の編集には音声エンジンが要るが、このシステムにはないので失敗を返す。
    /// </summary>
    internal class SplitDictationCommand : FileCommand
    {
        /// <summary>
        /// Hands the start time and AsyncCommand.SplitDictation to the FileCommand base
        /// constructor.
        /// </summary>
        internal SplitDictationCommand(DateTime started) : base(started, AsyncCommand.SplitDictation)
        {
        }

        protected override ResultCode Execute(object param)
        {
            Logging.Error("SplitDictationCommand", "Execute", "no audio engine");
            return ResultCode.FAILED;
        }
    }
}
