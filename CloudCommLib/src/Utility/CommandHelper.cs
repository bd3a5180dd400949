/*
 * Classifies and parses the process command line, where element 0 is taken as the executable and
 * element 1 as the argument. GetCommandType picks a CommandType from the argument count and, for a
 * single argument that begins with the custom URI scheme, from the command prefix after the
 * scheme. AnalyzeCloudCommand then turns a login or playback URI into a LoginInfo or PlaybackInfo.
 * Parsing splits the query part on & and matches parameter-name prefixes. It returns null when the
 * shape is wrong or a required value is missing or blank.
 */
using CloudCommLib.Model;
using System;

namespace CloudCommLib.Utility
{
    /// <summary>
    /// コマンドラインヘルパー
    /// Commandは２つのタイプがあります。
    /// カスタムURIスキームを利用したブラウザ連携Command
    /// 通常の実行ファイルパスを含んだCommandです。
    /// ※Open MobileとCloudに対応するため引数１までが実行ファイル
    /// であるとしてCommandを判断する。
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// CommandTypeを調査する。
        /// </summary>
        /// <param name="commandLines"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(string[] commandLines)
        {
            // 引数が１つしかない場合
            if (commandLines.Length <= 1)
            {
                // Returned when only the executable is present or the array is empty.
                return CommandType.NonOptions;
            }

            // Two or more arguments after the executable are treated as local playback without
            // being inspected.
            if (commandLines.Length > 2)
            {
                return CommandType.PlaybackLocal;
            }
            // Prefix checks are case-sensitive, so a scheme in other casing falls to PlaybackLocal
            // and a command in other casing to Unknown.
            if (commandLines[1].StartsWith(InternalConst.DesktopAppSchemeName))
            {
                string command = commandLines[1].Substring(InternalConst.DesktopAppSchemeName.Length);

                if (command.StartsWith(InternalConst.LoginCommand))
                {
                    return CommandType.LoginInfo;
                }
                else if (command.StartsWith(InternalConst.PlaybackCommand))
                {
                    return CommandType.PlaybackCloud;
                }
                else
                {
                    return CommandType.Unknown;
                }
            }
            else
            {
                // A single argument outside the scheme, such as a file path, means local playback.
                return CommandType.PlaybackLocal;
            }

        }

        /// <summary>
        /// Commandを解析する。
        /// </summary>
        /// <param name="commandLines"></param>
        public static ICloudCommand AnalyzeCloudCommand(string[] commandLines)
        {
            // Needs at least two elements, since element 1 is read directly. Arrays for which
            // GetCommandType returned LoginInfo or PlaybackCloud always have that shape.
            if (commandLines.Length > 2)
            {
                return null;
            }
            if (commandLines[1].StartsWith(InternalConst.DesktopAppSchemeName))
            {
                string command = commandLines[1].Substring(InternalConst.DesktopAppSchemeName.Length);

                if (command.StartsWith(InternalConst.LoginCommand))
                {
                    string loginParam = command.Substring(InternalConst.LoginCommand.Length);

                    
                    // Example: the scheme followed by
                    // login?accessToken=a&refreshToken=b&language=en leaves
                    // accessToken=a&refreshToken=b&language=en to be parsed.
                    return AnalyzeLoginCommand(new LoginInfo { CommandType = CommandType.LoginInfo, Command = InternalConst.LoginCommand }, loginParam);
                }
                else if (command.StartsWith(InternalConst.PlaybackCommand))
                {
                    string playbackParam = command.Substring(InternalConst.PlaybackCommand.Length);

                    return AnalyzePlaybackCommand(new PlaybackInfo { CommandType = CommandType.PlaybackCloud, Command = InternalConst.PlaybackCommand }, playbackParam);

                }

            }

            // Unknown commands and arguments outside the scheme both yield null, the same as a
            // failed parse.
            return null;
        }

        /// <summary>
        /// Loginコマンドを解析
        /// </summary>
        /// <param name="loginInfo"></param>
        /// <param name="paramString"></param>
        private static ICloudCommand AnalyzeLoginCommand(LoginInfo loginInfo, string paramString)
        {

            // Values are taken verbatim, without URL decoding, and a value containing & is cut at
            // that character. A repeated parameter overwrites the earlier one, and unknown
            // parameters are ignored.
            var splitParam = paramString.Split(new string[] { InternalConst.ParamDelimiter }, StringSplitOptions.None);


            foreach (string param in splitParam)
            {
                if (param.StartsWith(InternalConst.AccessTokenParam))
                {
                    string para = param.Substring(InternalConst.AccessTokenParam.Length);
                    loginInfo.AccessToken = para;
                }
                if (param.StartsWith(InternalConst.RefreshTokenParam))
                {
                    string para = param.Substring(InternalConst.RefreshTokenParam.Length);
                    loginInfo.RefreshToken = para;
                }
                if (param.StartsWith(InternalConst.LanguageParam))
                {
                    string para = param.Substring(InternalConst.LanguageParam.Length);
                    loginInfo.Language = para;
                }

            }

            // All three values are required, and any missing or whitespace-only value makes the
            // whole login command invalid.
            if (string.IsNullOrWhiteSpace(loginInfo.AccessToken) || string.IsNullOrWhiteSpace(loginInfo.RefreshToken) || string.IsNullOrWhiteSpace(loginInfo.Language))
            {
                return null;
            }

            return loginInfo;
        }



        /// <summary>
        /// Playbackコマンドを解析
        /// </summary>
        /// <param name="playbackInfo"></param>
        /// <param name="paramString"></param>
        private static ICloudCommand AnalyzePlaybackCommand(PlaybackInfo playbackInfo, string paramString)
        {
            var splitParam = paramString.Split(new string[] { InternalConst.ParamDelimiter }, StringSplitOptions.None);

            foreach (string param in splitParam)
            {
                if (param.StartsWith(InternalConst.AudioIdParam))
                {
                    string para = param.Substring(InternalConst.AudioIdParam.Length);
                    playbackInfo.AudioId = para;
                }

            }

            // An empty audioId, as in audioId=&x=1, returns null just as a missing one does.
            if (string.IsNullOrWhiteSpace(playbackInfo.AudioId))
            {
                return null;
            }

            return playbackInfo;
        }


    }
}
