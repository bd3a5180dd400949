using System.Linq;

namespace DSS.CommonGUILib
{
    /// <summary>
    /// Checks of text entered for a recorder.
    /// </summary>
    public static class StringCheck
    {
        /// <summary>
        /// The result of a check.
        /// </summary>
        public class StringCheckResult
        {
            /// <summary>
            /// The text with the characters that failed the check removed.
            /// </summary>
            public string resultCheckStr;
        }

        /// <summary>
        /// Checks part of an option item value (job data) for the recorder, which shows printable ASCII
        /// characters only: the others are removed.
        /// </summary>
        /// <param name="value">text</param>
        /// <param name="startIndex">first character checked</param>
        /// <param name="length">number of characters checked</param>
        public static StringCheckResult CheckOptionValueString(string value, int startIndex, int length)
        {
            return new StringCheckResult
            {
                resultCheckStr = new string(value.Substring(startIndex, length).Where(c => c >= 0x20 && c <= 0x7E).ToArray()),
            };
        }
    }
}
