namespace DSS.GUIControlLib.TimeDomain
{
    /// <summary>
    /// Unit of the scale marks on the player's position bar.
    /// </summary>
    public enum enumScale
    {
        Second,
        Minute,
        Hour,
    }
}
