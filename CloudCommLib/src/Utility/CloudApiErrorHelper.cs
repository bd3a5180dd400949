/*
 * Turns an exception from a cloud API call into a CloudError and also returns the HTTP status code
 * and the server's error code through out parameters. Input that is not an ApiException gives
 * OtherError with status -1 and an empty code. For an ApiException, the JSON error body is parsed
 * as ErrorResponse. When parsing succeeds, the status code picks a category and specific codes
 * refine it. When parsing fails, the result is ErrorRequestParameter with the status code but no
 * error code. Success is never returned.
 */
using System;
using CloudApi.Client;
using CloudApi.Model;
using Newtonsoft.Json;

namespace CloudCommLib.Utility
{
    /// <summary>
    /// CloudApiのエラー判定ヘルパー
    /// </summary>
    public class CloudApiErrorHelper
    {
        /// <summary>
        /// CloudApiの呼出しにおけて　CloudApi.Cient.ApiExceptionが発生したときに
        /// 呼出したAPIの例外に応じたエラー値をかえします。
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="statusCode"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static CloudError CheckCloudError(Exception exception, out int statusCode, out string errorCode)
        {
            // statusCode stays -1 only when the exception is not an ApiException.
            statusCode = -1;
            errorCode = string.Empty;
            CloudError error = CloudError.Success;

            if (exception is ApiException)
            {
                ApiException apiEx = exception as ApiException;
                ErrorResponse errRes = null;
                try
                {
                    // An empty body deserializes to null, and a null body throws, which the catch
                    // also turns into null, so both cases reach the else branch.
                    errRes = JsonConvert.DeserializeObject<ErrorResponse>(apiEx.ErrorContent);
                }
                catch
                {
                    // deserialize が失敗した場合は 
                    // statuscode　が!=200 それ以外の200番台はエラーではない。で判定しているのでnullにしておきます
                    errRes = null;
                }

                // Errorとなるapiであっても基本的にはエラーレスポンスは返却される。
                // なぜならばAPIサーバー側で不備がないAPIはErrorResponseで統一しているので★
                // そのためここに到達した場合はAPIの通信先もしくは、通信の途中でエラーが発生する
                // パターンが考えられるのでそのままエラー扱いとしている
                if (errRes != null)
                {

                    // #BEWEL-605(BEWEL-523)対応(OP-APP側で500系のエラー事象時の挙動に対応させる)
                    // http status cord in 500 AND errocode is != "E009999" の場合　ServerError扱いとする
                    statusCode = apiEx.ErrorCode;
                    errorCode = errRes.Code;
                    // Example: status 400 with code E010812 gives ErrorLicenseNotAssigned, while
                    // status 400 with an unlisted code stays ErrorRequestParameter.
                    switch (apiEx.ErrorCode)
                    {
                        case 400:
                            // The four code checks are separate ifs, but one code can match at
                            // most one of them, so their order does not change the result.
                            error = CloudError.ErrorRequestParameter;
                            // #BWEB-502変更箇所
                            // dictation-tasksSearchGET400               
                            if (errRes.Code == "E010603")
                            {
                                error = CloudError.ErrorDictationNotExist;
                            }
                            // #BEWB-528変更箇所（No.4-29 およびNo.4-31対応）
                            // dictation-tasksUploadPOST400               
                            if (errRes.Code == "E010812")
                            {
                                error = CloudError.ErrorLicenseNotAssigned;
                            }
                            // #BEWB-528変更箇所（No.4-29 およびNo.4-31対応）
                            // dictation-tasksUploadPOST400
                            if (errRes.Code == "E010504")
                            {
                                error = CloudError.ErrorAccountLocked;
                            }
                            // #BEWB-528変更箇所（No.4-29 およびNo.4-31対応）
                            // dictation-tasksUploadPOST400               
                            if (errRes.Code == "E010805")
                            {
                                error = CloudError.ErrorLicenseExpired;
                            }
                            break;
                        case 401:
                            // Codes in the list below make this ErrorTokenServer, the value
                            // IsLogin tests for; any other 401 code stays ErrorTokenClient.
                            error = CloudError.ErrorTokenClient;
                            if (errRes.Code == "E000101" || errRes.Code == "E000103" || errRes.Code == "E000104" || errRes.Code == "E000105" || errRes.Code == "E000106" || errRes.Code == "E000107" || errRes.Code == "E000108")
                            {
                                error = CloudError.ErrorTokenServer;
                            }
                            break;
                        case 500:
                            // Only E009999 turns a 500 into ErrorServerInternal.
                            error = CloudError.ErrorServer;
                            if (errRes.Code == "E009999")
                            {
                                error = CloudError.ErrorServerInternal;
                            }
                            break;

                        case 502:
                        case 503:
                            error = CloudError.ErrorServer;
                            break;

                        // Any status without its own case, including 4xx codes other than 400 and
                        // 401, maps to ErrorServer, the same as 502 and 503.
                        default:
                            error = CloudError.ErrorServer;
                            break;
                    }
                }
                else
                {
                    statusCode = apiEx.ErrorCode;
                    errorCode = string.Empty;

                    // Without a parsed body, every status, even 500, is reported as
                    // ErrorRequestParameter.
                    error = CloudError.ErrorRequestParameter;
                }
            }
            else
            {
                error = CloudError.OtherError;
            }

            return error;
        }
    }
}
