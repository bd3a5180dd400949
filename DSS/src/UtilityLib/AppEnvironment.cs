/*
 * Returns the computer name and user name of the running process, read from Environment on each
 * call.
 */
using System;

namespace DSS.UtilityLib
{
    /// <summary>
    /// 実行環境の情報
    /// </summary>
    public static class AppEnvironment
    {
        /// <summary>コンピュータ名</summary>
        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>ユーザ名</summary>
        public static string GetUserName()
        {
            return Environment.UserName;
        }
    }
}
