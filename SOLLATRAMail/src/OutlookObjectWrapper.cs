/*
 * Holds the Outlook Application and its MAPI NameSpace for the calling thread and offers logon,
 * store lookup, Inbox reading, mail creation and address lookup on top of them. Both objects live
 * in ThreadLocal holders, so each thread sees only what it created in Logon. Every member except
 * IsConnectedSession and GetAddressDialog takes one shared lock around its COM calls. Without a
 * Logon on the calling thread, most members return null, empty or default values. OnQuitOutlook
 * swaps in fresh holders so a later Logon starts over, while Dispose leaves the holders null.
 */
using SOLLATRA.SOLLATRALogger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlook COM OM のラッパークラス
    /// 静的使用
    /// </summary>
    internal class OutlookObjectWrapper : IOutlookObjectWrapper, IDisposable
    {
        #region 定数
        /// <summary>
        /// OutlookのMainExplorerWindowのActivate化ために待機する処理間隔
        /// </summary>
        static readonly int OUTLOOK_APP_POLING_INTERVAL = 500;

        /// <summary>
        /// OutlookのMainExplorerWindowのActivate化ために待機する処理回数
        /// </summary>
        static readonly int POLING_LIMIT = 10;
        #endregion

        #region プライベートメンバー
                /// <summary>
        /// Outlook AplicationはSingleton
        /// </summary>
        private ThreadLocal<Microsoft.Office.Interop.Outlook.Application> m_application = new ThreadLocal<Microsoft.Office.Interop.Outlook.Application>();

        /// <summary>
        /// Outlook Namespaceは一つのベースにつき一つ
        /// </summary>
        private ThreadLocal<Microsoft.Office.Interop.Outlook.NameSpace> m_namespace = new ThreadLocal<Microsoft.Office.Interop.Outlook.NameSpace>();

        /// <summary>
        /// One lock shared by every locked member, so that their Outlook calls from different
        /// threads run one after another.
        /// </summary>
        private object syncObject = new object();

        #endregion

        #region IMailObjectWrapperインターフェイスの実装

        #region プロパティ

        /// <summary>
        /// Outlookバージョン
        /// </summary>
        public string Version
        {
            get
            {
                string Version = null;
                lock (syncObject)
                {
                    // Null until Logon has created the Application on this thread.
                    Version = m_application.Value?.Version;
                }
                return Version;
            }
        }

        /// <summary>
        /// Profile名
        /// </summary>
        public  string CurrentProfileName
        {
            get
            {
                string currentProfileName = null;
                lock (syncObject)
                {
                    // Null when this thread has not logged on.
                    currentProfileName = m_namespace.Value?.CurrentProfileName;                
                }
                return currentProfileName;
            }
        }

        /// <summary>
        /// Default Profile名
        /// </summary>
        public string DefaultProfileName
        {
            get
            {
                string defaultProfileName = null;
                lock (syncObject)
                {
                    defaultProfileName = m_application.Value?.DefaultProfileName;
                }
                return defaultProfileName;
            }
        }

        /// <summary>
        /// DefaultStoreID
        /// </summary>
        public string DefaultStoreID
        {
            get
            {
                string defaultStoreID = "";
                lock (syncObject)
                {
                    // An empty string, not null, is returned when this thread has no NameSpace.
                    defaultStoreID = m_namespace.Value?.DefaultStore.StoreID ?? "";
                }
                return defaultStoreID;
            }
        }

        public int StoresCount
        {
            get
            { 
                int storeCount = 0;
                lock (syncObject)
                {
                    // Zero when this thread has not logged on.
                    storeCount = m_namespace.Value?.Stores.Count ?? 0;
                }
                return storeCount;
            }
        }
        #endregion

        #region イベントの通知

        /// <summary>
        /// Outlook アプリケーション終了を通知
        /// </summary>
        public void OnQuitOutlook()
        {
            lock (syncObject)
            {
                if (m_application != null)
                {
                    // Disposing the holders drops every thread's references at once. New empty
                    // holders are put in place so that a later Logon on any thread creates a new
                    // Application and NameSpace.
                    m_application.Dispose();
                }
                if (m_namespace != null)
                {
                    m_namespace.Dispose();
                }
                m_application = new ThreadLocal<Microsoft.Office.Interop.Outlook.Application>();
                m_namespace = new ThreadLocal<Microsoft.Office.Interop.Outlook.NameSpace>();
            }
        }

        #endregion

        #region IDisposeインターフェイスの実装

        /// <summary>
        /// メールオブジェクトの解放
        /// </summary>
        public void Dispose()
        {
            lock (syncObject)
            {
                if (m_application != null)
                {
                    m_application.Dispose();
                }
                // Unlike OnQuitOutlook, no new holders are created, so both fields stay null after
                // this call.
                m_application = null;

                if (m_namespace != null)
                {
                    m_namespace.Dispose();
                }
                m_namespace = null;
            }
        }

        #endregion

        #region Outlookプロセスの起動

        /// <summary>
        /// Outlookプロセスの起動
        /// </summary>
        public void StartOutlookProcess()
        {
            lock (syncObject)
            {
                // The process is launched only when this thread already holds an Application;
                // without one, the method returns without doing anything.
                if (m_application.Value != null)
                {
                    // ロガーの取得
                    ISollatraLog logger = LogManager.GetFileLogger(ComponentType.GalraZo);
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();

                    //Outlook.exeの起動
                    ProcessStartInfo processStartInfo = new ProcessStartInfo("Outlook.exe");
                    Process process = new Process();
                    process.StartInfo = processStartInfo;
                    // バックグラウンド実行
                    logger.Info(current, "Kick the Outlook process");
                    process.Start();
                    // プロセスが立ち上がるまで時間がかかるので、polling
                    int counter = 0;
                    // Each pass sleeps 500 ms before checking and the loop stops after 10 checks,
                    // so it waits about 5 seconds at most; a window that appears at 1.2 s is found
                    // by the third check at 1.5 s.
                    do
                    {
                        Thread.Sleep(OUTLOOK_APP_POLING_INTERVAL);

                        // Sesssion作成チェック
                        // Outlookは最初に立ち上がるときダイアログを表示することがあるので、
                        // そのタイミングによっては↓の処理はにInvalidCastExceptionが発生する。
                        // それを拾って抜ける
                        // もう一回起動すると上記のときは上がってこずとれる
                        try
                        {
                            // The loop ends at the first explorer found, at the first exception,
                            // or after POLING_LIMIT checks, whichever comes first; none of these
                            // outcomes is returned to the caller.
                            Microsoft.Office.Interop.Outlook.Explorer explorer = m_application.Value.ActiveExplorer();
                            if (explorer != null)
                            {
                                // MainExplorerWindowを最小化する
                                // 
                                // 自前で立ち上げた場合には、MainExplorerWindowが作成される。
                                // Outlookは通常閉じたとき、MainExplorerWindowを最小化して起動する。
                                // 自前で立ち上げた場合には、MainExplorerWindowが最小化されないので、
                                // 作成されたMainExplorerWindowを最小化する
                                logger.Info(current, "Minimize a window of Outlook");
                                explorer.WindowState = Microsoft.Office.Interop.Outlook.OlWindowState.olMinimized;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(current, "Failed in Polling Outlook application", ex);
                            break;
                        }

                        counter++;
                    } while (counter < POLING_LIMIT);
                }
            }
        }

        #endregion

        #region ログオン/オフ処理

        /// <summary>
        /// Outlook ログオン処理
        /// </summary>
        /// <param name="hostname">プロファイル名</param>
        /// <param name="password">パスワード</param>
        public void Logon(string hostname, string password)
        {
            lock (syncObject)
            {
                // The Application of the running Outlook (Outlook starts one when none runs).
                m_application.Value = m_application.Value ?? new Microsoft.Office.Interop.Outlook.Application();
                // Nothing happens when this thread already has a NameSpace, so a second Logon
                // keeps the first session and ignores the new profile and password.
                if (m_application.Value != null
                    && m_namespace.Value == null)
                {
                    // The NameSpace is opened with the given profile name and password, and the
                    // flags allow the logon dialog and ask for a new session.
                    try
                    {
                        // MAPIスコープを取得
                        m_namespace.Value = m_application.Value.GetNamespace("MAPI");

                        // ログオン
                        m_namespace.Value.Logon(hostname,password, true, true);

                        return;
                    }                    
                    catch(Exception ex)
                    {
                        // 失敗したので Namespaceの解放
                        m_namespace.Value = null;
                        // The NameSpace is cleared before rethrowing, so IsConnectedSession
                        // reports false and the next Logon tries again; the Application is kept
                        // and reused.
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Outlook ログオフ処理
        /// </summary>
        public void Logoff()
        {
            lock (syncObject)
            {
                // ログオフ
                m_namespace.Value?.Logoff();

                // 解放する
                m_namespace.Value = null;
            }
        }

        /// <summary>
        /// Outlookが起動していてLogon状態のときtrue、それ以外はfalseを返します
        /// </summary>
        /// <returns>Outlookが起動していてLogon状態の時true、それ以外はfalse</returns>
        public bool IsConnectedSession()
        {
            // Checks only the calling thread's NameSpace and takes no lock. It turns true after a
            // successful Logon and false after Logoff or a failed Logon.
            return m_namespace.Value != null;
        }

        #endregion

        #region メッセージストア取得

        /// <summary>
        /// 指定したメッセージストアの情報を取得する
        /// </summary>
        /// <param name="storeIndex">メッセージストアのインデックス。0を指定すると、1番目のメッセージストア情報を返す</param>
        /// <param name="defaultStoreID">デフォルトに設定してあるメッセージストアID</param>
        /// <returns>メッセージストア情報</returns>
        public MailStore GetStoreInfo(int storeIndex, string defaultStoreID)
        {
            MailStore store = null;

            lock (syncObject)
            {
                if (m_namespace != null)
                {
                    store = new MailStore();
                    // Outlook collections start at 1, so storeIndex 0 reads Stores[1], and valid
                    // storeIndex values run from 0 to StoresCount - 1.
                    Microsoft.Office.Interop.Outlook.Store ss = m_namespace.Value.Stores[storeIndex + 1];
                    store.StoreID = ss.StoreID;
                    store.IsDefault = false;
                    // IsDefault is true only when the caller's defaultStoreID equals this store's
                    // ID exactly.
                    if (defaultStoreID == store.StoreID)
                    {
                        store.IsDefault = true;
                    }
                    store.DisplayName = ss.DisplayName;
                }
            }
            return store;
        }

        #endregion

        #region Outlook操作

        /// <summary>
        /// Outlookが起動していなければfalseを返します。
        /// Outlookが起動していればtrueを返します。
        /// </summary>
        /// <returns></returns>
        public bool ExistsOutlookApplication()
        {
            bool ret = false;
            lock (syncObject)
            {
                // Any exception, including the one raised when this thread has no Application, is
                // turned into false.
                try
                {
                    // Application が Null でないことと、MainExplorerWindow の存在を確認する。
                    // タスクトレイに格納している間も MainExplorerWindow は存在する。
                    ret = (m_application.Value.ActiveExplorer() != null) ? true : false;
                }
                catch
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// メールサーバー上にある受信済みのメールオブジェクトを取得する。
        /// </summary>
        /// <param name="storeID">StoreID</param>
        /// <returns>メールオブジェクトの配列</returns>
        public List<IOutlookMail> GetReceivedMailList(string storeID)
        {
            List<IOutlookMail> receivedList = new List<IOutlookMail>();
            lock (syncObject)
            {
                if (m_namespace.Value != null)
                {
                    Microsoft.Office.Interop.Outlook.Store store = m_namespace.Value.GetStoreFromID(storeID);
                    if (store == null)
                    {
                        // An unknown store, or a store without an Inbox, yields an empty list
                        // rather than null.
                        return receivedList;
                    }

                    Microsoft.Office.Interop.Outlook.Folder inboxFolder = store.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox) as Microsoft.Office.Interop.Outlook.Folder;
                    if (inboxFolder == null)
                    {
                        return receivedList;
                    }

                    // The whole Inbox is walked under the lock, and each OutlookMail constructor
                    // also reads the item's headers, so the lock is held for the full scan.
                    foreach (Object oItem in inboxFolder.Items)
                    {
                        // Inbox items that are not MailItem objects fail this cast and are
                        // skipped.
                        Microsoft.Office.Interop.Outlook.MailItem mailItem = oItem as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mailItem == null)
                        {
                            continue;
                        }

                        // リストに追加
                        receivedList.Add(new OutlookMail(mailItem));
                    }
                }
            }
            return receivedList;
        }

        /// <summary>
        /// EntryIDからメールオブジェクトを取得する。
        /// </summary>
        /// <param name="entryID">EntryID</param>
        /// <returns>メールオブジェクト</returns>
        public IOutlookMail GetMailFromId(string entryID)
        {
            IOutlookMail mail = null;

            lock (syncObject)
            {
                if (m_namespace.Value != null)
                {
                    // IDからアイテムを取得
                    Object oItem = m_namespace.Value.GetItemFromID(entryID, Type.Missing);
                    // The result stays null when this thread is not logged on, when no item comes
                    // back, or when the item is not a mail item.
                    if (oItem != null)
                    {
                        // アイテムタイプを判定
                        // メールアイテム
                        Microsoft.Office.Interop.Outlook.MailItem mailItem = oItem as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mailItem != null)
                        {
                            // MailItem ← IMailItem
                            mail = new OutlookMail(mailItem);
                        }
                    }
                }
            }

            return mail;
        }

        /// <summary>
        /// 連絡先を入力するためのアドレス帳ダイアログを生成。
        /// </summary>
        /// <returns>Outlookアドレス帳ダイアログ</returns>
        public IOutlookAddressDialog GetAddressDialog()
        {
            if (m_namespace != null)
            {
                // Takes no lock and uses the calling thread's NameSpace; the returned object wraps
                // Outlook's select-names dialog.
                return new OutlookAddressDialog(m_namespace.Value.GetSelectNamesDialog());
            }

            return null;
        }

        /// <summary>
        /// 新規メールの作成
        /// </summary>
        /// <returns>メールオブジェクト</returns>
        public IOutlookMail CreateMailItem()
        {
            IOutlookMail mail = null;

            lock (syncObject)
            {
                if (m_application.Value != null)
                {
                    // The new item is cast directly to MailItem; null is returned when this thread
                    // has no Application.
                    mail = new OutlookMail((Microsoft.Office.Interop.Outlook.MailItem)m_application.Value.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem));
                }
            }

            return mail;
        }

        /// <summary>
        /// サーバー上のすべての電子メール フォルダーとアウトボックスの項目を送受信します。
        /// ※受信待ち状態なら、受信処理待ちになります。
        ///  受信待ち状態でないときは何もしません(ただし、メールが来ていた時は受信します)
        /// </summary>
        public void SendReceive()
        {
            lock (syncObject)
            {
                if (m_namespace.Value != null)
                {
                    // The false argument tells Outlook not to show the progress dialog during the
                    // send and receive.
                    m_namespace.Value.SendAndReceive(false);
                }
            }
        }

        /// <summary>
        /// 表示名を指定して実アドレスを取得する
        /// </summary>
        /// <param name="displayName">連絡先に表示される表示名</param>
        /// <returns>メールアドレス</returns>
        public string GetSmtpAddress(string displayName)
        {
            string mailAddress = string.Empty;
            ISollatraLog logger = LogManager.GetFileLogger(ComponentType.GalraZo);

            // 呼び出し元のメソッド情報
            MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();

            /// <summary>
            /// Outlookオブジェクトプロパティ
            /// </summary>
            string PR_ENTRY_USERTYPE = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

            // Every entry of every address list is scanned with no early exit. The name match is
            // exact and case-sensitive, so when several entries share displayName, the last one
            // checked sets the result.
            lock (syncObject)
            {
                try
                {
                    if (m_namespace.Value != null)
                    {
                        foreach (Microsoft.Office.Interop.Outlook.AddressList list in m_namespace.Value.AddressLists)
                        {
                            logger.Info(current, "AddressList count = " + list.AddressEntries.Count.ToString());
                            foreach (Microsoft.Office.Interop.Outlook.AddressEntry info in list.AddressEntries)
                            {
                                if (info.Name.Equals(displayName))
                                {
                                    logger.Debug(current.DeclaringType.Name, current.Name, "------------------------------------------------");
                                    logger.Debug(current.DeclaringType.Name, current.Name, "User : " + info.Name);
                                    if ( info.AddressEntryUserType == Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry
                                        || info.AddressEntryUserType == Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                                    {
                                        Microsoft.Office.Interop.Outlook.ExchangeUser user = info.GetExchangeUser();
                                        // An Exchange entry whose GetExchangeUser returns null
                                        // leaves mailAddress as it was.
                                        if (user != null)
                                        {
                                            logger.Debug(current.DeclaringType.Name, current.Name, "Exchange User : " + user.PrimarySmtpAddress);
                                            mailAddress = user.PrimarySmtpAddress;
                                        }
                                    }
                                    else
                                    {
                                        logger.Debug(current.DeclaringType.Name, current.Name, "Not Usertype:" + info.PropertyAccessor.GetProperty(PR_ENTRY_USERTYPE));
                                        // For other entry types, the address is read from the same
                                        // property string that OutlookMailAddress.GetSmtpAddress
                                        // reads for Exchange entries of other user types.
                                        mailAddress = info.PropertyAccessor.GetProperty(PR_ENTRY_USERTYPE);
                                    }

                                    logger.Debug(current.DeclaringType.Name, current.Name, "------------------------------------------------");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged but not rethrown, so the caller receives whatever address
                    // was found before the failure, or an empty string.
                    logger.Error(current, string.Empty, ex);
                }
            }
            return mailAddress;
        }
        #endregion

        #endregion
    }
}
