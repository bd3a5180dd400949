namespace SOLLATRA.FileOperationLib.Log
{
    /// <summary>
    /// DSS.FileOperationLib.Log.Logging under its SOLLATRA name.
    /// </summary>
    public class Logging : DSS.FileOperationLib.Log.Logging
    {
    }
}
