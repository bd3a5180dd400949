/*
 * Reports joining audio as unavailable: Execute ignores its parameter, logs an error and returns
 * FAILED on every call.
 */
using System;
using DSS.FileOperationLib.Log;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// 音声のJoin。音声の編集には音声エンジンが要るが、このシステムにはないので失敗を返す。
    /// </summary>
    internal class JoinDictationCommand : FileCommand
    {
        /// <summary>
        /// Hands the start time and AsyncCommand.JoinDictation to the FileCommand base constructor.
        /// </summary>
        internal JoinDictationCommand(DateTime started) : base(started, AsyncCommand.JoinDictation)
        {
        }

        protected override ResultCode Execute(object param)
        {
            Logging.Error("JoinDictationCommand", "Execute", "no audio engine");
            return ResultCode.FAILED;
        }
    }
}
