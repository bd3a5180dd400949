namespace DSS.DssFormat
{
    /// <summary>Whether the file is booked for automatic speech recognition.</summary>
    public enum SpeechRecognitionResvMode
    {
        No = 0,
        Yes = 1,
    }
}
