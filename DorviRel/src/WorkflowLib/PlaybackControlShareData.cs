using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// 共有メモリ
    /// The channel through which a second copy of the program hands its command line to the copy
    /// that is already running. The first copy of the user to open it listens on a loopback port
    /// (see ExecuteAuthorize); a later copy connects to it, and writing CommandLine sends the
    /// command line there. The copy that listens to ReceiveCommand raises it on a worker thread.
    /// </summary>
    public class PlaybackControlShareData : IDisposable
    {
        private const string MapName = "DorviRelPlaybackControlShareData";

        private readonly TcpListener listener;
        private readonly TcpClient sender;
        private Thread watcher;
        private EventHandler receiveCommand;
        private string commandLine;

        /// <summary>
        /// 他のプロセスからコマンドラインを受信した
        /// Only a copy that listens takes the command lines; until then they wait at its port.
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
            this.sender = ExecuteAuthorize.Connect(MapName);
            if (this.sender == null)
            {
                this.listener = ExecuteAuthorize.Listen(MapName);
            }
        }

        /// <summary>
        /// コマンドライン
        /// </summary>
        public string CommandLine
        {
            get
            {
                return this.commandLine;
            }
            set
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
                this.sender.GetStream().Write(bytes, 0, bytes.Length);
                this.sender.Close();
            }
        }

        private void WatchSignal()
        {
            ExecuteAuthorize.Accept(this.listener, client =>
            {
                this.commandLine = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
                this.receiveCommand?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// 共有メモリを閉じる
        /// </summary>
        public void Dispose()
        {
            this.sender?.Close();
            this.listener?.Stop();
        }
    }
}
