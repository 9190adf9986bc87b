using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The file scan's shared state and helpers: the pause/cancel flags, the handlers ScanManager
    /// hooks, the folder walk, the rescan queue and the bulk cloud verdicts.
    /// </summary>
    public static partial class FileScanManager
    {
        #region State

        public enum ScanResultStatuses { Undefined_DoNotRescan = 0, Undefined_SendFile = 1, Clean = 2, HasResults = 3, Rescan = 4, Rescan_SendFile = 5 }
        public enum ScanSendRequests { None = 0, File = 1 }
        public enum ScanFileSources { Scan, RealTime }
        public enum stageBulkScan { connectToCloud, post, scanCriticals }
        public enum WindowsVersion { WindowsXP, WindowsVista, Windows7, Windows8, Windows10 }

        public delegate void BulkScanProgressHandler(int percent, string message);
        internal delegate void BulkScanCategoryHandler(ScanManager.ScanCategories category);
        public delegate void BulkScanFileHandler(FileObject fileObject, bool rescanned);
        public delegate void BulkScanDetectionHandler(FileObject fileObject);
        public delegate void BulkScanStageHandler(stageBulkScan stage);
        public delegate void BulkScanErrorHandler(string message);
        public delegate void ScanCompletedEventHandler(object SHA1, object fullPath);

        /// <summary>The counters and errors of one bulk scan.</summary>
        public class ResultsBulkScan
        {
            public int statFilesCount, statASEPsCount, statDownloadsCount, statProcessesCount, statModulesCount;
            public int statIgnoreFilesCount, statSendFilesCount, statDetectionsCount;
            public List<string> errors = new List<string>();
            public string errorCritical = "";
        }

        public static bool cancelBulkScan;
        public static bool pauseBulkScan;
        internal static ResultsBulkScan oResultsBulkScan = new ResultsBulkScan();
        internal static string Source = "FileScanManager";

        internal static BulkScanProgressHandler bulkScanProgressHandler;
        internal static BulkScanCategoryHandler bulkScanCategoryHandler;
        internal static BulkScanFileHandler bulkScanFileHandler;
        internal static BulkScanDetectionHandler bulkScanDetectionHandler;
        internal static BulkScanStageHandler StageHandler;
        internal static BulkScanErrorHandler ErrorHandler;

        /// <summary>Raised for each file once the cloud has answered for it.</summary>
        public static event ScanCompletedEventHandler ScanCompletedEvent;

        #endregion

        #region One name each: gate, pause, error log

        // The scan sections' gates all ask the engine whether it may run.
        internal static bool CanRunScanSection(bool log, string section) { return Manager.isInitialized(log, section); }
        internal static bool validateLicense(bool log, string section) { return Manager.isInitialized(log, section); }
        internal static bool checkScanAllowed(bool log, string section) { return Manager.isInitialized(log, section); }
        internal static bool blockedImportantCodeExecution(bool log, int code) { return !Manager.isInitialized(log, code.ToString()); }

        internal static void RunBulkScanHelper() { ScanManager.pauseBulkScanThread(); }
        internal static void pauseBulkScanWait() { ScanManager.pauseBulkScanThread(); }

        internal static void writeErrorLog(string className, string method, string text, Exception ex) { LogManager.logError(Source, className, method, text, ex); }
        internal static void raiseException(string manager, string method, string section, string text, Exception ex) { LogManager.logError(manager, method, section, text, ex); }
        internal static void errorHandler(string manager, string className, string method, string text, Exception ex) { LogManager.logError(manager, className, method, text, ex); }
        internal static void setExceptionsHandler(string manager, string method, string type, string text, Exception ex) { LogManager.logError(manager, method, type, text, ex); }

        #endregion

        #region Paths and small helpers

        /// <summary>The one key of the file lists: the full path, lower-cased.</summary>
        internal static string fixPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            try { path = Path.GetFullPath(path); } catch { }
            return path.ToLowerInvariant();
        }

        // The user's temp folder: %TEMP% as on Windows, else the system's.
        internal static string GetTempDirectory() { string temp = Environment.GetEnvironmentVariable("TEMP"); return string.IsNullOrEmpty(temp) ? Path.GetTempPath() : temp; }
        // The user's profile folder: %USERPROFILE% as on Windows, else the system's home.
        internal static string GetUserProfile() { string profile = Environment.GetEnvironmentVariable("USERPROFILE"); return string.IsNullOrEmpty(profile) ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : profile; }
        internal static string GetBrowserDownloadsDirectory() { return Path.Combine(GetUserProfile(), "Downloads"); }
        internal static string GetInternetExplorerDownloadsDirectory() { return Path.Combine(GetUserProfile(), "Desktop"); }
        internal static string GetWindowsPath() { return Environment.GetFolderPath(Environment.SpecialFolder.Windows); }
        internal static string GetSystemDirectory() { return Environment.GetFolderPath(Environment.SpecialFolder.System); }
        internal static string GetSysWow64Path() { return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86); }
        internal static string GetUserName() { return Environment.UserName; }
        internal static string CombinePaths(string first, string second) { return first.Length == 0 ? "" : Path.Combine(first, second); }
        internal static string GetDisplayPath(string path) { return StringUtils.displayPath(path); }
        internal static string GetProductName() { return Manager.Product; }
        internal static string ComputeFileSha1(string path) { return FileSystemUtils.fileSHA1(path); }
        internal static string GetExceptionMessage(Exception ex) { return ex == null ? "" : ex.Message; }
        internal static string getExceptionMessageWithLine(Exception ex) { return ex == null ? "" : ex.Message + " " + ex.StackTrace; }
        internal static void AppendLineTo(StringBuilder sb, string line) { sb.AppendLine(line); }
        internal static float MinFloat(float value, int max) { return Math.Min(value, max); }
        internal static float getScanProgressBoundSafe(float value, int max) { return Math.Min(value, max); }
        internal static int GetDetectionCount(List<string> detections) { return detections == null ? 0 : detections.Count; }
        internal static bool IsScanObjectExpired(ScanObject scanObject) { return scanObject.isExpired(); }
        internal static void LoadScanCache(ScanObject scanObject) { ScanObject.loadScanCache(scanObject); }
        internal static bool IsItemInGlobalList(string list, string item) { return GlobalLists.existsItem(list, item); }

        internal static bool IsWindowsVersionAtMost(WindowsVersion version)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major < 6 && version >= WindowsVersion.WindowsXP;
        }

        // What a cache read from a file was read from; it is read again once the file changed
        // (written, or removed with the data folder).
        internal static string fileStamp(string path)
        {
            return path + "|" + (File.Exists(path) ? File.GetLastWriteTimeUtc(path).Ticks : 0);
        }

        internal static long getFileSizeFromPath(string path)
        {
            try { return new FileInfo(path).Length; } catch { return 0; }
        }

        private static readonly string[] executableExtensions = { ".exe", ".dll", ".scr", ".sys", ".com", ".pif", ".cpl", ".ocx", ".msi", ".bat", ".cmd", ".jar", ".ps1", ".lnk", ".crx", ".xpi" };
        private static readonly string[] scriptExtensions = { ".js", ".jse", ".vbs", ".vbe", ".wsf", ".hta", ".json" };

        /// <summary>Whether a file is of a kind the scan looks at: programs, and scripts when asked.</summary>
        internal static bool shouldScanExtension(string path, bool includeScripts)
        {
            string extension = Path.GetExtension(path ?? "").ToLowerInvariant();
            return executableExtensions.Contains(extension) || (includeScripts && scriptExtensions.Contains(extension));
        }

        /// <summary>
        /// Whether a file is worth a cloud report: not exempt (empty, or neither a program nor a
        /// script), and not one that was reported before. head200 is the file's first bytes.
        /// </summary>
        internal static bool shouldScan(FileObject fileObject, bool ignoreSafes, out bool isExempt, out bool doNotRescan, bool includeScripts, bool force, byte[] head200)
        {
            doNotRescan = false;
            bool isProgram = head200 != null && head200.Length >= 2 && head200[0] == 'M' && head200[1] == 'Z';
            isExempt = head200 == null || head200.Length == 0 || !(isProgram || shouldScanExtension(fileObject.FilePath, includeScripts));
            if (isExempt) return false;
            if (ignoreSafes && fileObject.IsSafe()) { doNotRescan = true; return false; }
            return true;
        }

        /// <summary>Whether a selected file still goes to the cloud; only protected system files are dropped when safes are ignored.</summary>
        internal static bool scanIsSafe(FileObject fileObject, bool checkSafe, bool ignoreSafes, bool quick, object reserved)
        {
            return !(checkSafe && ignoreSafes && fileObject.WFPProtected);
        }

        /// <summary>
        /// Adds the files of a folder to files. reportProgress raises a progress message per folder;
        /// filterExtensions keeps programs (and scripts with includeScripts) only; maxcount caps the
        /// list (0: no cap); doneFolders are folders already covered; depth limits the levels walked
        /// below path (0: no limit).
        /// </summary>
        internal static void appendFilesInDirectory(ref List<string> files, string path, float scanProgress, bool reportProgress, SearchOption searchOption, bool includeScripts, int maxcount, bool filterExtensions, List<string> doneFolders, int depth)
        {
            appendFiles(files, path, scanProgress, reportProgress, searchOption, includeScripts, maxcount, filterExtensions, doneFolders, depth, 0);
        }

        internal static void appendFilesInDirectory(ref List<string> files, string path, float scanProgress, bool reportProgress, SearchOption searchOption, bool includeScripts)
        {
            appendFiles(files, path, scanProgress, reportProgress, searchOption, includeScripts, 0, true, null, 0, 0);
        }

        private static void appendFiles(List<string> files, string path, float scanProgress, bool reportProgress, SearchOption searchOption, bool includeScripts, int maxcount, bool filterExtensions, List<string> doneFolders, int depth, int level)
        {
            if (cancelBulkScan || string.IsNullOrEmpty(path) || !Directory.Exists(path)) return;
            if (level > 0 && doneFolders != null && doneFolders.Contains(path.ToLower().TrimEnd('\\', '/'))) return;
            // The quarantine keeps what it took out of reach of the scans too.
            if (fixPath(path) == fixPath(ScanManager.Quarantine.QuarantineFolder)) return;
            if (reportProgress && bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, GetDisplayPath(path));
            try
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    if (maxcount > 0 && files.Count >= maxcount) return;
                    if (!filterExtensions || shouldScanExtension(file, includeScripts)) files.Add(file);
                }
            }
            catch (Exception ex)
            {
                LogManager.logDebugEvent(Source, "appendFilesInDirectory: " + path + ": " + ex.Message);
                return;
            }
            if (searchOption != SearchOption.AllDirectories || (depth > 0 && level >= depth)) return;
            string[] folders;
            try { folders = Directory.GetDirectories(path); }
            catch { return; }
            foreach (string folder in folders)
            {
                try
                {
                    // Links are not followed, so a loop of links cannot trap the walk.
                    if ((new DirectoryInfo(folder).Attributes & FileAttributes.ReparsePoint) != 0) continue;
                }
                catch { continue; }
                appendFiles(files, folder, scanProgress, reportProgress, searchOption, includeScripts, maxcount, filterExtensions, doneFolders, depth, level + 1);
            }
        }

        #endregion

        #region Rescan queue

        // Files waiting for a cloud verdict: full path (compared without case) -> (checksum, when it is due).
        private static Dictionary<string, KeyValuePair<string, DateTime>> rescanQueue;
        private static string rescanQueueLoadedFrom;
        private static readonly object rescanLock = new object();

        private static string RescanQueueFile { get { return ScanManager.getDataPath("rescan.txt"); } }

        private static Dictionary<string, KeyValuePair<string, DateTime>> loadRescanQueue()
        {
            if (rescanQueue != null && rescanQueueLoadedFrom == fileStamp(RescanQueueFile)) return rescanQueue;
            rescanQueue = new Dictionary<string, KeyValuePair<string, DateTime>>(StringComparer.OrdinalIgnoreCase);
            rescanQueueLoadedFrom = fileStamp(RescanQueueFile);
            try
            {
                if (File.Exists(RescanQueueFile))
                {
                    foreach (string line in File.ReadAllLines(RescanQueueFile))
                    {
                        string[] parts = line.Split('|');
                        long ticks;
                        if (parts.Length == 3 && long.TryParse(parts[2], out ticks)) rescanQueue[parts[0]] = new KeyValuePair<string, DateTime>(parts[1], new DateTime(ticks));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Source, "FileScanManager", "loadRescanQueue", "", ex);
            }
            return rescanQueue;
        }

        private static void saveRescanQueue()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(RescanQueueFile));
                File.WriteAllLines(RescanQueueFile, rescanQueue.Select(q => q.Key + "|" + q.Value.Key + "|" + q.Value.Value.Ticks));
                rescanQueueLoadedFrom = fileStamp(RescanQueueFile);
            }
            catch (Exception ex)
            {
                LogManager.logError(Source, "FileScanManager", "saveRescanQueue", "", ex);
            }
        }

        internal static void addToRescanQueue(string path, string sha1, DateTime due)
        {
            lock (rescanLock)
            {
                loadRescanQueue()[Path.GetFullPath(path)] = new KeyValuePair<string, DateTime>(sha1, due);
                saveRescanQueue();
            }
        }

        internal static void QueueRescan(string path, string sha1, DateTime due) { addToRescanQueue(path, sha1, due); }

        /// <summary>All queued files: path -> checksum.</summary>
        internal static Dictionary<string, string> getRescanQueue()
        {
            lock (rescanLock) { return loadRescanQueue().ToDictionary(q => q.Key, q => q.Value.Key, StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>The queued files that are due now: path -> checksum.</summary>
        internal static Dictionary<string, string> readyRescanQueue()
        {
            lock (rescanLock) { return loadRescanQueue().Where(q => q.Value.Value <= DateTime.Now).ToDictionary(q => q.Key, q => q.Value.Key, StringComparer.OrdinalIgnoreCase); }
        }

        internal static void RescanQueueRemove(string path, string sha1)
        {
            lock (rescanLock)
            {
                if (loadRescanQueue().Remove(Path.GetFullPath(path))) saveRescanQueue();
            }
        }

        internal static void RemoveRescanFile(ResultsBulkScan results, string path, string sha1) { RescanQueueRemove(path, sha1); }

        #endregion

        #region Cloud verdicts

        private const int HashGroupSize = 100;

        // The checksums go to the cloud in groups of HashGroupSize, in order.
        internal static KeyValuePair<int, string> toHashGroupItem(string hash, int index) { return new KeyValuePair<int, string>(index / HashGroupSize, hash); }
        internal static int getHashGroupKey(KeyValuePair<int, string> item) { return item.Key; }
        internal static List<string> getHashGroupValues(IGrouping<int, KeyValuePair<int, string>> group) { return group.Select(g => g.Value).ToList(); }

        /// <summary>Whether the cached verdict for a checksum is a detection.</summary>
        public static bool isDetected_bySHA1(string sha1)
        {
            return !string.IsNullOrEmpty(sha1) && new ScanObject(sha1.ToLowerInvariant()).ScanDetermination > ScanDetermination.ScannedAsSafe;
        }

        /// <summary>
        /// Asks the cloud for the verdicts of one group of checksums, caches them and gives them
        /// to every file with that checksum; a file a path signature names is a detection even
        /// when the cloud calls it clean. Checksums the cloud did not answer set resultsPull. A
        /// file that could not be read has no checksum ("") and is not asked about.
        /// </summary>
        internal static bool scanBulk(ref Dictionary<string, FileObject> fileObjects, List<string> hashes, out List<string> scanned, out List<string> detections, ref float scanProgress, int endScanProgress, bool debug, ref StringBuilder sbDebug, out bool resultsPull, ScanManager.ScanTypes scanType)
        {
            hashes = hashes.Where(h => !string.IsNullOrEmpty(h)).ToList();
            scanned = new List<string>();
            detections = new List<string>();
            resultsPull = false;
            Dictionary<string, APIManager.HashVerdict> verdicts;
            try
            {
                verdicts = APIManager.scanHashes(hashes);
            }
            catch (Exception ex)
            {
                LogManager.logError(Source, "FileScanManager", "scanBulk", "", ex);
                resultsPull = true;
                // Without the cloud the files a path signature names are still detections.
                foreach (FileObject fileObject in fileObjects.Values.Where(f => hashes.Contains(f.ExpirationCheckSum)).ToList())
                {
                    string localName;
                    ScanObject.Risks localRisk;
                    if (!fileObject.IsLocalDetection(false, out localName, out localRisk)) continue;
                    fileObject.ScanObject.setVerdict(ScanDetermination.Detected, localRisk, localName);
                    bulkScanDetectionHandler?.Invoke(fileObject);
                }
                return false;
            }

            float step = (endScanProgress - scanProgress) / Math.Max(1, hashes.Count);
            foreach (string hash in hashes)
            {
                APIManager.HashVerdict verdict;
                if (!verdicts.TryGetValue(hash, out verdict))
                {
                    resultsPull = true;
                    continue;
                }
                scanned.Add(hash);
                ScanObject cached = new ScanObject(hash);
                bool cloudDetection = verdict.Status == ScanResultStatuses.HasResults;
                cached.setVerdict(cloudDetection ? ScanDetermination.Detected : ScanDetermination.ScannedAsSafe, verdict.Risk, verdict.Name);
                ScanObject.storeScanCache(cached);

                foreach (FileObject fileObject in fileObjects.Values.Where(f => string.Equals(f.ExpirationCheckSum, hash, StringComparison.OrdinalIgnoreCase)))
                {
                    string localName;
                    ScanObject.Risks localRisk;
                    if (cloudDetection) fileObject.ScanObject = new ScanObject(hash);
                    else if (fileObject.IsLocalDetection(false, out localName, out localRisk)) fileObject.ScanObject.setVerdict(ScanDetermination.Detected, localRisk, localName);
                    else fileObject.ScanObject = new ScanObject(hash);

                    if (debug) sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + ": " + fileObject.ScanObject.ScanDetermination + ": " + fileObject.FilePath);
                    ScanCompletedEvent?.Invoke(hash, fileObject.FilePath);
                    if (fileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe)
                    {
                        if (!detections.Contains(hash)) detections.Add(hash);
                        bulkScanDetectionHandler?.Invoke(fileObject);
                    }
                }
                scanProgress = Math.Min(scanProgress + step, endScanProgress);
                bulkScanProgressHandler?.Invoke((int)scanProgress, "");
            }
            return !resultsPull;
        }

        /// <summary>
        /// Reports each file to the cloud on its own and returns each checksum's status; a verdict
        /// with results is cached, where LoadScanCache finds it.
        /// </summary>
        internal static Dictionary<string, ScanResultStatuses> scanFiles(List<FileObject> fileObjects, bool submitContent, bool ignoreSafes, ScanFileSources source, bool force)
        {
            Dictionary<string, ScanResultStatuses> statuses = new Dictionary<string, ScanResultStatuses>();
            foreach (FileObject fileObject in fileObjects)
            {
                if (cancelBulkScan) break;
                bool skipped, rescanFile, sentFile;
                string reply = fileObject.sendReport(submitContent, out skipped, null, out rescanFile, out sentFile);
                if (reply.Length == 0 && !skipped) continue;
                ScanResultStatuses status = sentFile ? ScanResultStatuses.Undefined_SendFile : rescanFile ? ScanResultStatuses.Rescan : ScanResultStatuses.Clean;
                try
                {
                    // The API's verdict: <verdict sha1="…" status="…" name="…" risk="…" />.
                    System.Xml.XmlDocument verdict = new System.Xml.XmlDocument();
                    verdict.LoadXml(reply);
                    System.Xml.XmlElement root = verdict.DocumentElement;
                    ScanObject.Risks risk;
                    if (!sentFile && root.HasAttribute("status")) status = (ScanResultStatuses)int.Parse(root.GetAttribute("status"));
                    if (status == ScanResultStatuses.HasResults && Enum.TryParse(root.GetAttribute("risk"), true, out risk))
                    {
                        ScanObject cached = new ScanObject(fileObject.ExpirationCheckSum);
                        cached.setVerdict(ScanDetermination.Detected, risk, root.GetAttribute("name"));
                        ScanObject.storeScanCache(cached);
                    }
                }
                catch (System.Xml.XmlException) { }
                statuses[fileObject.ExpirationCheckSum] = status;
            }
            return statuses;
        }

        #endregion
    }
}
