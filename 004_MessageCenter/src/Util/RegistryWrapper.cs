/*
 * Reads and writes multi-string values under one fixed subkey of a registry hive chosen by name.
 * Both operations catch every exception, report it to the event log on a pool thread, and signal
 * failure by returning null or false.
 */
using System;
using MessageCenter.Logs;
using Microsoft.Win32;

namespace MessageCenter.Util {
    internal sealed class RegistryWrapper : IDisposable {
        private readonly RegistryKey Root;
        private readonly string      MainKey;
        private readonly EventLog    Log;

        /// <summary>
        /// All three arguments are required; an unknown hive alias makes GetHive throw
        /// ArgumentException here, so a constructed wrapper always has a root key.
        /// </summary>
        public RegistryWrapper(string hive, string key, EventLog log) {
            if(string.IsNullOrEmpty(hive))
                throw new ArgumentNullException(nameof(hive));
            if(string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));
            if(log == null)
                throw new ArgumentNullException(nameof(log));

            Root    = GetHive(hive);
            MainKey = key;
            Log     = log;
        }

        public void Dispose() {
            Root.Close();
        }

        public string[] TryGetMultiValue(string szRegValueString) {
            return TryGetMultiValue(MainKey, szRegValueString);
        }
        public bool TrySetValue(string szRegValueName, string[] szRegValueData) {
            return TrySetValue(MainKey, szRegValueName, szRegValueData, RegistryValueKind.MultiString);
        }

        private string[] TryGetMultiValue(string szRegKey, string szRegValueString) {
            try {
                // Opened read-only; a missing subkey gives a null key and a missing value gives a
                // null object, and both end as a null result.
                using(RegistryKey key = Root.OpenSubKey(szRegKey, RegistryKeyPermissionCheck.ReadSubTree)) {
                    object val = key?.GetValue(szRegValueString);
                    // A value of another kind, such as a plain string, fails this cast; the
                    // InvalidCastException is caught below and also gives null.
                    return val == null ? null : (string[])val;
                }
            } catch(Exception e) {
                Log.AddAsync(new ErrorEvent(e, nameof(RegistryWrapper) + "." + nameof(TryGetMultiValue)));
            }
            return null;
        }
        private  bool TrySetValue(string szRegKey, string szRegValueName, object szRegValueData, RegistryValueKind RegValueKind) {
            try {
                // CreateSubKey opens the subkey with write access, creating it and any missing
                // parent keys first.
                using(RegistryKey key = Root.CreateSubKey(szRegKey)) {
                    // Writing replaces any existing value of that name, whatever its previous
                    // kind.
                    key.SetValue(szRegValueName, szRegValueData, RegValueKind);
                }
                return true;
            } catch(Exception e) {
                Log.AddAsync(new ErrorEvent(e, nameof(RegistryWrapper) + "." + nameof(TrySetValue)));
            }
            return false;
        }

        internal static RegistryKey GetHive(string alias) {
            // The constructor already rejects null, but this internal static method can also be
            // called directly.
            if (alias == null) throw new ArgumentNullException("Hive alias");

            StringComparison Ignore = StringComparison.OrdinalIgnoreCase;

            // Matching ignores case, so "hklm" maps to LocalMachine; CurrentConfig,
            // PerformanceData and DynData accept only their full names, so "HKCC" falls through to
            // the throw expression at the end of the chain.
            return
                // Current User
                alias.Equals("HKEY_CURRENT_USER", Ignore)     ||
                alias.Equals("HKCU"             , Ignore)     ? Registry.CurrentUser :
                // Local Machine
                alias.Equals("HKEY_LOCAL_MACHINE", Ignore)    ||
                alias.Equals("HKLM"              , Ignore)    ? Registry.LocalMachine :
                // Classes Root
                alias.Equals("HKEY_CLASSES_ROOT", Ignore)     ||
                alias.Equals("HKCR"             , Ignore)     ? Registry.ClassesRoot :
                // Current Config
                alias.Equals("HKEY_CURRENT_CONFIG", Ignore)   ? Registry.CurrentConfig :
                // Performance Data
                alias.Equals("HKEY_PERFORMANCE_DATA", Ignore) ? Registry.PerformanceData :
                // Users
                alias.Equals("HKEY_USERS"  , Ignore) ||
                alias.Equals("HKU"         , Ignore)          ? Registry.Users :
                // Dynamic Data
                alias.Equals("HKEY_DYN_DATA", Ignore)         ? Registry.DynData :
            // end
                throw new ArgumentException("Hive alias must be one of HKCU | HKLM | HKCR | ..");
        }
    }
}
