using System;
using System.Runtime.InteropServices;
using DSS.CFAWrapperLib;

namespace DSS.CFAWrapperLib
{
    /// <summary>クライアント端末ファイルアクセス機能を持つＤＬＬ「torritro.dll」 の外部関数と型をラップする。 </summary>
    /// <remarks >
    ///     ＜＜＜ 追加禁止 >>> このクラスはAPIと関連した宣言だけです。　
    ///     他の宣言は追加しないでください。
    /// </remarks>
    internal class ClientFileAccesserWrapper
    {
        #region コンストラクター

        /// <summary>
        /// Private constructor: the class holds only constants, nested types and static extern
        /// declarations.
        /// </summary>
        private ClientFileAccesserWrapper()
        {
        }

        #endregion

        #region 型

        /// <summary>
        /// The underlying type is uint, so each member matches the native 32-bit return value bit
        /// for bit; every failure code listed has the high bit set, and they run consecutively from
        /// 0x80040200 to 0x80040212.
        /// </summary>
        internal enum FA_HRESULT : uint
        {
            /// <summary>
            /// The wrappers branch on S_OK, FA_E_NOT_EXISTS, FA_E_NOMORE_DATA and
            /// FA_E_OPERATION_CANCELED; other codes appear only in logs through ToString("G"),
            /// which prints the member name, or the plain number when a native value has no member
            /// here.
            /// </summary>
            S_OK = 0x00000000
            , FA_E_NOT_EXISTS = 0x80040200
            , FA_E_ALREADY_EXISTS = 0x80040201
            , FA_E_NOMORE_DATA = 0x80040202
            , FA_E_NOT_OPEN = 0x80040203
            , FA_E_ACCESS = 0x80040204
            , FA_E_LOST_PACKET = 0x80040205
            , FA_E_INVALID_HANDLE = 0x80040206
            , FA_E_VIRTUALCHANNEL_ACCESS = 0x80040207
            , FA_E_VIRTUALCHANNEL_TIMEOUT = 0x80040208
            , FA_E_STANDALONE_MODE = 0x80040209
            , FA_E_VIRTUALCHANNEL_OPEN = 0x8004020A
            , FA_E_GET_MUTEX = 0x8004020B
            , FA_E_INVALID_ARGUMENT = 0x8004020C
            , FA_E_DEFICIENT_DISK_SPACE = 0x8004020D
            , FA_E_OPERATION_CANCELED = 0x8004020E
            , FA_E_DISACCORD_COMMAND_ID = 0x8004020F
            , FA_E_INSUFFICIENT_BUFFER = 0x80040210
            , FA_E_WINDOWS_API = 0x80040211
            , FA_E_FILE_OPEN = 0x80040212
        }

        #endregion

        #region Constant Definition

        /// <summary>
        /// Values for FA_FindFirstFile's searchFile argument: ClientDeviceDirectory.GetFiles passes
        /// FA_SERCH_FILE (0) and GetDirectories passes FA_SERCH_FOLDER (1), both through
        /// Common.GetList.
        /// </summary>
        internal const uint FA_SERCH_FILE = 0;
        internal const uint FA_SERCH_FOLDER = 1;

        internal const uint FILE_BEGIN = 0;
        internal const uint FILE_CURRENT = 1;
        internal const uint FILE_END = 2;

        /// <summary>ファイルが存在する場合:処理をキャンセル</summary>
        internal const uint FM_CANCEL = 0;

        /// <summary>ファイルが存在する場合:上書き</summary>
        internal const uint FM_OVERWRITE = 1;

        internal const uint FA_PROGRESS_CONTINUE = 0;
        internal const uint FA_PROGRESS_CANCEL = 1;

        #endregion

        #region NativeAPI

        #region Struct FA_FileStatus
        /// <summary>ファイルの属性</summary>
        internal struct FA_FileStatus
        {
            /// <summary>ファイルの創成時刻</summary>
            public SYSTEMTIME creationTime;

            /// <summary>ファイルの更新した時刻</summary>
            public SYSTEMTIME lastWriteTime;

            /// <summary>ファイルのアクセス時刻</summary>
            public SYSTEMTIME lastAccessTime;

            /// <summary>ファイルのサイズ</summary>
            public ulong fileSize;

            /// <summary>ファイルが占めるディスク容量</summary>
            public ulong fileSizeOnDisk;

            /// <summary>ファイルの属性</summary>
            public uint fileAttribute;
        }
        #endregion

        #region Proggress Notify
        /// <summary>プログレス通知関数</summary>
        /// <param name="totalFileSize">全体ファイルサイズ</param>
        /// <param name="totalBytesTransferred">転送済サイズ</param>
        /// <param name="userParam">ユーザーパラメータ</param>
        internal delegate uint PROGRESSNOTIFYFUNC(
            ulong totalFileSize, ulong totalBytesTransferred, uint userParam);
        #endregion

        #region Struct SYSTEMTIME
        /// <summary>時刻</summary>
        internal struct SYSTEMTIME
        {
            /// <summary>Year</summary>
            public UInt16 year;

            /// <summary>Month</summary>
            public UInt16 month;

            /// <summary>DayOfWeek</summary>
            public UInt16 dayOfWeek;

            /// <summary>Day</summary>
            public UInt16 day;

            /// <summary>Hour</summary>
            public UInt16 hour;

            /// <summary>Minute</summary>
            public UInt16 minute;

            /// <summary>Second</summary>
            public UInt16 second;

            /// <summary>Millisecond</summary>
            public UInt16 milliseconds;
        }
        #endregion

        #region 検索
        /// <summary>最初に条件にマッチするファイルの探索を開始する。</summary>
        /// <param name="handle">検索ハンドル</param>    
        /// <param name="searchPath">検索対象のフォルダ名</param>
        /// <param name="searchFile">検索対象（ファイル/フォルダ）</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_FindFirstFile(
            out IntPtr handle, string searchPath, uint searchFile);

        /// <summary>現在出力されているファイル名の後、探索した次のファイル名を取得する。</summary>
        /// <param name="handle">検索ハンドル</param>    
        /// <param name="maxLength">検索するファイル名（フォルダ名）の長さ</param>
        /// <param name="fileName">見つかったファイル名（フォルダ名）</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_FindNextFile(
            IntPtr handle, uint maxLength, System.Text.StringBuilder fileName);

        /// <summary>FA_FindFirstFile, FA_FindNextFileＡＰＩで使われるハンドルを解放する。</summary>
        /// <param name="handle">検索ハンドル</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll")]
        internal static extern FA_HRESULT FA_FindClose(IntPtr handle);

        #endregion

        #region IrClient
        /// <summary>クライアント端末上にあるファイルを開きます。</summary>
        /// <param name="fileHandle">生成したファイルハンドル</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="desiredAccess">アクセス方法</param>
        /// <param name="shareMode">SHARE形式</param>
        /// <param name="creationDisposition">作成方法</param>
        /// <param name="flagsAndAttributes">ファイル属性</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_CreateFile(
            out IntPtr fileHandle, string fileName, uint desiredAccess,
            uint shareMode, uint creationDisposition, uint flagsAndAttributes);

        /// <summary>ファイルのデータを指定のバッファに読み込みます。</summary>
        /// <param name="fileHandle">ファイルのハンドル</param>
        /// <param name="buffer">読み込んだデータを入れるバッファ</param>
        /// <param name="bytesToRead">要求する長さ（バイト）</param>
        /// <param name="readLength">読み込んだ長さ（バイト）</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll")]
        internal static extern FA_HRESULT FA_ReadFile(
            IntPtr fileHandle, ref byte buffer, uint bytesToRead, 
            out uint readLength);

        /// <summary>ファイルのハンドルをクローズする。</summary>
        /// <param name="fileHandle">ファイルのハンドル</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll")]
        internal static extern FA_HRESULT FA_CloseHandle(IntPtr fileHandle);
        #endregion

        #region ファイル操作

        /// <summary>指定したファイルを削除する。</summary>
        /// <param name="fileName">ファイル名（フォルダ名）</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_DeleteFile(string fileName);

        /// <summary>移動元ファイルを移動先に転送する。</summary>
        /// <param name="existingFileName">移動元ファイル名</param>
        /// <param name="newFileName">移動先ファイル名</param>
        /// <param name="failIfExists">ファイルが存在する場合（0:処理をキャンセル 1:上書き）</param>
        /// <param name="progress">プログレス通知関数ポインタ</param>
        /// <param name="userParam">FA_PROGRESSNOTIFYFUNCに渡すパラメータ</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_MoveFile(
            string existingFileName, string newFileName, uint failIfExists,
            PROGRESSNOTIFYFUNC progress, uint userParam);

        /// <summary>移動元ファイルを移動先に複製する。</summary>
        /// <param name="existingFileName">移動元ファイル名</param>
        /// <param name="newFileName">移動先ファイル名</param>
        /// <param name="failIfExists">ファイルが存在する場合（0:処理をキャンセル 1:上書き）</param>
        /// <param name="progress">プログレス通知関数ポインタ</param>
        /// <param name="userParam">FA_PROGRESSNOTIFYFUNCに渡すパラメータ</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_CopyFile(
            string existingFileName, string newFileName, uint failIfExists,
            PROGRESSNOTIFYFUNC progress, uint userParam);

        /// <summary>移動元ファイルを移動先にダウンロードする。</summary>
        /// <param name="existingFileName">移動元ファイル名</param>
        /// <param name="newFileName">移動先ファイル名</param>
        /// <param name="failIfExists">ファイルが存在する場合（0:処理をキャンセル 1:上書き）</param>
        /// <param name="progress">プログレス通知関数ポインタ</param>
        /// <param name="userParam">FA_PROGRESSNOTIFYFUNCに渡すパラメータ</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_DownloadFile(
            string existingFileName, string newFileName, uint failIfExists
            , PROGRESSNOTIFYFUNC progress, uint userParam);

        /// <summary>指定したファイルの属性を取得する。</summary>
        /// <param name="fileName">フォルダ名</param>
        /// <param name="fileStatus">取得したファイルの属性</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_GetFileStatus(
            string fileName, out FA_FileStatus fileStatus);

        /// <summary>指定したファイルに指定したファイルの属性を設定する。</summary>
        /// <param name="fileName">フォルダ名</param>
        /// <param name="fileStatus">設定する ファイルの属性</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_SetFileStatus(
            string fileName, ref FA_FileStatus fileStatus);

        /// <summary>指定したファイルの存在確認する。</summary>
        /// <param name="filePath">ファイル名</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_FileExists(string filePath);

        /// <summary>ドライブの情報を取得する。</summary>
        /// <param name="folderPath">検索を開始するルートディレクトリ</param>
        /// <param name="available">使用できるサイズの量</param>
        /// <param name="total">全体の容量</param>
        /// <param name="free">総空き容量</param>
        /// <returns>成功以外は、エラーコード</returns>
        [DllImport("torritro.dll", CharSet = CharSet.Unicode)]
        internal static extern FA_HRESULT FA_GetDiskFreeSpace(
            string folderPath, out ulong available, out ulong total, out ulong free);

        #endregion
        #endregion
    }
}
