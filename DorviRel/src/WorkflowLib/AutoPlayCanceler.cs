// Plain stand-in for the Windows shell's AutoPlay suppression. There is no shell AutoPlay here,
// so there is nothing to cancel while the program runs.
using System;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// 他プロセス起動中の AutoPlay 防止
    /// </summary>
    public class AutoPlayCanceler : IDisposable
    {
        /// <summary>
        /// AutoPlay 防止を終了する
        /// </summary>
        public void Dispose()
        {
        }
    }
}
