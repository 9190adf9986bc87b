using System;
using System.Security.Cryptography;
using System.Text;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Text helpers: epoch times, hashes, number tests and display forms.</summary>
    public static class StringUtils
    {
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const int DISPLAY_PATH_MAX = 60;

        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static long toEPOCHTimeTime(DateTime date)
        {
            return (long)(date.ToUniversalTime() - EPOCH).TotalSeconds;
        }

        /// <summary>Local time of epoch seconds.</summary>
        public static DateTime fromEPOCHTime(long seconds)
        {
            return EPOCH.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>Local time of epoch milliseconds.</summary>
        public static DateTime fromEPOCHTimeMS(long milliseconds)
        {
            return EPOCH.AddMilliseconds(milliseconds).ToLocalTime();
        }

        /// <summary>Lower-case hex MD5 of the text's UTF-8 bytes.</summary>
        public static string createMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>True for a non-empty run of digits.</summary>
        public static bool isNumeric(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>A path short enough for a progress line: long ones keep their start and end.</summary>
        public static string displayPath(string path)
        {
            if (path == null || path.Length <= DISPLAY_PATH_MAX)
            {
                return path ?? "";
            }
            return path.Substring(0, 25) + "..." + path.Substring(path.Length - (DISPLAY_PATH_MAX - 28));
        }

        /// <summary>
        /// A span in its largest whole unit, e.g. "3 days"; with ago, "3 days ago". Under a minute
        /// reads "less than a minute"; a negative span counts as none.
        /// </summary>
        public static string FormatTimeSpanDisplay(TimeSpan span, bool ago)
        {
            string text;
            if (span.TotalDays >= 1) text = plural((int)span.TotalDays, "day");
            else if (span.TotalHours >= 1) text = plural((int)span.TotalHours, "hour");
            else if (span.TotalMinutes >= 1) text = plural((int)span.TotalMinutes, "minute");
            else return "less than a minute" + (ago ? " ago" : "");
            return ago ? text + " ago" : text;
        }

        private static string plural(int count, string unit)
        {
            return count + " " + unit + (count == 1 ? "" : "s");
        }
    }
}
