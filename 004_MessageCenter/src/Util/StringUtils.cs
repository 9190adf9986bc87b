/*
 * Hand-built JSON helpers for the event classes, plus a conversion to Unix seconds.
 */
using System;
using System.Text;

namespace MessageCenter.Util {
    internal sealed class StringUtils {
        /// <summary>
        /// Null or empty values add nothing, not even the key; each pair ends with a comma that the
        /// caller strips. Keys are written without escaping.
        /// </summary>
        internal static void AppendJSONKeyValue(StringBuilder json, string key, string value, int maxLength) {
            if(!String.IsNullOrEmpty(value)) {
                json.Append("\"" + key + "\":");
                json.Append("\"" + Trim(CleanJSONString(value), maxLength) + "\",");
            }
        }

        private static string Trim(string value, int maxLength) {
            if(value == null)
                return "";
            if(maxLength <= 0)
                return value;

            // Truncation can split an escape: cleaned text of a, b and two backslashes cut to 3
            // characters ends in one backslash, an odd count, so it is dropped to leave "ab".
            string trimmed = TrimString(value, maxLength, "");
            int slashes = 0;
            while(slashes < trimmed.Length && trimmed[trimmed.Length - 1 - slashes] == '\\')
                slashes++;
            if(slashes % 2 == 1)
                trimmed = trimmed.Substring(0, trimmed.Length - 1);
            return trimmed;
        }
        private static string CleanJSONString(string value) {
            if(value == null)
                return "";

            // Double quotes are removed, not escaped. Backslashes are doubled first so the escapes
            // added by later steps stay single, and CRLF is handled before a lone CR so it becomes
            // one \n rather than two.
            return value
                .Replace("\"", "")
                .Replace(@"\", @"\\")
                .Replace("\r\n", @"\n")
                .Replace("\r", @"\n")
                .Replace("\n", @"\n")
                .Replace("\t", @"\t")
                .Replace("\b", @"\b")
                .Replace("\f", @"\f");
        }

        internal static long ToEPOCHTimeTime(DateTime date) {
            DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Convert.ToInt64 rounds the fractional seconds to the nearest whole second instead of
            // truncating them.
            return Convert.ToInt64((date - Jan1st1970).TotalSeconds);
        }

        private static string TrimString(string String, int Length, string TrimEnding) {
            string r_String = String;
            try {
                if(String.Length > Length)
                    r_String = String.Substring(0, Length) + TrimEnding;
            } catch { }
            return r_String;
        }
    }
}
