namespace CloudCommLib
{
    /// <summary>
    /// CloudCommLib assembly内部定数定義
    /// </summary>
    class InternalConst
    {

        // ローカルファイルに保存したログイン情報Xmlファイル名
        public const string LoninInfoXmlFileName = "login_info.xml";
        /// <summary>
        /// Constant names in this class are used as they stand; callers refer to them by these
        /// exact names.
        /// </summary>
        public const string PlaybackInfoXmlFileName = "playback_info.xml";

        /// <summary>
        /// カスタムURIスキーム
        /// 
        /// カスタムURIスキーム登録method
        /// 　　　レジストリ反映
        /// 　　　　　reg import DesktopAppScheme.reg
        /// </summary>
        public const string DesktopAppSchemeName = "dorvetro-desktopapp:";

        /// <summary>
        /// ログインコマンド文字列
        /// 
        /// ログイン情報
        /// ・ アクセストークン
        ///   ・パラメータ名：accessToken  文字列のみ、空白不可
        /// ・ リフレッシュトークン
        ///   パラメータ名：refreshToken  文字列のみ、空白不可
        /// ・ 言語ID
        ///   パラメータ名：language  文字列のみ、空白不可
        /// 
        /// コマンド例
        /// dorvetro-desktopapp:login?accessToken=DJSKFRI41LKJOI$djsfir1rklfjksd093RKFLSKDFJSKFJ&refreshToken=ABCDEUIDJSKFRI41L1243SKDFJSKFJ1&language=en
        /// </summary>
        public const string LoginCommand = "login?";

        /// アクセストークンパラメータ名
        public const string AccessTokenParam = "accessToken=";
        /// リフレッシュトークンパラメータ名
        public const string RefreshTokenParam = "refreshToken=";
        /// 言語ID
        public const string LanguageParam = "language=";
        /// 英語ID
        public const string LanguageIdEnglish = "en";
        /// フランス語ID
        public const string LanguageIdFrench = "fr";
        /// ドイツ語
        public const string LanguageIdGerman = "de";
        /// スペイン語
        public const string LanguageIdSpanish = "es";


        /// <summary>
        /// 再生コマンド
        /// 
        /// 再生情報
        /// ・音声ID
        ///   ・パラメータ名：audioId     文字列のみ、空白不可
        /// 
        /// コマンド例：
        /// dorvetro-desktopapp:playback?audioId=XOFHSEUIOrjksufuurwrwuFEIRJRSIFS
        /// 
        /// </summary>
        public const string PlaybackCommand = "playback?";
        /// 音声IDパラメータ名
        public const string AudioIdParam = "audioId=";

        /// パラメータ区切り文字
        public const string ParamDelimiter = "&";
    }
}
