using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// 共有メモリ
    /// Shared memory through which a second copy of the program hands its command line to the
    /// copy that is already running. Writing CommandLine signals the copy that listens to
    /// ReceiveCommand, which raises it on a worker thread.
    /// </summary>
    public class PlaybackControlShareData : IDisposable
    {
        private const string MapName = "DorviRelPlaybackControlShareData";
        private const string SignalName = "DorviRelPlaybackControlShareDataSignal";
        private const int Capacity = 64 * 1024;

        private readonly MemoryMappedFile map;
        private readonly EventWaitHandle signal;
        private Thread watcher;
        private volatile bool disposed;
        private EventHandler receiveCommand;

        /// <summary>
        /// 他のプロセスからコマンドラインを受信した
        /// Only a copy that listens takes the signal, so the copy that writes never swallows it.
        /// </summary>
        public event EventHandler ReceiveCommand
        {
            add
            {
                this.receiveCommand += value;
                if (this.watcher == null)
                {
                    this.watcher = new Thread(this.WatchSignal) { IsBackground = true, Name = nameof(PlaybackControlShareData) };
                    this.watcher.Start();
                }
            }
            remove
            {
                this.receiveCommand -= value;
            }
        }

        /// <summary>
        /// 共有メモリを開く
        /// </summary>
        public PlaybackControlShareData()
        {
            this.map = MemoryMappedFile.CreateOrOpen(MapName, Capacity);
            this.signal = new EventWaitHandle(false, EventResetMode.AutoReset, SignalName);
        }

        /// <summary>
        /// コマンドライン
        /// </summary>
        public string CommandLine
        {
            get
            {
                using (var view = this.map.CreateViewStream(0, Capacity))
                using (var reader = new BinaryReader(view, Encoding.UTF8))
                {
                    int length = reader.ReadInt32();
                    return Encoding.UTF8.GetString(reader.ReadBytes(length));
                }
            }
            set
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
                using (var view = this.map.CreateViewStream(0, Capacity))
                using (var writer = new BinaryWriter(view, Encoding.UTF8))
                {
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                }
                this.signal.Set();
            }
        }

        private void WatchSignal()
        {
            while (!this.disposed)
            {
                if (!this.signal.WaitOne(200))
                {
                    continue;
                }
                if (this.disposed)
                {
                    return;
                }
                this.receiveCommand?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 共有メモリを閉じる
        /// </summary>
        public void Dispose()
        {
            this.disposed = true;
            this.watcher?.Join();
            this.signal.Dispose();
            this.map.Dispose();
        }
    }
}
