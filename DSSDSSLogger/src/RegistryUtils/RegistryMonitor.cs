using System;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace DSS.DSSLogger.RegistryUtils
{
    /// <summary>
    /// Watches one HKCU key and its subkeys and raises RegChanged when any value under it changes.
    /// The key is read again once a second, since the registry under Mono gives no change notice.
    /// </summary>
    internal class RegistryMonitor : IDisposable
    {
        private const int PollInterval = 1000;

        private readonly string registrySubName;
        private readonly object lockObject = new object();
        private Timer timer;
        private string lastState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="registrySubName">HKCU sub key to watch</param>
        internal RegistryMonitor(string registrySubName)
        {
            this.registrySubName = registrySubName;
        }

        /// <summary>
        /// Raised on a pool thread after a value under the key has changed.
        /// </summary>
        internal event EventHandler RegChanged;

        /// <summary>
        /// The watched HKCU sub key.
        /// </summary>
        internal string GetRegistrySubName()
        {
            return registrySubName;
        }

        /// <summary>
        /// Starts watching; calling it again while watching does nothing.
        /// </summary>
        internal void Start()
        {
            lock (lockObject)
            {
                if (timer != null) return;
                lastState = ReadState();
                timer = new Timer(OnTimer, null, PollInterval, PollInterval);
            }
        }

        /// <summary>
        /// Stops watching.
        /// </summary>
        public void Dispose()
        {
            lock (lockObject)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private void OnTimer(object state)
        {
            lock (lockObject)
            {
                if (timer == null) return;
                string current = ReadState();
                if (current == lastState) return;
                lastState = current;
            }
            RegChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Every value under the key, as one string.
        /// </summary>
        private string ReadState()
        {
            StringBuilder state = new StringBuilder();
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registrySubName))
                {
                    AppendKey(key, state);
                }
            }
            catch
            {
                // An unreadable key counts as empty.
            }
            return state.ToString();
        }

        private static void AppendKey(RegistryKey key, StringBuilder state)
        {
            if (key == null) return;
            state.Append('[').Append(key.Name).Append(']');
            foreach (string name in key.GetValueNames())
            {
                state.Append(name).Append('=').Append(key.GetValue(name)).Append(';');
            }
            foreach (string subName in key.GetSubKeyNames())
            {
                using (RegistryKey subKey = key.OpenSubKey(subName))
                {
                    AppendKey(subKey, state);
                }
            }
        }
    }
}
