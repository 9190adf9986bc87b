using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine's local signatures, read from signatures.txt: paths of files and folders that
    /// are known bad, and URL fragments of search providers and home pages with their risk. The
    /// file shipped beside the engine is used until an update puts a newer one in the data folder.
    /// </summary>
    public static class SignatureManager
    {
        public const string FileName = "signatures.txt";

        private static bool loaded;
        private static long version;
        private static string loadedFrom = "";
        // Expanded path -> (detection name, risk); folders end with a separator.
        private static Dictionary<string, KeyValuePair<string, ScanObject.Risks>> paths = new Dictionary<string, KeyValuePair<string, ScanObject.Risks>>();
        // URL fragment -> (provider, risk).
        private static Dictionary<string, KeyValuePair<string, ScanObject.Risks>> urls = new Dictionary<string, KeyValuePair<string, ScanObject.Risks>>();
        private static readonly object signatureLock = new object();

        // Beside the engine's own file (its code base: a shadow copy is elsewhere).
        internal static string ShippedFile { get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(SignatureManager).Assembly.CodeBase).LocalPath), FileName); } }
        internal static string UpdatedFile { get { return ScanManager.getDataPath(FileName); } }

        /// <summary>Reads the newest signature file there is; false when none can be read.</summary>
        public static bool loadSignatures()
        {
            lock (signatureLock)
            {
                string file = readVersion(UpdatedFile) > readVersion(ShippedFile) ? UpdatedFile : ShippedFile;
                try
                {
                    Dictionary<string, KeyValuePair<string, ScanObject.Risks>> newPaths = new Dictionary<string, KeyValuePair<string, ScanObject.Risks>>();
                    Dictionary<string, KeyValuePair<string, ScanObject.Risks>> newUrls = new Dictionary<string, KeyValuePair<string, ScanObject.Risks>>(StringComparer.OrdinalIgnoreCase);
                    long newVersion = 0;
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] fields = line.Split('|');
                        if (line.StartsWith("#") || fields.Length < 2) continue;
                        if (fields[0] == "version") { long.TryParse(fields[1], out newVersion); continue; }
                        if (fields.Length < 4) continue;
                        ScanObject.Risks risk = (ScanObject.Risks)Enum.Parse(typeof(ScanObject.Risks), fields[3], true);
                        if (fields[0] == "path") newPaths[expandPath(fields[1])] = new KeyValuePair<string, ScanObject.Risks>(fields[2], risk);
                        else if (fields[0] == "url") newUrls[fields[1]] = new KeyValuePair<string, ScanObject.Risks>(fields[2], risk);
                    }
                    paths = newPaths;
                    urls = newUrls;
                    version = newVersion;
                    loadedFrom = file;
                    loaded = true;
                }
                catch (Exception ex)
                {
                    LogManager.logError("SignatureManager", "SignatureManager", "loadSignatures", file, ex);
                    loaded = false;
                }
                return loaded;
            }
        }

        private static void ensureLoaded()
        {
            string file = readVersion(UpdatedFile) > readVersion(ShippedFile) ? UpdatedFile : ShippedFile;
            if (!loaded || file != loadedFrom) loadSignatures();
        }

        private static long readVersion(string file)
        {
            try
            {
                if (!File.Exists(file)) return -1;
                foreach (string line in File.ReadLines(file))
                {
                    long fileVersion;
                    if (line.StartsWith("version|") && long.TryParse(line.Substring(8), out fileVersion)) return fileVersion;
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// A Windows path of the signature file on this machine: %NAME% is the environment
        /// variable, or else the special folder of that name; back-slashes become this system's
        /// separator.
        /// </summary>
        internal static string expandPath(string path)
        {
            string expanded = Regex.Replace(path, "%([^%]+)%", m =>
            {
                string value = Environment.GetEnvironmentVariable(m.Groups[1].Value);
                if (!string.IsNullOrEmpty(value)) return value;
                switch (m.Groups[1].Value.ToUpperInvariant())
                {
                    case "APPDATA": return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    case "LOCALAPPDATA": return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    case "USERPROFILE": return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    case "PROGRAMDATA":
                    case "ALLUSERSPROFILE": return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    case "TEMP":
                    case "TMP": return Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
                    default: return m.Value;
                }
            });
            if (Path.DirectorySeparatorChar != '\\') expanded = expanded.Replace('\\', Path.DirectorySeparatorChar);
            return expanded;
        }

        public static bool isSignaturesLoaded()
        {
            lock (signatureLock)
            {
                ensureLoaded();
                return loaded;
            }
        }

        public static long getSignaturesVersion()
        {
            lock (signatureLock)
            {
                ensureLoaded();
                return version;
            }
        }

        /// <summary>The files and folders the signatures name: path -> (detection name, risk).</summary>
        public static Dictionary<string, KeyValuePair<string, ScanObject.Risks>> getSignaturesPaths()
        {
            lock (signatureLock)
            {
                ensureLoaded();
                return new Dictionary<string, KeyValuePair<string, ScanObject.Risks>>(paths);
            }
        }

        /// <summary>Whether a signature names this file, itself or a folder above it.</summary>
        internal static bool getSignatureForPath(string filePath, out string detectionName, out ScanObject.Risks risk)
        {
            detectionName = "";
            risk = ScanObject.Risks.Clean;
            if (string.IsNullOrEmpty(filePath) || filePath.IndexOfAny(new[] { '/', '\\' }) < 0) return false;
            string key = FileScanManager.fixPath(filePath);
            lock (signatureLock)
            {
                ensureLoaded();
                foreach (KeyValuePair<string, KeyValuePair<string, ScanObject.Risks>> signature in paths)
                {
                    string signed = signature.Key.ToLowerInvariant();
                    bool folder = signed.EndsWith(Path.DirectorySeparatorChar.ToString());
                    if (folder ? key.StartsWith(signed) : key == signed)
                    {
                        detectionName = signature.Value.Key;
                        risk = signature.Value.Value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The risk of a search, home page or new-tab URL: the signature whose fragment the URL
        /// holds gives the fragment (fingerprint), the provider's name and the risk; an URL no
        /// signature names is Clean.
        /// </summary>
        public static ScanObject.Risks getRisk_Provider(string url, out string fingerprint, out string provider)
        {
            fingerprint = "";
            provider = "";
            if (string.IsNullOrEmpty(url)) return ScanObject.Risks.Clean;
            lock (signatureLock)
            {
                ensureLoaded();
                foreach (KeyValuePair<string, KeyValuePair<string, ScanObject.Risks>> signature in urls)
                {
                    if (url.IndexOf(signature.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        fingerprint = signature.Key;
                        provider = signature.Value.Key;
                        return signature.Value.Value;
                    }
                }
            }
            return ScanObject.Risks.Clean;
        }

        /// <summary>Whether a day has passed since the signatures were last checked for an update.</summary>
        public static bool shouldCheckSignatures()
        {
            return Settings.getSettingDateTime("SIGNATURES_LAST_CHECK") < DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Asks the API for signatures newer than the loaded ones and, when it has some, keeps
        /// them in the data folder and loads them; true when the signatures changed.
        /// </summary>
        public static bool updateSignatures(bool force, bool engineServiceRunning)
        {
            if (!force && !shouldCheckSignatures()) return false;
            try
            {
                string text = APIManager.getSignatures(getSignaturesVersion());
                Settings.setSetting("SIGNATURES_LAST_CHECK", DateTime.Now);
                if (text.Length == 0) return false;
                string temp = UpdatedFile + ".new";
                Directory.CreateDirectory(Path.GetDirectoryName(UpdatedFile));
                File.WriteAllText(temp, text);
                if (readVersion(temp) <= getSignaturesVersion())
                {
                    File.Delete(temp);
                    return false;
                }
                if (File.Exists(UpdatedFile)) File.Delete(UpdatedFile);
                File.Move(temp, UpdatedFile);
                return loadSignatures();
            }
            catch (Exception ex)
            {
                LogManager.logError("SignatureManager", "SignatureManager", "updateSignatures", "", ex);
                return false;
            }
        }
    }
}
