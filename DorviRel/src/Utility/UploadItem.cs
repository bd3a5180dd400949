/*
 * Bundles one upload: the temporary files before zipping, the zip they go into, and the request
 * sent to the finish API.
 */
using System.Collections.Generic;

using CloudApi.Model;

namespace DorviRel.Utility
{

    public class UploadItem
    {
        /// <summary>
        /// zip前ファイルリスト（テンポラリファイル）
        /// </summary>
        public List<string> UploadFiles { get; set; }

        /// <summary>
        /// ZIP格納先
        /// </summary>
        public string UploadZipFile { get; set; }

        /// <summary>
        /// 転記終了APIパラメータ
        /// </summary>
        public AudioUploadFinishedRequest Params { get; set; }
    }
}
