using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine's settings, kept across runs in one JSON file under the user's local
    /// application data. Every value is stored as text: numbers and booleans in invariant form,
    /// dates in round-trip form; an encrypted value is the StringCrypt.es text of the value.
    /// </summary>
    public static class Settings
    {
        private static readonly object fileLock = new object();

        public static string SettingsFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlraVia", "settings.json");
            }
        }

        private static Dictionary<string, string> load()
        {
            string path = SettingsFilePath;
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            return new Dictionary<string, string>(values ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
        }

        private static void save(Dictionary<string, string> values)
        {
            string path = SettingsFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temp, path);
        }

        /// <summary>The stored text, or "" when the setting is missing.</summary>
        public static string getSettingString(string name)
        {
            lock (fileLock)
            {
                string value;
                return load().TryGetValue(name, out value) && value != null ? value : "";
            }
        }

        public static bool getSettingBool(string name)
        {
            string value = getSettingString(name).Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static int getSettingInt32(string name)
        {
            int value;
            return int.TryParse(getSettingString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static long getSettingInt64(string name)
        {
            long value;
            return long.TryParse(getSettingString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// DateTime.MinValue when missing or unreadable. A whole number is read as epoch seconds
        /// (as StringUtils.toEPOCHTimeTime writes it); other text as a date.
        /// </summary>
        public static DateTime getSettingDateTime(string name)
        {
            string value = getSettingString(name).Trim();
            long seconds;
            DateTime date;
            if (value.Length == 0)
            {
                return DateTime.MinValue;
            }
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
            {
                return StringUtils.fromEPOCHTime(seconds);
            }
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
            {
                return date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;
            }
            return DateTime.MinValue;
        }

        public static void setSetting(string name, object value)
        {
            string text;
            if (value == null)
            {
                text = "";
            }
            else if (value is DateTime)
            {
                text = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            else if (value is IFormattable)
            {
                text = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            else
            {
                text = value.ToString();
            }
            lock (fileLock)
            {
                Dictionary<string, string> values = load();
                values[name] = text;
                save(values);
            }
        }

        public static void deleteSetting(string name)
        {
            lock (fileLock)
            {
                Dictionary<string, string> values = load();
                if (values.Remove(name))
                {
                    save(values);
                }
            }
        }

        public static void setSettingEncrypted(string name, string value)
        {
            setSetting(name, StringCrypt.es(value));
        }

        /// <summary>The decrypted text, or "" when the setting is missing or does not decrypt.</summary>
        public static object getSettingDecrypted(string name)
        {
            string value = getSettingString(name);
            return value.Length == 0 ? "" : StringCrypt.ds(value);
        }

        public static class Antivirus
        {
            public static bool Antivirus_RealTimeProtection
            {
                get { return getSettingBool("Antivirus_RealTimeProtection"); }
            }
        }
    }

    /// <summary>Names of the program's own settings.</summary>
    public static class MainSettings
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        public const string LAST_REPORTED_INFECTIONS = "LAST_REPORTED_INFECTIONS";
        public const string LANGUAGE_WAS_SET = "LANGUAGE_WAS_SET";
        public const string EVENT_TOKEN_RELOCATED = "EVENT_TOKEN_RELOCATED";
        public const string DAILY_SCAN_REQUEST_NOTIFY_USER = "DAILY_SCAN_REQUEST_NOTIFY_USER";
    }

    /// <summary>Language codes of the upgrade page: the generic English code replaces the download one.</summary>
    public static class MainConfiguration
    {
        public const string LANGUAGE_CODE_ENGLISH_DOWNLOAD_UPGRADE = "en-us";
        public const string LANGUAGE_CODE_ENGLISH_NO_DOWNLOAD_UPGRADE = "en";
    }
}
