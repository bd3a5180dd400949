// Plain stand-in for the remote-session detection (Citrix and terminal-service session APIs,
// Wtsapi32). Those hosts don't exist here, so the session is always Local and no connect event
// comes.
using System;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// リモートセッション
    /// </summary>
    public class RemoteSession
    {
        /// <summary>
        /// 接続通知
        /// </summary>
        public event EventHandler<RemoteSessionEventArgs> ConnectNotify;

        /// <summary>
        /// 現在のセッションの種類
        /// </summary>
        public static RemoteMode Session => RemoteMode.Local;

        /// <summary>
        /// クライアント側の仮想ドライバが有効か
        /// </summary>
        public static bool EnableClientDriver => false;

        /// <summary>
        /// サーバ側の仮想ドライバが有効か
        /// </summary>
        public static bool EnableServerVD => false;

        /// <summary>
        /// Linux クライアントからのセッションか
        /// </summary>
        public static bool IsLinuxSession => false;

        /// <summary>
        /// VPN 経由でデバイスにアクセスするか
        /// </summary>
        public static bool IsVpnMode => false;
    }
}
