namespace DSS.FileOperationLib
{
    /// <summary>
    /// ファイルコピーの実行方法
    /// </summary>
    public enum CopyEffect
    {
        /// <summary>
        ///  ファイルをコピー
        /// </summary>
        EFFECT_COPY = 0x0,

        /// <summary>
        ///  ファイルを移動
        /// </summary>
        EFFECT_MOVE = 0x1,

        /// <summary>
        ///  コピー実行中
        /// </summary>
        EFFECT_NONE = 0x2
    }
}
