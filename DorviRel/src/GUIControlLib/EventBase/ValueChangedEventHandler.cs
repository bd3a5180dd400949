namespace DSS.GUIControlLib.EventBase
{
    /// <summary>
    /// A slider of the player (position, volume, speed, ...) has a new value.
    /// </summary>
    /// <param name="sender">the slider's owner</param>
    /// <param name="value">the new value</param>
    public delegate void ValueChangedEventHandler(object sender, int value);
}
