using DSS.WorkflowLib;

namespace DSS.GUIControlLib.Utility.DesktopApp
{
    /// <summary>
    /// The speech recognition language for automatic transcription.
    /// </summary>
    public static class SRLanguageManager
    {
        /// <summary>
        /// Gets the recognition language that goes with the application's language (ENU, FRA,
        /// DEU or ESP); English for any other.
        /// </summary>
        /// <returns>language tag, e.g. "en-US"</returns>
        public static string GetSelectedLanguage()
        {
            switch (CommonData.DefaultLanguage)
            {
                case "FRA":
                    return "fr-FR";
                case "DEU":
                    return "de-DE";
                case "ESP":
                    return "es-ES";
                default:
                    return "en-US";
            }
        }
    }
}
