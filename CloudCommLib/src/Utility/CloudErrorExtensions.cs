namespace CloudCommLib.Utility
{
    /// <summary>
    /// CloudErrorException拡張メソッド
    /// 
    /// </summary>
    public static class CloudErrorExtensions
    {

        /// <summary>
        /// エラーかどうかを判断して、エラーであればtrue
        /// OtherError以外でエラーコードがあればtrue
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool IsCloudError(this CloudError error)
        {

            // Narrower than IsError: OtherError is excluded because it does not come from the
            // cloud API.
            return (error != CloudError.Success && error != CloudError.OtherError);
        }

        /// <summary>
        /// エラーかどうかを判断して、エラーであればtrue
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool IsError(this CloudError error)
        {
            return error != CloudError.Success;
        }

        /// <summary>
        /// 成功かどうか
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool IsSuccess(this CloudError error)
        {
            return error == CloudError.Success;
        }

        /// <summary>
        /// その他のエラーかどうか
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool IsOtherError(this CloudError error)
        {
            return error == CloudError.OtherError;
        }

        /// <summary>
        /// CloudApiにログイン
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool IsLogin(this CloudError error)
        {
            // True only for ErrorTokenServer; ErrorTokenClient does not count.
            return error == CloudError.ErrorTokenServer;
        }


    }
}
