namespace OptionManagement
{
    /// <summary>
    /// Kind of the last cloud login. Stored in the profile by name.
    /// </summary>
    public enum CloudUserType
    {
        None = 0,
        MINOZA_CLOUD,
        MY_MINOZA,
        Unknown,
        Author,
        Typist,
        Editor,
        IndividualUser,
    }
}
