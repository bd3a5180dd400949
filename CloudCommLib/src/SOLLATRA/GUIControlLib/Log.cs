namespace SOLLATRA.GUIControlLib
{
    /// <summary>
    /// DSS.GUIControlLib.Log under its SOLLATRA name.
    /// </summary>
    public class Log : DSS.GUIControlLib.Log
    {
    }
}
