using System;
using System.Globalization;
using System.Security;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    /// <summary>
    /// Registry reads and writes on a hive and a sub-key path. Reads never throw for a missing
    /// key or value; writes report failure (such as no access) by returning false.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>A key path may start with a hive name (HKEY_…\): it is dropped, the hive is given.</summary>
        private static string subKeyPath(string key)
        {
            if (key != null && key.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase))
            {
                int separator = key.IndexOf('\\');
                return separator < 0 ? "" : key.Substring(separator + 1);
            }
            return key ?? "";
        }

        private static object getValue(RegistryKey hive, string key, string name)
        {
            try
            {
                using (RegistryKey subKey = hive.OpenSubKey(subKeyPath(key), false))
                {
                    return subKey == null ? null : subKey.GetValue(name);
                }
            }
            catch (SecurityException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// The value as text ("" when missing): numbers in invariant form, so a DWORD reads back
        /// as its digits; multi-strings joined by newlines; binary as hex.
        /// </summary>
        public static string GetRegistryValue(RegistryKey hive, string key, string name)
        {
            object value = getValue(hive, key, name);
            if (value == null)
            {
                return "";
            }
            if (value is string[])
            {
                return string.Join("\n", (string[])value);
            }
            if (value is byte[])
            {
                return BitConverter.ToString((byte[])value).Replace("-", "");
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The program's own key, where the short forms below read and write its named values.</summary>
        public const string PRODUCT_KEY = "SOFTWARE\\AlraVia";

        public static string GetRegValue(string name)
        {
            return GetRegistryValue(Registry.LocalMachine, PRODUCT_KEY, name);
        }

        public static bool SetRegValue(string name, object value)
        {
            return SetRegistryValue(Registry.LocalMachine, PRODUCT_KEY, name, value);
        }

        public static bool DeleteRegValue(string name)
        {
            return DeleteRegistryValue(Registry.LocalMachine, PRODUCT_KEY, name);
        }

        /// <summary>The raw value, or null.</summary>
        public static object getContent(RegistryKey hive, string key, string name)
        {
            return getValue(hive, key, name);
        }

        public static bool RegistryKeyExists(RegistryKey hive, string key)
        {
            try
            {
                using (RegistryKey subKey = hive.OpenSubKey(subKeyPath(key), false))
                {
                    return subKey != null;
                }
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        public static bool RegistryValueExists(RegistryKey hive, string key, string name)
        {
            return getValue(hive, key, name) != null;
        }

        /// <summary>Value names under the key; empty when the key is missing.</summary>
        public static string[] EnumRegistryValueNames(RegistryKey hive, string key)
        {
            try
            {
                using (RegistryKey subKey = hive.OpenSubKey(subKeyPath(key), false))
                {
                    return subKey == null ? new string[0] : subKey.GetValueNames();
                }
            }
            catch (SecurityException)
            {
                return new string[0];
            }
        }

        /// <summary>Sub-key names under the key; empty when the key is missing.</summary>
        public static string[] EnumRegistryKeyNames(RegistryKey hive, string key)
        {
            try
            {
                using (RegistryKey subKey = hive.OpenSubKey(subKeyPath(key), false))
                {
                    return subKey == null ? new string[0] : subKey.GetSubKeyNames();
                }
            }
            catch (SecurityException)
            {
                return new string[0];
            }
        }

        /// <summary>Writes the value, creating the key; an int is a DWORD, a long a QWORD.</summary>
        public static bool SetRegistryValue(RegistryKey hive, string key, string name, object value)
        {
            return SetRegistryValue(hive, key, name, value, value is int ? RegistryValueKind.DWord : value is long ? RegistryValueKind.QWord : RegistryValueKind.Unknown);
        }

        public static bool SetRegistryValue(RegistryKey hive, string key, string name, object value, RegistryValueKind kind)
        {
            try
            {
                using (RegistryKey subKey = hive.CreateSubKey(subKeyPath(key)))
                {
                    if (subKey == null)
                    {
                        return false;
                    }
                    if (kind == RegistryValueKind.Unknown)
                    {
                        subKey.SetValue(name, value);
                    }
                    else
                    {
                        subKey.SetValue(name, value, kind);
                    }
                    return true;
                }
            }
            catch (Exception error) when (error is SecurityException || error is UnauthorizedAccessException || error is System.IO.IOException)
            {
                return false;
            }
        }

        public static void setContent(RegistryKey hive, string key, string name, object value, RegistryValueKind kind)
        {
            SetRegistryValue(hive, key, name, value, kind);
        }

        public static bool DeleteRegistryValue(RegistryKey hive, string key, string name)
        {
            try
            {
                using (RegistryKey subKey = hive.OpenSubKey(subKeyPath(key), true))
                {
                    if (subKey == null || subKey.GetValue(name) == null)
                    {
                        return false;
                    }
                    subKey.DeleteValue(name, false);
                    return true;
                }
            }
            catch (Exception error) when (error is SecurityException || error is UnauthorizedAccessException || error is System.IO.IOException)
            {
                return false;
            }
        }

        public static bool CreateRegistryKey(RegistryKey hive, string key)
        {
            try
            {
                using (RegistryKey subKey = hive.CreateSubKey(subKeyPath(key)))
                {
                    return subKey != null;
                }
            }
            catch (Exception error) when (error is SecurityException || error is UnauthorizedAccessException || error is System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>Deletes the key; with recursive, its sub-keys too (else only an empty key).</summary>
        public static bool DeleteRegistryKey(RegistryKey hive, string key, bool recursive)
        {
            try
            {
                if (recursive)
                {
                    hive.DeleteSubKeyTree(subKeyPath(key), false);
                }
                else
                {
                    hive.DeleteSubKey(subKeyPath(key), false);
                }
                return true;
            }
            catch (Exception error) when (error is SecurityException || error is UnauthorizedAccessException || error is InvalidOperationException)
            {
                return false;
            }
        }
    }
}
