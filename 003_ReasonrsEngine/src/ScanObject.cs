using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace Reason.rsEngine
{
    /// <summary>
    /// What the engine decided about one object. Zero or below is no verdict against the object;
    /// above zero is a detection.
    /// </summary>
    public enum ScanDetermination
    {
        NotScanned = -1,
        ScannedAsSafe = 0,
        Detected = 1
    }

    /// <summary>
    /// The verdict kept for one key: a file's checksum (the cloud verdict, cached on disk), or a
    /// file path that a path signature names (the local verdict).
    /// </summary>
    public class ScanObject
    {
        /// <summary>
        /// One scale for the risk names the screens of every generation use; names for the same
        /// level are aliases, and "no risk" is Clean alone.
        /// </summary>
        public enum Risks
        {
            Clean = 0, Blank = Clean, None = Clean, Trusted = Clean,
            Safe,
            NotSpecified,
            Unknown,
            Foundation,
            Low, PotentialRisk = Low, Infectable = Low,
            Medium, Suspicious = Medium, Vulnerability = Medium, Cookies = Medium,
            High, Risky = High, Threat = High, grayware = High,
            Critical, VerySuspicious = Critical, Malware = Critical, ConfirmedThreat = Critical, Positive = Critical
        }

        // Cached cloud verdicts live this long before a scan asks again.
        internal const int CacheDays = 7;

        public string Key = "";
        public ScanDetermination ScanDetermination = ScanDetermination.NotScanned;
        public Risks Risk = Risks.Clean;
        public string DetectionName = "";
        public DateTime ScanDate = DateTime.MinValue;
        public bool CachedOnDisk;
        public List<string> ScanDetections = new List<string>();

        public ScanObject(string key)
        {
            Key = key ?? "";
            if (!loadSignature()) FileScanManager.LoadScanCache(this);
        }

        // A path key that a path signature names is a local detection.
        private bool loadSignature()
        {
            string name;
            Risks risk;
            if (Key.Length == 0 || !SignatureManager.getSignatureForPath(Key, out name, out risk)) return false;
            setVerdict(ScanDetermination.Detected, risk, name);
            return true;
        }

        internal void setVerdict(ScanDetermination determination, Risks risk, string name)
        {
            ScanDetermination = determination;
            Risk = risk;
            DetectionName = name ?? "";
            ScanDetections = new List<string>();
            if (determination > ScanDetermination.ScannedAsSafe && DetectionName.Length > 0) ScanDetections.Add(DetectionName);
            ScanDate = DateTime.Now;
        }

        public bool isExpired()
        {
            return !CachedOnDisk || ScanDate < DateTime.Now.AddDays(-CacheDays);
        }

        #region Verdict cache (checksum -> cloud verdict, kept on disk)

        private static Dictionary<string, ScanObject> scanCache;
        private static bool scanCacheChanged;
        private static string scanCacheLoadedFrom;
        private static readonly object scanCacheLock = new object();

        private static string ScanCacheFile { get { return ScanManager.getDataPath("scancache.txt"); } }

        private static Dictionary<string, ScanObject> loadCacheFile()
        {
            if (scanCache != null && scanCacheLoadedFrom == FileScanManager.fileStamp(ScanCacheFile)) return scanCache;
            scanCache = new Dictionary<string, ScanObject>(StringComparer.OrdinalIgnoreCase);
            scanCacheLoadedFrom = FileScanManager.fileStamp(ScanCacheFile);
            scanCacheChanged = false;
            try
            {
                if (File.Exists(ScanCacheFile))
                {
                    foreach (string line in File.ReadAllLines(ScanCacheFile))
                    {
                        string[] parts = line.Split('|');
                        if (parts.Length != 5) continue;
                        ScanObject cached = new ScanObject();
                        cached.Key = parts[0];
                        cached.setVerdict((ScanDetermination)int.Parse(parts[1]), (Risks)Enum.Parse(typeof(Risks), parts[2]), parts[3]);
                        cached.ScanDate = new DateTime(long.Parse(parts[4]));
                        cached.CachedOnDisk = true;
                        scanCache[cached.Key] = cached;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("ScanObject", "ScanObject", "loadCacheFile", "", ex);
            }
            return scanCache;
        }

        private ScanObject() { }

        /// <summary>Takes the cached verdict for the object's key, if one is kept.</summary>
        internal static void loadScanCache(ScanObject scanObject)
        {
            lock (scanCacheLock)
            {
                ScanObject cached;
                if (!loadCacheFile().TryGetValue(scanObject.Key, out cached)) return;
                scanObject.setVerdict(cached.ScanDetermination, cached.Risk, cached.DetectionName);
                scanObject.ScanDate = cached.ScanDate;
                scanObject.CachedOnDisk = true;
            }
        }

        internal static void storeScanCache(ScanObject scanObject)
        {
            lock (scanCacheLock)
            {
                scanObject.CachedOnDisk = true;
                loadCacheFile()[scanObject.Key] = scanObject;
                scanCacheChanged = true;
            }
        }

        /// <summary>Writes the verdicts kept since the last save.</summary>
        internal static void saveScanCache()
        {
            lock (scanCacheLock)
            {
                if (!scanCacheChanged) return;
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(ScanCacheFile));
                    List<string> lines = new List<string>();
                    foreach (ScanObject cached in scanCache.Values)
                    {
                        lines.Add(cached.Key + "|" + (int)cached.ScanDetermination + "|" + cached.Risk + "|" + cached.DetectionName.Replace("|", "/") + "|" + cached.ScanDate.Ticks);
                    }
                    File.WriteAllLines(ScanCacheFile, lines);
                    scanCacheLoadedFrom = FileScanManager.fileStamp(ScanCacheFile);
                    scanCacheChanged = false;
                }
                catch (Exception ex)
                {
                    LogManager.logError("ScanObject", "ScanObject", "saveScanCache", "", ex);
                }
            }
        }

        #endregion

        public string XML()
        {
            return "<scanObject key=\"" + SecurityElement.Escape(Key) + "\" determination=\"" + (int)ScanDetermination
                + "\" risk=\"" + Risk + "\" name=\"" + SecurityElement.Escape(DetectionName) + "\" />";
        }
    }
}
