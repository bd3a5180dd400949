namespace DSS.CommonGUILib
{
    /// <summary>
    /// 文字列チェックの結果
    /// </summary>
    public class StringCheckResult
    {
        /// <summary>
        /// チェック後の文字列
        /// </summary>
        public string resultCheckStr;
    }

    /// <summary>
    /// 文字列チェック
    /// </summary>
    public static class StringCheck
    {
        /// <summary>
        /// オプション項目の値として使えない文字 (control characters such as line breaks and tabs)
        /// を除いた文字列を返す。
        /// </summary>
        /// <param name="value">チェックする文字列</param>
        /// <param name="start">チェックを始める位置</param>
        /// <param name="length">チェックする長さ</param>
        /// <returns>チェック結果</returns>
        public static StringCheckResult CheckOptionValueString(string value, int start, int length)
        {
            var builder = new System.Text.StringBuilder(length);
            foreach (char c in value.Substring(start, length))
            {
                if (!char.IsControl(c))
                {
                    builder.Append(c);
                }
            }
            return new StringCheckResult { resultCheckStr = builder.ToString() };
        }
    }
}
