namespace RichTextFormat.Log
{
    /// <summary>
    /// The RTF parser's log: DSS.GUIControlLib.Log under this name.
    /// </summary>
    public class VRLog : DSS.GUIControlLib.Log
    {
    }
}
