using System;
using System.Globalization;

namespace OptionManagement
{
    /// <summary>
    /// The one text form of a date and time in option files ("yyyy/MM/dd HH:mm:ss", any culture).
    /// </summary>
    public static class DateTimeString
    {
        private const string cstrFormat = "yyyy'/'MM'/'dd' 'HH':'mm':'ss";

        /// <summary>The text form of the date and time.</summary>
        public static string GetString(DateTime dt)
        {
            return dt.ToString(cstrFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>The date and time of the text; DateTime.MinValue when it is not in the form.</summary>
        public static DateTime GetValue(string str)
        {
            DateTime dt;
            if (DateTime.TryParseExact(str, cstrFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                return dt;
            }
            return DateTime.MinValue;
        }
    }
}
