namespace DSS.DictationLib
{
    /// <summary>
    /// デバイスに設定されたワークタイプ
    /// </summary>
    public class WorkType
    {
    }
}
