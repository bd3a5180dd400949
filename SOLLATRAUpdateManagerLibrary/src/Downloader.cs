/*
 * Downloads one URI into a local file on a background thread, resuming from whatever the file
 * already holds and retrying failed attempts. BeginDownload starts DownloadCore, which opens the
 * file and then calls TryDownloadBlock repeatedly. Each attempt builds a ranged request through
 * InitHttpRequest, reads the served offset and full size through GetResponseSize, and copies the
 * body with TransferStream while raising progress events. After each attempt the file length is
 * re-read, and the loop runs while CanContinueDownload holds; when it ends, one final status is
 * raised, with an MD5 check against CorrectHash once the full size has arrived. All event handlers
 * run on the download thread, and CancelDownload, Join and Dispose coordinate with it through a
 * lock on the instance and a manual-reset cancel event.
 */
#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;
using DSS.UpdateManagerLibrary;

#endregion

namespace SOLLATRA.UpdateManagerLibrary
{
    /// <summary>
    /// 指定のURIをダウンロードするクラス
    /// </summary>
    public class Downloader : IDisposable
    {
        //-------------------------------------------------------------------------------------
        // 定数定義

        /// <summary>
        /// ダウンロード中に使用するバッファサイズ
        /// </summary>
        private const int BUF_SIZE = 1024;
        /// <summary>
        /// Content-Rangeの取得用正規表現
        /// </summary>
        private const String CONTENT_RANGE_MATCHING = "bytes\\s+(?:(?<first>\\d*)-(?<last>\\d*)|\\*)/(?:(?<len>\\d+)|\\*)";

        //-------------------------------------------------------------------------------------
        // 内部定義

        /// <summary>
        /// キャンセルイベント
        /// </summary>
        private ManualResetEvent _cancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// ダウンロード用Threadオブジェクト
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// DownloaderStatusChangedEventの通知用メソッド
        /// </summary>
        private DownloaderStatusChangedEventHandler _downloaderStatusChangedEventHandler;
        /// <summary>
        /// DownloaderInProgressEventの通知用メソッド
        /// </summary>
        private DownloaderInProgressEventHandler _downloaderInProgressEventHandler;
        /// <summary>
        /// DownloaderErrorの通知用メソッド
        /// </summary>
        private DownloaderErrorEventHandler _downloaderErrorEventHandler;
        /// <summary>
        /// ダウンロードの失敗数
        /// </summary>
        private int _failCount;
        /// <summary>
        /// リトライ回数
        /// </summary>
        private int _retryCount;
        /// <summary>
        /// リトライの待ち時間
        /// </summary>
        private int _retryDelay;
        /// <summary>
        /// リクエストタイムアウト値
        /// </summary>
        private Int32 _requestTimeout = 100000; // Default値
        /// <summary>
        /// Read,Writeタイムアウト値
        /// </summary>
        private Int32 _readWriteTimeout = 300000; // Default値
        /// <summary>
        /// ダウンロードのステータス
        /// </summary>
        private DownloaderStatus _status;
        /// <summary>
        /// ダウンロード失敗時の例外の状態 
        /// </summary>
        private WebExceptionStatus _webExpStatus;
        /// <summary>
        /// Proxy情報
        /// </summary>
        private IWebProxy _proxy;
        /// <summary>
        /// ダウンロードしたサイズ
        /// </summary>
        private long _downloadedSize;
        /// <summary>
        /// URI
        /// </summary>
        private String _uri = String.Empty;
        /// <summary>
        /// ファイルパス
        /// </summary>
        private string _path = String.Empty;
        /// <summary>
        /// 読み込み用バッファ
        /// </summary>
        private byte[] _buffer = new byte[BUF_SIZE];
        /// <summary>
        /// ファイルの全体サイズ
        /// </summary>
        private long _totalSize = long.MaxValue;
        /// <summary>
        /// 正しいハッシュ値
        /// </summary>
        private String _correctHash = String.Empty;
        /// <summary>
        /// 任意のオブジェクト
        /// </summary>
        private object _tag;

        //-------------------------------------------------------------------------------------
        #region パブリックプロパティ

        /// <summary>
        /// リトライ回数
        /// </summary>
        public int RetryCount
        {
            // The loop in DownloadCore allows RetryCount + 1 failed attempts: with 3, the fourth
            // failure makes _failCount 4, CanContinueDownload turns false and the download ends.
            get
            {
                return _retryCount;
            }
            set
            {
                _retryCount = value;
            }
        }

        /// <summary>
        /// リトライの待ち時間
        /// </summary>
        public int RetryDelay
        {
            // Milliseconds waited before each retry. The wait runs on the cancel event, so
            // CancelDownload cuts it short, and the value is read before every retry, so a change
            // during a download applies to the next one.
            get
            {
                return _retryDelay;
            }
            set
            {
                _retryDelay = value;
            }
        }

        /// <summary>
        /// リクエストのタイムアウト（単位：ミリ秒）
        /// </summary>
        public int RequestTimeout
        {
            // Copied into HttpWebRequest.Timeout on every attempt, so a new value takes effect
            // with the next request; requests that are not HTTP do not get it.
            get
            {
                return _requestTimeout;
            }
            set
            {
                _requestTimeout = value;
            }
        }

        /// <summary>
        /// ストリームのReadWriteタイムアウト（単位：ミリ秒）
        /// </summary>
        public int ReadWriteTimeout
        {
            // Copied into HttpWebRequest.ReadWriteTimeout on every attempt, alongside
            // RequestTimeout.
            get
            {
                return _readWriteTimeout;
            }
            set
            {
                _readWriteTimeout = value;
            }
        }

        /// <summary>
        /// ダウンロードの状態
        /// </summary>
        public DownloaderStatus Status
        {
            // Changed only by ModifyDownloaderStatus, just before the status event is raised, so a
            // handler reading it sees the new value.
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// ダウンロード失敗時の状態
        /// </summary>
        public WebExceptionStatus DownloadExceptionStatus
        {
            // Holds the Status of the most recent WebException; other exception types leave it
            // unchanged, and BeginDownload does not clear it.
            get { return _webExpStatus; }
            private set { _webExpStatus = value; }
        }

        /// <summary>
        /// プロキシ情報
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                return _proxy;
            }
            // Read by InitHttpRequest for each attempt; a null value makes HTTP requests go out
            // without a proxy.
            set
            {
                _proxy = value;
            }
        }

        /// <summary>
        /// ダウンロードするURI
        /// </summary>
        public String URI
        {
            get
            {
                return _uri;
            }
            // Passed to WebRequest.Create on every attempt, so its scheme decides the request
            // type; only an HttpWebRequest receives the range, timeout and proxy settings.
            set
            {
                _uri = value;
            }
        }

        /// <summary>
        /// 保存するファイルのパス
        /// </summary>
        /// <remarks>
        /// 存在しない場合は新規で作成される
        /// すでに存在する場合、末尾から追加される
        /// </remarks>
        public String Path
        {
            // The file is opened with FileMode.OpenOrCreate, and its current length becomes the
            // start offset of the first ranged request, which is how a partly written file is
            // resumed.
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        /// <summary>
        /// バッファのサイズ
        /// </summary>
        public long BufferSize
        {
            get
            {
                return _buffer.Length;
            }
            // Replaces the read buffer with a new array of the given length. TransferStream reads
            // at most this many bytes per call, so this also sets how often progress events fire.
            set
            {
                _buffer = new byte[value];
            }
        }

        /// <summary>
        /// ダウンロードの全体サイズ
        /// </summary>
        public long TotalSize
        {
            // Stays long.MaxValue until a response reports a size. BeginDownload resets it, and a
            // 416 reply sets it equal to DownloadedSize.
            get
            {
                return _totalSize;
            }
        }

        /// <summary>
        /// ダウンロードしたサイズ
        /// </summary>
        public long DownloadedSize
        {
            // Updated from the file length at the start and after each attempt, not per block;
            // handlers get the per-block position through the progress event instead.
            get
            {
                return _downloadedSize;
            }
        }

        /// <summary>
        /// ダウンロード中かどうか
        /// </summary>
        public bool IsRunning
        {
            get
            {
                bool running = false;

                lock (this)
                {
                    // Join(0) returns at once and is true once the thread has ended, so this is
                    // true only while a thread exists and is still running.
                    running = (_thread != null) && !_thread.Join(0);
                }

                return running;
            }
        }

        /// <summary>
        /// 正しいハッシュ値のプロパティ
        /// </summary>
        public String CorrectHash
        {
            get
            {
                return _correctHash;
            }
            set
            {
                _correctHash = value;
            }
        }

        /// <summary>
        /// 任意のオブジェクト
        /// </summary>
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        #endregion    // パブリックプロパティ

        #region パブリックイベント

        /// <summary>
        /// ダウンロードの状態を通知するイベント
        /// </summary>
        /// <remarks>
        /// ダウンロードが開始したとき、終了したとき、一時中断したときに通知される
        /// </remarks>
        public event DownloaderStatusChangedEventHandler DownloaderStatusChanged
        {
            add
            {
                _downloaderStatusChangedEventHandler += value;
            }
            remove
            {
                _downloaderStatusChangedEventHandler -= value;
            }
        }

        /// <summary>
        /// ダウンロードの進行状況を通知するイベント
        /// </summary>
        public event DownloaderInProgressEventHandler DownloaderInProgress
        {
            add
            {
                _downloaderInProgressEventHandler += value;
            }
            remove
            {
                _downloaderInProgressEventHandler -= value;
            }
        }

        /// <summary>
        /// エラーが発生したことを通知するイベント
        /// </summary>
        public event DownloaderErrorEventHandler DownloaderError
        {
            add
            {
                _downloaderErrorEventHandler += value;
            }
            remove
            {
                _downloaderErrorEventHandler -= value;
            }
        }

        /// <summary>
        /// ダウンロードを継続できるかどうかのBooleanプロパティ
        /// </summary>
        /// <remarks>
        /// 現在ダウンロードしたサイズが合計サイズより小さく、失敗数がリトライ回数以内、
        /// かつキャンセルのイベントがオンでなければTrueになる
        /// </remarks>
        private bool CanContinueDownload
        {
            get
            {
                // Evaluated at the bottom of DownloadCore's do-while, so the first attempt always
                // runs; WaitOne(0) only polls the cancel event without blocking.
                return (_downloadedSize < _totalSize) && (_failCount <= _retryCount) && !_cancelEvent.WaitOne(0, false);
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Downloader()
        {
            // プロキシの初期化
            try
            {
                // The default proxy is captured once here. If reading it throws, the error is
                // logged and requests use no proxy.
                _proxy = WebRequest.DefaultWebProxy;
            }
            catch (Exception ex)
            {
                UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), "Proxyの取得でエラー発生", ex);

                _proxy = null;
                return;
            }
        }

        #region パブリックメソッド

        /// <summary>
        /// このクラスで使われているハンドルなどの解放処理を行うメソッド
        /// </summary>
        public void Dispose()
        {
            // Cancel first so the worker stops at its next cancel check, then wait for it to end
            // before closing the event it polls.
            CancelDownload();

            if (_thread != null)
            {
                _thread.Join();
            }

            _cancelEvent.Close();
        }

        /// <summary>
        /// ダウンロードを開始させるメソッド
        /// </summary>
        /// <remarks>
        /// スレッドが回っているときは何もしない
        /// </remarks>
        public void BeginDownload()
        {
            // The instance lock orders this check against CancelDownload, Join and the worker
            // clearing _thread; while a thread exists, the call does nothing.
            lock (this)
            {
                if (_thread == null)
                {
                    // Reset clears a cancel left over from an earlier run. Setting long.MaxValue
                    // keeps the size test in CanContinueDownload true until a response reports the
                    // real size.
                    _cancelEvent.Reset();
                    _totalSize = long.MaxValue;

                    _thread = new Thread(DownloadCore);
                    _thread.Name = "Downloader - DownloadCore";
                    _thread.Start();
                }
            }
        }

        /// <summary>
        /// ダウンロードをキャンセルさせるメソッド
        /// </summary>
        public void CancelDownload()
        {
            lock (this)
            {
                if (_thread != null)
                {
                    // Only signals the event. The worker notices it before its next block read or
                    // during a retry wait, and the run ends as Canceled unless the full size had
                    // already arrived.
                    _cancelEvent.Set();
                }
            }
        }

        /// <summary>
        /// ダウンロードの終了を待つメソッド
        /// </summary>
        /// <param name="timeout">最大待ち時間（単位：ミリ秒）</param>
        public bool Join(int timeout)
        {
            Thread th = null;

            // The thread is copied under the lock and waited on outside it, because DownloadCore's
            // finally block takes the same lock to clear _thread; waiting while holding the lock
            // would block that. With no thread the result is true.
            lock (this)
            {
                th = _thread;
            }

            return th == null || th.Join(timeout);
        }

        /// <summary>
        /// ダウンロードの終了を待つメソッド
        /// </summary>
        /// <remarks>
        /// Join(-1)を呼び出すのと同じ動作
        /// </remarks>
        public bool Join()
        {
            // -1 is Timeout.Infinite, so this blocks until the worker ends.
            return Join(-1);
        }

        #endregion    // パブリックメソッド

        //-------------------------------------------------------------------------------------
        #region プライベートメソッド

        /// <summary>
        /// ダウンロードの処理を行うメソッド
        /// </summary>
        private void DownloadCore()
        {
            bool canceled = false;

            try
            {
                // Every run starts with no failures and announces Downloading with end set to
                // false.
                _failCount = 0;
                ModifyDownloaderStatus(DownloaderStatus.Downloading, _failCount, false);

                // OpenOrCreate keeps existing bytes, so a file left by an unfinished run is
                // resumed: its length becomes _downloadedSize and so the Range start of the first
                // request.
                using (FileStream fs = new FileStream(_path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    _downloadedSize = fs.Length;

                    Exception exception = null;    // exceptionの最後のインスタンスを保存

                    do
                    {
                        bool success = true;    // 成功かどうか
                        try
                        {
                            // On a retry the delay is a wait on the cancel event, so a cancel ends
                            // it early. Downloading is then raised again with the current fail
                            // count, so listeners can show the retry.
                            if (_failCount > 0)
                            {
                                _cancelEvent.WaitOne(_retryDelay, false);
                                ModifyDownloaderStatus(DownloaderStatus.Downloading, _failCount, false);
                            }

                            TryDownloadBlock(fs);
                        }
                        catch (WebException exp)
                        {
                            UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), "ダウンロードでネットワーク関連でエラー発生", exp);

                            success = false;

                            // A 416 reply means the requested offset is past the end, so the file
                            // is taken as complete. _totalSize is set to the current size and the
                            // attempt counts as a success, which makes CanContinueDownload false
                            // and leads to the hash check. For example, with 1000 bytes already on
                            // disk the request asks for bytes from 1000 on, gets 416, and
                            // _totalSize becomes 1000.
                            if (exp.Response is HttpWebResponse && ((HttpWebResponse)exp.Response).StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                            {
                                _totalSize = _downloadedSize;
                                success = true;
                            }

                            exception = exp;

                            DownloadExceptionStatus = exp.Status;

                            // An unresolvable proxy name ends the loop at once without using up
                            // the retries, and the finally block reports Failed.
                            if (exp.Status == WebExceptionStatus.ProxyNameResolutionFailure)
                            {
                                canceled = true;
                                break;
                            }
                        }
                        catch (Exception exp)
                        {
                            UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), "ダウンロードでその他のエラー発生", exp);

                            success = false;
                            exception = exp;
                        }

                        // The length is re-read after every attempt, failed ones included, so
                        // bytes written before an error are kept and the next request resumes
                        // after them.
                        _downloadedSize = fs.Length;

                        if (!success)
                        {
                            _failCount++;

                            // The error event fires once per failed attempt with the updated
                            // count; a 416 reply is not counted as a failure.
                            if (_downloaderErrorEventHandler != null)
                            {
                                _downloaderErrorEventHandler(this, _failCount, exception);
                            }
                        }
                    } while (CanContinueDownload);
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod(), "その他のエラー発生", exp);

                // Errors outside the retry loop, such as failing to open the file, end the run as
                // Failed.
                canceled = true;

                if (_downloaderErrorEventHandler != null)
                {
                    _downloaderErrorEventHandler(this, _failCount, exp);
                }
            }
            finally
            {
                // _thread is cleared before the final status is raised, so IsRunning is already
                // false and BeginDownload can start a new run even from inside a status handler.
                lock (this)
                {
                    _thread = null;
                }

                Trace.WriteLine("--- Downloaded ---");

                // Final status order: the canceled flag (proxy failure or outer error) gives
                // Failed, and a full size runs the hash check. Otherwise a set cancel event gives
                // Canceled, and anything else, such as retries running out, gives Failed. Each
                // branch raises the status with end set to true.
                if (canceled)
                {
                    ModifyDownloaderStatus(DownloaderStatus.Failed, _failCount, true);
                }
                else if (_totalSize == _downloadedSize)
                {
                    // ハッシュチェック
                    if (IsValidHash() == false)
                    {
                        // ハッシュ値不一致の場合は、エラー終了とする
                        ModifyDownloaderStatus(DownloaderStatus.HashError, _failCount, true);
                        Trace.WriteLine("--- HashError ---");
                    }
                    else
                    {
                        ModifyDownloaderStatus(DownloaderStatus.Finished, _failCount, true);
                        Trace.WriteLine("--- Finished ---");
                    }
                }
                else if (_cancelEvent.WaitOne(0, false))
                {
                    ModifyDownloaderStatus(DownloaderStatus.Canceled, _failCount, true);
                    Trace.WriteLine("--- Canceled ---");
                }
                else
                {
                    ModifyDownloaderStatus(DownloaderStatus.Failed, _failCount, true);
                    Trace.WriteLine("--- Failed ---");
                }
            }
        }

        /// <summary>
        /// サーバ証明書の検証用コールバックメソッド
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate,
            X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when validation reported no policy errors at
            // all.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// ダウンロードを一回試みるメソッド
        /// </summary>
        private void TryDownloadBlock(FileStream fs)
        {
            // 証明書の検証方法を設定
            ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;

            // WebResponseの生成
            WebRequest req = WebRequest.Create(_uri);
            // The request asks for bytes from the current file length onward, so each attempt
            // continues the file.
            InitHttpRequest(req, _downloadedSize);

            using (WebResponse res = req.GetResponse())
            {
                // WebResponseの情報の取得
                long begin = 0;
                // begin is the offset the server actually serves from, and _totalSize is the full
                // size. Setting the file length and position to begin drops any bytes past it. If
                // the server ignores the range and sends the whole body, begin is 0 and the file
                // is rewritten from the start.
                GetResponseSize(res, out begin, out _totalSize);
                fs.SetLength(begin);
                fs.Position = begin;

                // ダウンロードの処理
                TransferStream(res.GetResponseStream(), fs, ref begin);
            }

            // Pushes buffered writes to the file before DownloadCore re-reads its length.
            fs.Flush();
        }

        /// <summary>
        /// WebRequestを初期化するメソッド
        /// </summary>
        private void InitHttpRequest(WebRequest req, long begin)
        {
            // Only HTTP requests get the timeouts, proxy, no-cache headers and range; other
            // request types are sent as created.
            if (req is HttpWebRequest)
            {
                HttpWebRequest httpReq = (HttpWebRequest)req;
                httpReq.Timeout = _requestTimeout;
                httpReq.ReadWriteTimeout = _readWriteTimeout;
                httpReq.Proxy = _proxy;
                // These headers ask caches along the way not to answer from a stored copy.
                httpReq.Headers.Add("Pragma", "no-cache");
                httpReq.Headers.Add("Cache-Control", "no-cache");
                // AddRange with one value sends a range of the form bytes=N-, asking for
                // everything from offset N to the end; with N = 0 it asks for the whole file.
                httpReq.AddRange((int)begin);
                httpReq.KeepAlive = false;
            }
        }

        /// <summary>
        /// WebResponseからダウンロード情報を取得するメソッド
        /// </summary>
        private static void GetResponseSize(WebResponse res, out long begin, out long total)
        {
            // For a full 200 reply, ContentLength is the whole size and begin stays 0.
            total = res.ContentLength;
            begin = 0;

            if (res is HttpWebResponse)
            {
                HttpWebResponse httpRes = (HttpWebResponse)res;

                // 途中から取得している場合
                if (httpRes.StatusCode == HttpStatusCode.PartialContent)
                {
                    // コンテントレンジヘッダを取得し処理する
                    Match m = Regex.Match(httpRes.GetResponseHeader("Content-Range"), CONTENT_RANGE_MATCHING);

                    if (m.Groups["first"].Length > 0)
                    {
                        begin = long.Parse(m.Groups["first"].Value);
                    }
                    if (m.Groups["len"].Length > 0)
                    {
                        total = long.Parse(m.Groups["len"].Value);
                    }
                }
            }
        }

        /// <summary>
        /// ダウンロードの情報や進捗状況をイベントを通じて通知するメソッド
        /// </summary>
        private void TransferStream(Stream src, Stream dest, ref long size)
        {
            int readed = 0;
            // The cancel event is polled before each read, so a cancel stops the copy between
            // blocks and the method returns normally; a read of zero bytes marks the end of the
            // body.
            while (!_cancelEvent.WaitOne(0, false) && (readed = src.Read(_buffer, 0, _buffer.Length)) != 0)
            {
                dest.Write(_buffer, 0, readed);
                // size is the caller's begin, so progress reports the absolute file position:
                // begin 500 plus a 1024-byte block gives 1524 out of _totalSize.
                size += readed;

                if (_downloaderInProgressEventHandler != null)
                {
                    _downloaderInProgressEventHandler(this, size, _totalSize);
                }
            }
        }

        /// <summary>
        /// ダウンロードの状態を通知する（通知はプロパティからも可能）
        /// </summary>
        /// <param name="status">ダウンロードのステータス</param>
        /// <param name="failCount">失敗数</param>
        /// <param name="end">ダウンロードが終了したかどうか</param>
        private void ModifyDownloaderStatus(DownloaderStatus status, Int32 failCount, Boolean end)
        {
            // The field is set before handlers run. Every call to this method comes from
            // DownloadCore, so handlers always run on the download thread.
            _status = status;

            if (_downloaderStatusChangedEventHandler != null)
            {
                _downloaderStatusChangedEventHandler(this, status, failCount, end);
            }
        }

        /// <summary>
        /// ハッシュ値のチェック用メソッド
        /// </summary>
        private Boolean IsValidHash()
        {
            // ハッシュ値が設定されていない場合は無条件に更新対象とする
            if (_correctHash.Length == 0)
            {
                return true;
            }

            // ハッシュ値を計算
            Byte[] pathHash;
            using (FileStream fs = File.OpenRead(_path))
            {
                // The whole file at Path is hashed with MD5 after the download stream has been
                // closed.
                pathHash = System.Security.Cryptography.MD5.Create().ComputeHash(fs);
            }

            StringBuilder sb = new StringBuilder();
            foreach (Byte b in pathHash)
            {
                // Each byte becomes two uppercase hex digits: 0x0A is padded to 0A and 0xFF gives
                // FF, so a 16-byte MD5 yields 32 characters.
                if (b < 16)
                {
                    sb.Append("0");
                }
                sb.Append(b.ToString("X"));
            }

            // ハッシュ値が一致しているかチェックする
            if (!_correctHash.ToUpper().Equals(sb.ToString()))
            {
                // CorrectHash is compared after upper-casing, so letter case does not matter, but
                // any other formatting, such as spaces or dashes, makes the check fail.
                return false;
            }

            return true;
        }

        #endregion    // プライベートメソッド
    }
}
