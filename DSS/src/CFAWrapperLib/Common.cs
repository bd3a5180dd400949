/*
 * Shared helpers for the device wrappers: a listing loop over the native search functions, a
 * disk-space query, and zeroing of the native status structs before they are sent. Each helper
 * calls ClientFileAccesserWrapper directly and turns failures into a log entry plus a plain
 * Exception, so callers get either a complete result or an exception.
 */
using System;
using System.Collections;
using System.Text;

namespace DSS.CFAWrapperLib
{
    /// <summary>file and direcoryの共通処理</summary>
    internal class Common
    {
        #region 定数

        /// <summary>
        /// Class label passed first to every log call in these helpers.
        /// </summary>
        private const string CLASS = "CFAWrapper.Common";

        #endregion

        #region コンストラクター

        private Common()
        {

        }

        #endregion

        #region 情報取得

        /// <summary>
        /// Collects full paths of the entries of one search type. FA_FindFirstFile only opens the
        /// search, and every name, including the first, comes from FA_FindNextFile. For path X with
        /// entries a and b, the result is X + separator + a followed by X + separator + b, and a
        /// search that is exhausted at once returns an empty array.
        /// </summary>
        internal static String[] GetList(String path, uint serchType)
        {
            String[] names = null;
            ArrayList entries = new ArrayList();

            IntPtr handle = new IntPtr();
            try 
            {
                ClientFileAccesserWrapper.FA_HRESULT ret 
                    = ClientFileAccesserWrapper.FA_FindFirstFile(
                        out handle, path, serchType);
                if (ret != ClientFileAccesserWrapper.FA_HRESULT.S_OK)
                {
                    string log = string.Format("ret = {0}, type = {1}"
                                               , ret.ToString("G"), serchType);
                    DSS.FileOperationLib.Log.Logging.Warn(
                        CLASS, "GetList-FA_FindFirstFile", log);
                    throw new Exception();
                }

                while (true)
                {
                    // A new 300-character buffer for each entry; the same 300 is passed as
                    // maxLength, so the limit given to the native side matches the buffer's
                    // capacity.
                    StringBuilder name = new StringBuilder(300);
                    ret = ClientFileAccesserWrapper.FA_FindNextFile(
                              handle, 300, name);
                    if (ret != ClientFileAccesserWrapper.FA_HRESULT.S_OK)
                    {
                        break;
                    }

                    // Stores path + separator + name, so results are full paths rather than bare
                    // names.
                    entries.Add(path + System.IO.Path.DirectorySeparatorChar + name.ToString());
                }

                // Reached after any non-S_OK code from FA_FindNextFile; only FA_E_NOMORE_DATA
                // means the listing finished, and any other code means it is incomplete and is
                // thrown.
                if (ret != ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOMORE_DATA)
                {
                    string log = string.Format("ret = {0}, type = {1}, handle = {2}"
                        , ret.ToString("G"), serchType, handle);
                    DSS.FileOperationLib.Log.Logging.Warn(CLASS, "GetList-FA_FindNextFile",log);
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                // Partial results are dropped before rethrowing, so the array built in finally is
                // empty on every failure path, and the exception still reaches the caller.
                entries.Clear();
                throw;
            }
            finally
            {
                try
                {
                    // Runs on success and failure alike, even when FA_FindFirstFile failed. Its
                    // result code is ignored, and an exception from the call is only logged, not
                    // rethrown, so a close problem never replaces the listing result or the
                    // original exception.
                    ClientFileAccesserWrapper.FA_FindClose(handle);
                }
                catch (Exception)
                {
                    string log = string.Format("type = {0}, handle = {1}", serchType, handle);
                    DSS.FileOperationLib.Log.Logging.Warn(CLASS, "GetList-FA_FindClose", log);
                }

                // Converted inside finally so names is set before the normal return.
                names = (String[])entries.ToArray(typeof(String));
            }

            return names;
        }

        /// <summary>
        /// Fills all three sizes from one native query. The outputs are set to zero first and then
        /// overwritten by the call, and any code other than S_OK is logged at Info and thrown.
        /// </summary>
        internal static void GetDiskInfo(string path, out ulong available
            , out ulong total, out ulong free)
        {
            available = 0;
            total = 0;
            free = 0;

            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetDiskFreeSpace(
                    path, out available, out total, out free);

            if (ret != ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetDiskInfo"
                    , string.Format("ret = {0}", ret.ToString("G")));
                throw new Exception();
            }
        }

        /// <summary>
        /// Zeroes every field, including all parts of the three timestamps; SetAttributes relies on
        /// this so that only the attribute field it sets afterwards carries data.
        /// </summary>
        internal static void InitializeFileStatus(ref ClientFileAccesserWrapper.FA_FileStatus fileStatus)
        {
            fileStatus.fileAttribute = 0;
            fileStatus.fileSize = 0;
            fileStatus.fileSizeOnDisk = 0;
            InitializeSYSTEMTIME(ref fileStatus.creationTime);
            InitializeSYSTEMTIME(ref fileStatus.lastAccessTime);
            InitializeSYSTEMTIME(ref fileStatus.lastWriteTime);
        }

		/// <summary>
		/// A SYSTEMTIME zeroed here has month and day 0, so passing it to CommonConvert.ToDateTime
		/// would throw; it is meant for outgoing structs only.
		/// </summary>
		internal static void InitializeSYSTEMTIME(ref ClientFileAccesserWrapper.SYSTEMTIME time)
        {
            time.day = 0;
            time.dayOfWeek = 0;
            time.hour = 0;
            time.milliseconds = 0;
            time.minute = 0;
            time.month = 0;
            time.second = 0;
            time.year = 0;
        }
        #endregion
    }
}
