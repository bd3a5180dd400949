/*
 * Holds one lock, shared by all instances, from construction until Dispose, so only one thread
 * changes options at a time.
 */
using System;
using System.Threading;

namespace DSS.UtilityLib
{
    /// <summary>
    /// オプションの変更中を示す。破棄するまで、他のスレッドの変更を待たせる。
    /// </summary>
    public class OptionUsing : IDisposable
    {
        private static readonly object optionSync = new object();
        private bool taken;

        /// <summary>オプションの変更を始める</summary>
        public OptionUsing()
        {
            // Monitor is re-entrant, so nesting on one thread works. Dispose must run on the
            // constructing thread, since Monitor.Exit throws on any other thread.
            Monitor.Enter(optionSync, ref taken);
        }

        /// <summary>オプションの変更を終える</summary>
        public void Dispose()
        {
            if (taken)
            {
                taken = false;
                Monitor.Exit(optionSync);
            }
        }
    }
}
