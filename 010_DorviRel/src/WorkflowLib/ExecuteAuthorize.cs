using System;
using System.Threading;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// 実行権限オブジェクト
    /// A named mutex that one process (or window) holds while it runs a piece of work. Whoever
    /// asks for the same name while it is held gets no authorization.
    /// </summary>
    public class ExecuteAuthorize : IDisposable
    {
        private Mutex mutex;

        private ExecuteAuthorize(Mutex mutex)
        {
            this.mutex = mutex;
        }

        /// <summary>
        /// 実行権限を取得する
        /// </summary>
        /// <param name="mutexName">ミューテックス名</param>
        /// <returns>実行権限オブジェクト。既に他で保持されている場合は null</returns>
        public static ExecuteAuthorize GetAuthorize(string mutexName)
        {
            var mutex = new Mutex(true, mutexName, out bool createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                return null;
            }
            return new ExecuteAuthorize(mutex);
        }

        /// <summary>
        /// 実行権限を解放する
        /// </summary>
        public void Dispose()
        {
            if (this.mutex != null)
            {
                this.mutex.ReleaseMutex();
                this.mutex.Dispose();
                this.mutex = null;
            }
        }
    }
}
