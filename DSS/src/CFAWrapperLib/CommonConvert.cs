/*
 * Converts between the native SYSTEMTIME struct and DateTime field by field, with no time-zone
 * adjustment in either direction.
 */
using System;

namespace DSS.CFAWrapperLib
{
    /// <summary>CFDの内部型を要素を.NET型に変換する共通クラス</summary>
    internal class CommonConvert
    {
        #region コンストラクター

        private CommonConvert()
        {
        }

        #endregion

        #region 変換

        /// <summary>
        /// The DateTime constructor validates each part and throws ArgumentOutOfRangeException for
        /// values such as month 0 or day 32; dayOfWeek is ignored, and the result has
        /// DateTimeKind.Unspecified.
        /// </summary>
        internal static DateTime ToDateTime(
            ClientFileAccesserWrapper.SYSTEMTIME systemTime)
        {
            return new DateTime(
                unchecked((int)systemTime.year)
                , unchecked((int)systemTime.month)
                , unchecked((int)systemTime.day)
                , unchecked((int)systemTime.hour)
                , unchecked((int)systemTime.minute)
                , unchecked((int)systemTime.second)
                , unchecked((int)systemTime.milliseconds)
                );
        }

        /// <summary>
        /// Year 1 to 9999 and the smaller parts all fit in ushort, so the unchecked casts lose
        /// nothing; DayOfWeek maps Sunday to 0 through Saturday to 6, and ticks below a millisecond
        /// are dropped.
        /// </summary>
        internal static ClientFileAccesserWrapper.SYSTEMTIME ToSYSTEMTIME(DateTime dateTime)
        {
            ClientFileAccesserWrapper.SYSTEMTIME time;
            time.year = unchecked((ushort)dateTime.Year);
            time.month = unchecked((ushort)dateTime.Month);
            time.day = unchecked((ushort)dateTime.Day);
            time.hour = unchecked((ushort)dateTime.Hour);
            time.minute = unchecked((ushort)dateTime.Minute);
            time.second = unchecked((ushort)dateTime.Second);
            time.milliseconds = unchecked((ushort)dateTime.Millisecond);
            time.dayOfWeek = unchecked((ushort)dateTime.DayOfWeek);

            return time;
        }


        #endregion
    }
}
