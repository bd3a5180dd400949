/*
 * Translates cloud failures between the UploadResult codes exchanged with the upload library and
 * the CloudError codes of the cloud client, and turns a CloudError into a three-line localized
 * message. Success and nine error kinds have explicit one-to-one cases in both directions; any
 * other value falls back to a generic error or to success, depending on the enum's IsError
 * extension. The UploadResult overload of GetCloudErrorString first converts its value, then
 * builds the message from Glossary string ids.
 */
using CloudCommLib.Utility;
using DSS.GUIResourceLib;
using DSS.UploadLib;
using System.Text;

namespace DorviRel.Utility
{
    /// <summary>
    /// CloudApi用アップロードサービスにてCloud通信エラー発生時のコード情報を各種Object（DSS_Upload、Cloud_Api、アップロードマネージャー）で遣り取りする為の変換クラス
    /// </summary>
    public class CloudApiErrorMessageHelper
    {
        /// <summary>
        /// 用途が同一なため、DSS_Upload用UploadResultからCloudErrorへの変換を実施したうえで、メッセージ生成メソッドにデータ連携する
        /// </summary>
        public static string GetCloudErrorString(bool isUpload, UploadResult result, int statusCode, string errorCode)
        {
            // Values without an explicit case become CloudError.Other or Success, neither of which
            // has a message, so they yield an empty string.
            CloudError cloudError = ConvertUploadResultToCloudError(result);
            return GetCloudErrorString(isUpload, cloudError, statusCode, errorCode);
        }

        /// <summary>
        /// CloudErrorに応じたメッセージを作成し返却します
        /// </summary>
        /// <param name="isUpload"></param>
        /// <param name="cloudError"></param>
        /// <param name="statusCode"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static string GetCloudErrorString(bool isUpload, CloudError cloudError, int statusCode, string errorCode)
        {
            // -1 means no message; every listed case sets both ids to positive Glossary ids, so
            // the later check only tests whether a case matched.
            int errorContent = -1;
            int errorSolution = -1;
            switch (cloudError)
            {
                case CloudError.NotAllowedIpOrNetwork:
                    errorContent = 3058;
                    errorSolution = 3056;
                    break;
                case CloudError.CertificateInformationIsIncorrect:
                    errorContent = 3058;
                    // Certificate, user and URL errors pick a different solution text when
                    // isUpload is true: 3064, 3065 and 3066 instead of 3061, 3062 and 3063.
                    errorSolution = isUpload ? 3064 : 3061;
                    break;
                case CloudError.UserInformationIsIncorrect:
                    errorContent = 3059;
                    errorSolution = isUpload ? 3065 : 3062;
                    break;
                case CloudError.ServerUrlIncorrect:
                    errorContent = 3058;
                    errorSolution = isUpload ? 3066 : 3063;
                    break;
                case CloudError.ErrorOccurs:
                    {
                        errorContent = 3060;
                        errorSolution = 3072;
                    }
                    break;
                case CloudError.NotFound:
                    {
                        errorContent = 3067;
                        errorSolution = 3069;
                    }
                    break;
                case CloudError.ResourceConflict:
                    {
                        errorContent = 3068;
                        errorSolution = 3072;
                    }
                    break;
                // Unauthorized and BadReq produce the same message.
                case CloudError.Unauthorized:
                case CloudError.BadReq:
                    {
                        errorContent = 3055;
                        errorSolution = 3072;
                    }
                    break;
                // Success, Other and any value not listed leave both ids at -1, giving an empty
                // string.
                default:
                    break;
            }

            StringBuilder sb = new StringBuilder();
            // The output is the content text, a newline, the solution text, a newline, then
            // Glossary text 3057 formatted with statusCode as argument {0} and errorCode as
            // argument {1}.
            if (errorContent > 0 && errorSolution > 0)
            {
                // エラー内容
                sb.Append(Glossary.GetString(errorContent));
                sb.Append("\n");
                // 対処
                sb.Append(Glossary.GetString(errorSolution));
                sb.Append("\n");
                // エラー内容番号（ステータスコード、エラーコード）
                sb.Append(string.Format(Glossary.GetString(3057), statusCode, errorCode));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 現行のDSS_UploadへのUploadResult返却をそのまま継続しつつ、DSS_UploadからCloudError返却対応まで行うスコープを絞り込んでいるので、個別対応を実施する
        /// </summary>
        public static UploadResult ConvertCloudErrorToUploadResult(CloudError cloudError)
        {
            UploadResult uploadRes = UploadResult.Success;

            switch (cloudError)
            {
                case CloudError.Success:
                    uploadRes = UploadResult.Success;
                    break;
                case CloudError.NotAllowedIpOrNetwork:
                    uploadRes = UploadResult.CloudNotAllowedNetwork;
                    break;
                case CloudError.CertificateInformationIsIncorrect:
                    uploadRes = UploadResult.CloudInvalidCert;
                    break;
                case CloudError.UserInformationIsIncorrect:
                    uploadRes = UploadResult.CloudInvalidUser;
                    break;
                case CloudError.ServerUrlIncorrect:
                    uploadRes = UploadResult.CloudUrlError;
                    break;
                case CloudError.ErrorOccurs:
                    uploadRes = UploadResult.CloudServerError;
                    break;
                case CloudError.NotFound:
                    uploadRes = UploadResult.CloudNotFound;
                    break;
                case CloudError.ResourceConflict:
                    uploadRes = UploadResult.CloudResourceConflict;
                    break;
                case CloudError.Unauthorized:
                    uploadRes = UploadResult.CloudUnauthorized;
                    break;
                case CloudError.BadReq:
                    uploadRes = UploadResult.CloudBadRequest;
                    break;
                default:
                    // 上記以外の値が入っているケースはエラー有無で判定
                    if (CloudErrorExtensions.IsError(cloudError))
                    {
                        // Values outside the explicit cases, such as CloudError.Other, become the
                        // generic CloudUploadError when IsError reports an error, and Success
                        // otherwise.
                        uploadRes = UploadResult.CloudUploadError;
                    }
                    else
                    {
                        uploadRes = UploadResult.Success;
                    }
                    break;
            }
            return uploadRes;
        }

        /// <summary>
        /// 現行のDSS_UploadへのUploadResult返却をそのまま継続しつつ、DSS_UploadからCloudError返却対応まで行うスコープを絞り込んでいるので、個別対応を実施する
        /// </summary>
        public static CloudError ConvertUploadResultToCloudError(UploadResult result)
        {
            // Inverse of ConvertCloudErrorToUploadResult for the explicit cases, so those values
            // survive a round trip unchanged; any other error result collapses to
            // CloudError.Other, which loses the original UploadResult.
            CloudError cloudError = CloudError.Success;

            switch (result)
            {
                case UploadResult.Success:
                    cloudError = CloudError.Success;
                    break;
                case UploadResult.CloudNotAllowedNetwork:
                    cloudError = CloudError.NotAllowedIpOrNetwork;
                    break;
                case UploadResult.CloudInvalidCert:
                    cloudError = CloudError.CertificateInformationIsIncorrect;
                    break;
                case UploadResult.CloudInvalidUser:
                    cloudError = CloudError.UserInformationIsIncorrect;
                    break;
                case UploadResult.CloudUrlError:
                    cloudError = CloudError.ServerUrlIncorrect;
                    break;
                case UploadResult.CloudServerError:
                    cloudError = CloudError.ErrorOccurs;
                    break;
                case UploadResult.CloudNotFound:
                    cloudError = CloudError.NotFound;
                    break;
                case UploadResult.CloudResourceConflict:
                    cloudError = CloudError.ResourceConflict;
                    break;
                case UploadResult.CloudUnauthorized:
                    cloudError = CloudError.Unauthorized;
                    break;
                case UploadResult.CloudBadRequest:
                    cloudError = CloudError.BadReq;
                    break;
                default:
                    // 上記以外の値が入っているケースはエラー有無で判定
                    if (UploadResultExtensions.IsError(result))
                    {
                        cloudError = CloudError.Other;
                    }
                    else
                    {
                        cloudError = CloudError.Success;
                    }
                    break;
            }
            return cloudError;
        }
    }
}
