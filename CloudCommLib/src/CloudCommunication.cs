/*
 * Holds one process-wide set of clients for the cloud REST API. GetInstance creates the single
 * instance, Initalize builds six API clients against a base path with a common X-Requested-With
 * header, and SetToken or the AccessToken property hands tokens to them. Initalize must run before
 * any token is set, because the token methods write into the clients it creates. ApiCallWrapper
 * and ApiCallWrapperAsync run an API call and, on an HTTP 401 ApiException, fetch a new access
 * token through the auth client, push it to the other clients and run the call once more.
 */
using System;
using System.Threading.Tasks;
using CloudApi.Api;
using CloudApi.Client;
using CloudApi.Model;
using SOLLATRA.GUIControlLib;
using Newtonsoft.Json;

namespace CloudCommLib
{
    /// <summary>
    /// CloudApiClient通信クラス
    /// </summary>
    public class CloudCommunication
    {

        /// <summary>
        /// Created on the first GetInstance call and then returned by every later call.
        /// </summary>
        private static CloudCommunication Instance = null;


        /// <summary>
        /// 認証時に取得したAccessToken
        /// アクセストークンはヘッダーに設定する
        /// 　Authorization: Bearer ＜アクセストークン＞
        /// </summary>
        string accessToken = null;

        /// <summary>
        /// 認証時に取得したRefreshToken
        /// ログイン時に取得で保持してアクセストークンが失効したときに再取得する。
        /// </summary>
        string refreshToken = null;


        //CloudApi CloudApiBase
        string basePath = null;

        public AuthApi AuthApi;
        public FilesApi FilesApi;
        public TasksApi TaskApi;
        public UsersApi UsersApi;
        /// <summary>
        /// 制限
        /// </summary>
        public NotificationApi NotificationApi;
        /// <summary>
        /// 測定情報
        /// </summary>
        public AccountsApi AccountsApi;

        /// <summary>
        /// Accepts a server certificate only when the platform reported no policy errors, so the
        /// callback adds no exceptions to standard validation.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }




        /// <summary>
        /// Private, so instances come only from GetInstance. The callback it sets on
        /// ServicePointManager is process-wide and so applies to every ServicePointManager-based
        /// HTTPS connection in the process, not only to these clients.
        /// </summary>
        CloudCommunication()
        {
            // SSL証明書関連の処理を行うコールバック
            // SSL証明書が改竄されていないかどうか確認するコールバックメソッドを登録する
            // 証明書にエラーがなければtrueを返却する。
            System.Net.ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;


        }




        public static CloudCommunication GetInstance()
        {

            if (Instance == null)
            {
                Instance = new CloudCommunication();
            }
            return Instance;
        }





        /// <summary>
        /// Resets both stored tokens to empty and replaces every client, so any token set earlier
        /// is lost and SetToken must be called again afterwards.
        /// </summary>
        public void Initalize(string basepath)
        {
            basePath = basepath;
            accessToken = string.Empty;
            refreshToken = string.Empty;

            // Every client gets the same X-Requested-With header. AuthApi is built from the field
            // and the others from the parameter, which hold the same value here.
            AuthApi = new CloudApi.Api.AuthApi(basePath);
            AuthApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
            FilesApi = new CloudApi.Api.FilesApi(basepath);
            FilesApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
            TaskApi = new CloudApi.Api.TasksApi(basepath);
            TaskApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
            UsersApi = new CloudApi.Api.UsersApi(basepath);
            UsersApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
            NotificationApi = new NotificationApi(basepath);
            NotificationApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
            AccountsApi = new AccountsApi(basepath);
            AccountsApi.Configuration.DefaultHeader.Add("X-Requested-With", "XMLHttpRequest");
        }

        /// <summary>
        /// API呼び出しに必要なアクセストークンを外から指定したいケースが出てくるので
        /// 外から文字列で更新できるようにするメソッド
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="refreshtoken"></param>
        public void SetToken(string accesstoken, string refreshtoken)
        {
            accessToken = accesstoken;
            refreshToken = refreshtoken;
            // トークンは各providerで取得のため、それぞれ同じアクセストークンに設定
            AuthApi.Configuration.AccessToken = refreshToken;
            // AuthApi has just been given the refresh token, while UpdateAccsessToken gives the
            // access token to the other five clients. AuthApi is the client the wrappers call to
            // obtain a new access token.
            UpdateAccsessToken(accessToken);
        }


        /// <summary>
        /// アクセストークン
        /// </summary>
        public string AccessToken
        {
            set
            {
                // The clients are updated before the field, so the getter returns the old value
                // until every client already carries the new one.
                UpdateAccsessToken(value);
                accessToken = value;
            }

            get
            {
                return accessToken;
            }
        }


        /// <summary>
        /// Covers the Files, Tasks, Users, Notification and Accounts clients but not AuthApi, which
        /// keeps the refresh token.
        /// </summary>
        private void UpdateAccsessToken(string accesstoken)
        {
            FilesApi.Configuration.AccessToken = accesstoken;
            TaskApi.Configuration.AccessToken = accesstoken;
            UsersApi.Configuration.AccessToken = accesstoken;
            NotificationApi.Configuration.AccessToken = accesstoken;
            AccountsApi.Configuration.AccessToken = accesstoken;
        }



        /// <summary>
        /// ApiCallの前に毎回呼び出す。
        /// ApiExceptionでErrorCode=401エラーを検出した場合自動的にリトライを行う。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action"></param>
        /// <returns></returns>
        public T ApiCallWrapper<T>(Func<T> action)
        {
            // On success the first call returns directly. A 401 ApiException is logged and falls
            // out of the catch to the refresh below, while any other ApiException or exception is
            // logged and rethrown. Because ApiException is caught first, the general catch only
            // sees other exception types.
            try
            {
                // 最初のAPI呼出し
                return action();
            }
            catch (ApiException ex)
            {
                if (ex.ErrorCode == 401)
                {
                    // status codeが401 の場合は認証エラーの可能性が高いので
                    // リトライ処理を行う。      
                    Log.Output(Log.LogType.Debug, "CloudCommunication", "ApiCallWrapper", "認証エラー→アクセストークンをリフレッシュ", ex);
                }
                else
                {
                    // 401以外の場合はリフレッシュして再取得する必要のないエラーなので
                    // そのまま,外に返す。
                    Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapper", "CloudApiのその他のエラー", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapper", "その他のエラー", ex);
                throw;
            }

            // アクセストークンのリフレッシュ　
            try
            {
                // A failed refresh rethrows its own exception, so the caller sees the refresh
                // error rather than the original 401.
                AccessTokenResponse rt = AuthApi.AccessToken();
                // アクセストークン更新
                AccessToken = rt.AccessToken;

            }
            catch (Exception ex)
            {
                // リフレッシュ失敗
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapper", "アクセストークンのリフレッシュに失敗", ex);
                // エラーは外に伝播
                throw;
            }



            // API再呼び出し
            // 駄目だったらしかたないので,外にそのまま返す
            try
            {
                // This second attempt is the last: a 401 here is logged and rethrown without
                // another refresh, so the wrapper never loops.
                return action();
            }
            catch (Exception ex)
            {
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapper", "CloudApiのエラー", ex);
                // エラーは外に伝播
                throw;
            }
        }



        /// <summary>
        /// ApiCallの前に毎回呼び出す。
        /// ApiExceptionでErrorCode=401エラーを検出した場合自動的にリトライを行う。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action"></param>
        /// <returns></returns>
        public async Task<T> ApiCallWrapperAsync<T>(Func<Task<T>> action)
        {
            // Follows the same three stages as ApiCallWrapper with the action awaited. The token
            // refresh between the stages is the same synchronous AuthApi.AccessToken call.
            try
            {
                // 最初のAPI呼出し
                return await action();
            }
            catch (ApiException ex)
            {
                if (ex.ErrorCode == 401)
                {
                    // status codeが401 の場合は認証エラーの可能性が高いので
                    // リトライ処理を行う。      
                    Log.Output(Log.LogType.Debug, "CloudCommunication", "ApiCallWrapperAsync", "認証エラー→アクセストークンをリフレッシュ", ex);
                }
                else
                {
                    // 401以外の場合はリフレッシュして再取得する必要のないエラーなので
                    // そのまま,外に返す。
                    Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapperAsync", "CloudApiのその他のエラー", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapperAsync", "その他のエラー", ex);
                throw;
            }

            // アクセストークンのリフレッシュ　

            try
            {
                // Assigning through the AccessToken property pushes the new token to the five
                // clients before the retry.
                AccessTokenResponse rt = AuthApi.AccessToken();
                // アクセストークン更新
                AccessToken = rt.AccessToken;

            }
            catch (Exception ex)
            {
                // リフレッシュ失敗
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapperAsync", "アクセストークンのリフレッシュに失敗", ex);
                // エラーは外に伝播
                throw;
            }


            // API再呼び出し
            // 駄目だったらしかたないので,外にそのまま返す
            try
            {
                // A failure here, including another 401, is logged and rethrown.
                return await action();
            }
            catch (Exception ex)
            {
                Log.Output(Log.LogType.Error, "CloudCommunication", "ApiCallWrapperAsync", "CloudApiのエラー", ex);
                // エラーは外に伝播
                throw;
            }
        }



    }
}
