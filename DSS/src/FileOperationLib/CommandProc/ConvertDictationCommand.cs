/*
 * Registers a convert command whose body only logs an error and reports FAILED, without reading
 * its parameter or touching any file.
 */
using System;
using DSS.FileOperationLib.Log;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// 音声のConvert。音声の編集には音声エンジンが要るが、このシステムにはないので失敗を返す。
    /// </summary>
    internal class ConvertDictationCommand : FileCommand
    {
        /// <summary>
        /// The command kind is fixed to ConvertDictation, so callers pass only the start time.
        /// </summary>
        internal ConvertDictationCommand(DateTime started) : base(started, AsyncCommand.ConvertDictation)
        {
        }

        protected override ResultCode Execute(object param)
        {
            Logging.Error("ConvertDictationCommand", "Execute", "no audio engine");
            return ResultCode.FAILED;
        }
    }
}
