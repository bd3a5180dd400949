/*
 * Answers directory questions about the client device through the native file-access layer:
 * existence, the full paths of contained files or subfolders, and the creation time. Each static
 * method makes one native call and maps its FA_HRESULT. Listings go through Common.GetList and
 * timestamps through CommonConvert.ToDateTime. A missing target yields false or DateTime.MinValue,
 * while other failures are logged with the CLASS label and thrown as a plain Exception.
 */
using System;

namespace DSS.CFAWrapperLib
{
    /// <summary>
    /// クライアント端末ディレクトリを表す。
    /// </summary>
    public class ClientDeviceDirectory
    {
        #region 定数

        /// <summary>
        /// Class label passed as the first argument of every log call in this type, so log lines
        /// name where they came from.
        /// </summary>
        private const string CLASS = "CFAWrapper.ClientDeviceDirectory";

        #endregion

        #region コンストラクター

        /// <summary>
        /// Private, so the type is used only through its static methods.
        /// </summary>
        private ClientDeviceDirectory()
        {
        }

        #endregion

        #region 検索

        /// <summary>
        /// 指定したパスにディレクトリが含まれているかどうか、それ以外の場合は false を示す値を取得します。
        /// </summary>
        /// <param name="path">ディレクトリを検査するパス。</param>
        public static bool Exists(String path)
        {
            // Uses the same native check as ClientDeviceFile.Exists; every code other than S_OK,
            // including errors unrelated to absence, becomes false after an Info log.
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

        /// <summary>
        /// ディレクトリ中のファイルのリストを取得します。
        /// </summary>
        /// <param name="path">対象のディレクトリにあるファイル名の配列を取得するためのディレクトリのパス。</param> 
        /// <returns>ディレクトリ中のファイル名のリスト。</returns>
        public static String[] GetFiles(string path)
        {
            // Returns full paths (path, separator, name), not bare names; an empty directory gives
            // an empty array and a native failure throws.
            return Common.GetList(path, ClientFileAccesserWrapper.FA_SERCH_FILE);
        }

        /// <summary>
        /// ディレクトリ中のサブディレクトリのリストを取得します。
        /// </summary>
        /// <param name="path">対象のディレクトリにあるサブディレクトリ名の配列を取得するためのディレクトリのパス。</param> 
        /// <returns>ディレクトリ中のサブディレクトリ名のリスト。</returns>
        public static String[] GetDirectories(string path)
        {
            // Same listing as GetFiles; only the search type code handed to the native search
            // differs.
            return Common.GetList(path, ClientFileAccesserWrapper.FA_SERCH_FOLDER);
        }

        #endregion

        #region 情報取得

        /// <summary>
        ///  創成日時を取得します。
        /// </summary>
        /// <param name="path">FA_GetFileStatus APIに指定する対象フォルダ名。</param> 
        /// <returns>フォルダの創成日時。</returns>
        public static DateTime GetCreationTime(string path)
        {
            DateTime creationTime;

            ClientFileAccesserWrapper.FA_FileStatus fileStatus;
            ClientFileAccesserWrapper.FA_HRESULT ret 
                = ClientFileAccesserWrapper.FA_GetFileStatus(
                    path, out fileStatus);

            // Three outcomes: S_OK converts the native timestamp, FA_E_NOT_EXISTS returns a
            // sentinel, and any other code throws.
            if (ret == ClientFileAccesserWrapper.FA_HRESULT.S_OK)
            {
                creationTime = CommonConvert.ToDateTime(fileStatus.creationTime);
            }
            else if (ret == ClientFileAccesserWrapper.FA_HRESULT.FA_E_NOT_EXISTS)
            {
                DSS.FileOperationLib.Log.Logging.Info(
                    CLASS, "GetCreationTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                // MinValue marks a missing folder, so callers must test for it rather than catch
                // an exception.
                creationTime = DateTime.MinValue;
            }
            else
            {
                DSS.FileOperationLib.Log.Logging.Warn(
                    CLASS, "GetCreationTime"
                    , string.Format("ret = {0}", ret.ToString("G")));
                // The exception carries no message; the result code appears only in the Warn log
                // just above.
                throw new Exception();
            }

            return creationTime;
        }

        #endregion
    }
}
