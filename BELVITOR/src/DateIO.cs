using System;
using System.Globalization;

namespace BELVITOR
{
    /// <summary>
    /// Dates as the parts store them in files, messages and the database: format 1 is defaultDateTimeFormat
    /// (e.g. "2000-01-01 08:00:00"), format 2 is PATTERN_FULL_AS_STRING ("20000101080000").
    /// </summary>
    public sealed class DateIO
    {
        public const string PATTERN_FULL_AS_STRING = "yyyyMMddHHmmss";
        public const string defaultDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private DateIO()
        {
        }

        /// <summary>The current local time in format 1.</summary>
        public static string GetDateAsString1()
        {
            return DateTime.Now.ToString(defaultDateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>The given time in format 2.</summary>
        public static string GetDateAsString2(DateTime date)
        {
            return date.ToString(PATTERN_FULL_AS_STRING, CultureInfo.InvariantCulture);
        }

        /// <summary>Parses format 1 (or any invariant date and time text).</summary>
        public static DateTime ConvertStringtoDate1(string date)
        {
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        }

        /// <summary>Parses format 2; throws FormatException on any other text.</summary>
        public static DateTime ConvertStringtoDate2(string date)
        {
            return DateTime.ParseExact(date, PATTERN_FULL_AS_STRING, CultureInfo.InvariantCulture);
        }
    }
}
