/*
 * Wraps the client device's native file functions for one path or handle: existence, delete, move,
 * copy and download with a progress callback, status reads and writes, and open, read and close of
 * a native handle. Every method makes one native call and translates its FA_HRESULT. A missing
 * file counts as success for Delete and gives a sentinel (false, DateTime.MinValue or all-bits-set
 * attributes) in Exists and the attribute and time getters, while Length and SizeOnDisk throw.
 * Cancellation of a transfer returns false, and other failures are logged with the CLASS label and
 * thrown as a plain Exception. Handle methods are meant to run in order: OpenFile, then ReadFile,
 * then CloseFile on the same handle.
 */
using System;
using System.IO;

namespace DSS.CFAWrapperLib
{
    /// <summary>クライアント端末ファイルを表す。 </summary>
    internal class ClientDeviceFile
    {
        #region 定数

        /// <summary>
        /// Class label passed first to every log call here, so log lines identify this type.
        /// </summary>
        private const string CLASS = "CFAWrapper.ClientDeviceFile";

        #endregion

        #region コンストラクター

        /// <summary>
        /// Private constructor; everything is reached through static methods.
        /// </summary>
        private ClientDeviceFile()
        {
        }

        #endregion

        #region 検索

        /// <summary>指定したパスにファイルが含まれているか検索します。</summary>
        /// <param name="path">ファイルを検査するパス。</param>
        public static bool Exists(String path)
        {
            // Any code other than S_OK gives false, so a failed device query looks the same to the
            // caller as an absent file; the actual code survives only in the Info log.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_FileExists(path);

            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "Exists"
                    , string.Format("ret = {0}", ret.ToString("G")));
                return false;
            }
        }

        #endregion

        #region ファイル操作

        /// <summary>指定したパスのファイルを削除します。</summary>
        /// <param name="path">ファイルパス。</param>
        /// <exception cref="Exception">
        ///     API呼出に失敗した場合 
        /// </exception>
        public static void Delete(string path)
        {
            // Deleting an absent file counts as success: only codes other than S_OK and
            // FA_E_NOT_EXISTS are logged at Warn and thrown.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                    = ClientFileAccesserWrapper.FA_DeleteFile(path);
            if (ret != ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                if (ret != ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
                {
                    DSS.FileOperationLib.Log.Logging.Warn(
                        CLASS, "Delete"
                        , string.Format("ret = {0}", ret.ToString("G")));
                    throw new Exception();
                }

            }
        }

        /// <summary>移動元ファイルを移動先に転送します。</summary>
        /// <param name="sourceFileName">元ファイル名。</param>
        /// <param name="destFileName">先ファイル名。</param>
        /// <param name="overwrite">上書きフラグ。</param>
        /// <param name="progress">プログレス通知DDL関数アドレス。</param>
        /// <param name="userParam">プログレス通知DDL関数に渡すパラメータ。</param>
        public static bool Move(
            String sourceFileName, String destFileName
            , bool overwrite, ClientFileAccesserWrapper.PROGRESSNOTIFYFUNC progress
            , uint userParam)
        {
            // overwrite true maps to FM_OVERWRITE (1) and false to FM_CANCEL (0); per those
            // constants, false means an existing destination cancels the operation instead of
            // being replaced.
            uint failIfExists 
                = overwrite == true ? ClientFileAccesserWrapper.FM_OVERWRITE : 
                                    ClientFileAccesserWrapper.FM_CANCEL;

            // progress and userParam go straight to the native call; the delegate is marshaled as
            // a function pointer that the runtime keeps alive only for the duration of this call.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_MoveFile(
                    sourceFileName, destFileName, failIfExists
                    , progress, userParam);

            // Three outcomes: S_OK returns true, FA_E_OPERATION_CANCELED returns false, and every
            // other code throws.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_OPERATION_CANCELED)
            {
                // Cancellation is the only non-success code reported as false, and it is logged at
                // Info rather than Warn, so it stays distinguishable from real failures in the
                // log.
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Info(CLASS, "Move", log);
				return false;
            }
            else
            {
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Warn(CLASS, "Move", log);
                // Every other code, for example FA_E_ALREADY_EXISTS or FA_E_DEFICIENT_DISK_SPACE
                // if the native side returns them, ends here as a message-less exception; only the
                // Warn log holds the code.
                throw new Exception();
            }
        }

        /// <summary>移動元ファイルを移動先に複製します。</summary>
        /// <param name="sourceFileName">元ファイル名。</param>
        /// <param name="destFileName">先ファイル名。</param>
        /// <param name="overwrite">上書きフラグ。</param>
        /// <param name="progress">プログレス通知DDL関数アドレス。</param>
        /// <param name="userParam">プログレス通知DDL関数に渡すパラメータ。</param>
        public static bool Copy(
            String sourceFileName, String destFileName
            , bool overwrite, ClientFileAccesserWrapper.PROGRESSNOTIFYFUNC progress
            , uint userParam)
        {
            // Same overwrite mapping as Move; the only difference from Move is the native function
            // called.
            uint failIfExists
                = overwrite == true ? ClientFileAccesserWrapper.FM_OVERWRITE : 
                                       ClientFileAccesserWrapper.FM_CANCEL;

            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_CopyFile(
                    sourceFileName, destFileName, failIfExists
                    , progress, userParam);

            // Result handling matches Move exactly: true on S_OK, false on cancellation, and an
            // exception for anything else.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_OPERATION_CANCELED)
            {
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Info(CLASS, "Copy", log);
                return false;
            }
            else
            {
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Warn(CLASS, "Copy", log);
                throw new Exception();
            }
        }

        /// <summary>移動元ファイルを移動先にダウンロードします。</summary>
        /// <param name="sourceFileName">元ファイル名。</param>
        /// <param name="destFileName">先ファイル名。</param>
        /// <param name="overwrite">上書きフラグ。</param>
        /// <param name="progress">プログレス通知DDL関数アドレス。</param>
        /// <param name="userParam">プログレス通知DDL関数に渡すパラメータ。</param>
        public static bool Download(
            String sourceFileName, String destFileName
            , bool overwrite, ClientFileAccesserWrapper.PROGRESSNOTIFYFUNC progress
            , uint userParam)
        {
            // Same overwrite mapping as Move and Copy.
            uint failIfExists
                = overwrite == true ? ClientFileAccesserWrapper.FM_OVERWRITE : 
                                       ClientFileAccesserWrapper.FM_CANCEL;

            // FA_DownloadFile takes the same argument order as move and copy: source, destination,
            // overwrite mode, callback, user value.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_DownloadFile(
                   sourceFileName, destFileName, failIfExists
                   , progress, userParam);

            // Same three-way result handling as Move and Copy.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_OPERATION_CANCELED)
            {
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Info(CLASS, "Download", log);
				return false;
            }
            else
            {
                string log = string.Format("ret = {0}, src = {1}, dest = {2}"
                    + ", overwrite = {3}"
                    , ret.ToString("G")
                    , "sourceFileName", "destFileName", overwrite);
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "Download", log);
                throw new Exception();
            }
        }

        #endregion
            
        #region 情報取得

        /// <summary>指定したファイルの属性を取得します。</summary>
        /// <param name="path">ファイルの属性を取得するファイルのパス。</param>
        public static FileAttributes GetAttributes(string path)
        {
            FileAttributes fileAttributes;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus(path, out fileStatus);
            // S_OK reads the attribute field, FA_E_NOT_EXISTS yields a sentinel, and any other
            // code throws.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                // The native uint is cast bit for bit, so its bits take the .NET FileAttributes
                // meanings; a raw 0x21, for example, reads as ReadOnly | Archive.
                fileAttributes = (FileAttributes)fileStatus.fileAttribute;
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetAttributes"
                    , string.Format("ret = {0}", ret.ToString("G")));
                // All bits set marks a missing file; callers compare against (FileAttributes)(-1)
                // instead of catching, and HasFlag on this value reports every flag as present.
                fileAttributes = (FileAttributes)(-1);
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "GetAttributes"
                    , string.Format("ret = {0}", ret.ToString("G")));
                // Any code other than S_OK or FA_E_NOT_EXISTS throws after a Warn log.
                throw new Exception();
            }

            return fileAttributes;
        }

        /// <summary>指定したファイルに指定した FileAttributes を設定します。</summary>
        /// <param name="path">ファイルの属性を取得するファイルのパス。</param>
        /// <param name="fileAttributes">ファイルに対する新しい FileAttributes 値。</param>
        public static void SetAttributes(string path, FileAttributes fileAttributes)
        {
            // The struct is zeroed field by field, so when it reaches FA_SetFileStatus the times
            // and sizes are zero and only fileAttribute carries data.
            ClientFileAccesserWrapper.FA_FileStatus fileStatus = new ClientFileAccesserWrapper.FA_FileStatus();
            Common.InitializeFileStatus(ref fileStatus);
            // Zero has no flag set and is replaced by Normal, so the native call always receives
            // at least one attribute bit; passing 0 sends (uint)FileAttributes.Normal.
            if (fileAttributes == 0)
            {
                fileAttributes = FileAttributes.Normal; 
            }
            fileStatus.fileAttribute = (uint)fileAttributes;

            ClientFileAccesserWrapper.FA_HRESULT ret
                = ClientFileAccesserWrapper.FA_SetFileStatus(path, ref fileStatus);
            if (ret != ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "SetAttributes"
                    , string.Format("ret = {0}", ret.ToString("G")));
                // Unlike the getters, any code other than S_OK throws, including FA_E_NOT_EXISTS.
                throw new Exception();
            }
        }

        /// <summary>ファイルまたはディレクトリを作成したローカルの日付と時刻を取得します。</summary>
        /// <param name="path">作成する日時を取得するファイルパス。</param>
        public static DateTime GetCreationTime(string path)
        {
            DateTime creationTime;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret
                = ClientFileAccesserWrapper.FA_GetFileStatus( path, out fileStatus);

            // S_OK converts the timestamp, FA_E_NOT_EXISTS returns DateTime.MinValue, and other
            // codes throw, as in ClientDeviceDirectory.GetCreationTime.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                // ToDateTime throws ArgumentOutOfRangeException if the native struct holds an
                // impossible value such as month 0, so that exception can also escape here.
                creationTime = CommonConvert.ToDateTime(fileStatus.creationTime);
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetCreationTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                creationTime = DateTime.MinValue;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "GetCreationTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }

            return creationTime;
        }

        /// <summary>前回アクセスしたローカルの日付と時刻を取得します。</summary>
        /// <param name="path">ファイルパス。</param>
        public static DateTime GetLastAccessTime(string path)
        {
            DateTime lastAccessTime;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus(path, out fileStatus);

            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                // Each time getter makes its own native status call, so reading creation, access
                // and write times costs three calls.
                lastAccessTime = CommonConvert.ToDateTime(fileStatus.lastAccessTime);
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetLastAccessTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                lastAccessTime = DateTime.MinValue;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "GetLastAccessTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }
            
            return lastAccessTime;
        }


        /// <summary>ファイルに最後に書き込んだローカルの日付と時刻を取得します。</summary>
        /// <param name="path">ファイルパス。</param>
        public static DateTime GetLastWriteTime(string path)
        {
            DateTime lastWriteTime;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus( path, out fileStatus);

            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                // Reads lastWriteTime from a freshly fetched status struct, with the same MinValue
                // sentinel for a missing file.
                lastWriteTime = CommonConvert.ToDateTime(fileStatus.lastWriteTime);
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetLastWriteTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                lastWriteTime = DateTime.MinValue;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "GetLastWriteTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }
            
            return lastWriteTime;
        }

        /// <summary>ファイルのサイズを取得します。</summary>
        /// <param name="path">ファイルパス。</param>
        public static long Length(string path)
        {
            long length;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus(path, out fileStatus);

            // There is no FA_E_NOT_EXISTS branch, so a missing file throws here instead of
            // returning a sentinel.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                // fileSize is ulong; sizes up to long.MaxValue pass through the cast unchanged.
                length = (long)fileStatus.fileSize;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "Length"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }

            return length;
        }

        /// <summary>ファイルの占有ディスク領域を取得します。</summary>
        /// <param name="path">ファイルパス。</param>
        public static long SizeOnDisk(string path)
        {
            long sizeOnDisk;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus(path, out fileStatus);

            // Same throw-on-any-failure handling as Length, reading the separate fileSizeOnDisk
            // field of a new status call.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                sizeOnDisk = (long)fileStatus.fileSizeOnDisk;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "SizeOnDisk"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }
            
            return sizeOnDisk;
        }

        #endregion

        #region IrClient

        /// <summary>クライアント端末上にあるファイルを開きます。</summary>
        /// <param name="path">ファイルパス。</param>
        /// <param name="handle">生成したファイルハンドル。</param>
        /// <param name="access">アクセス方法。</param>
        public static bool OpenFile(string path, out IntPtr handle
            , FileAcess_VPN access)
        {
            // access is cast to uint and passed as desiredAccess; the share mode, creation
            // disposition and attribute arguments are fixed, so callers choose only the access
            // mode. Failure is not thrown: it is logged at Info and reported as false, and callers
            // should use handle only when this returns true.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_CreateFile(
                    out handle, path, (uint)access
                    , 0x00000001
                    , 3, 0x00000080);

            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "OpenFile"
                    , string.Format("ret = {0}", ret.ToString("G")));
                return false;
            }
        }

        /// <summary>ファイルのデータを指定のバッファに読み込みます。</summary>
        /// <param name="handle">ファイルのハンドル。</param>
        /// <param name="buffer">読み込んだデータを入れるバッファ。</param>
        /// <param name="bytesToRead">要求するサイズ。</param>
        /// <param name="readLength">読み込んだサイズ。</param>
        public static bool ReadFile(
            IntPtr handle, ref byte[] buffer, uint bytesToRead
            , out uint readLength)
        {
            // ref buffer[0] gives the native side the address of the array's first byte, so buffer
            // needs at least one element (an empty array throws IndexOutOfRangeException before
            // the call) and should hold at least bytesToRead bytes.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_ReadFile(
                    handle, ref buffer[0], bytesToRead, out readLength);

            // A read failure returns false after an Info log that includes the handle value;
            // readLength holds whatever the native call wrote.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "ReadFile"
                    , string.Format("ret = {0}, handle = {1}", ret.ToString("G"), handle));
                return false;
            }
        }

        /// <summary>ファイルのハンドルをクローズする。</summary>
        /// <param name="handle">ファイルのハンドル。</param>
        public static bool CloseFile(IntPtr handle)
        {
            // Releases a handle obtained from OpenFile; failure returns false after an Info log
            // instead of throwing.
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_CloseHandle( handle);

            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                return true;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "CloseFile"
                    , string.Format("ret = {0}, handle = {1}", ret.ToString("G"), handle));
                return false;
            }
        }
        #endregion
    }
}
