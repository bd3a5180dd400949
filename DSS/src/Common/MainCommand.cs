namespace DSS.Common
{
    /// <summary>
    /// 実行前に状態を検証するコマンド
    /// </summary>
    public enum MainCommand
    {
        /// <summary>分割</summary>
        Split,
        /// <summary>連結</summary>
        Concat,
        /// <summary>作業指示の編集可否の判定</summary>
        JUDGE_INSTR_EDITTABLE,
    }
}
