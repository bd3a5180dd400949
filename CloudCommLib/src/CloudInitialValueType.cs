namespace CloudCommLib
{
    /// <summary>
    /// 検索条件初期値種別
    /// </summary>
    public enum CloudInitialValueType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        Unfedine,

        /// <summary>
        /// 空白
        /// </summary>
        Blank,

        /// <summary>
        /// 規定値
        /// </summary>
        Default,

        /// <summary>
        /// 前回入力値
        /// </summary>
        LastInputValue
    }
}
