using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using static Reason.rsEngine.ScanManager.Quarantine;

namespace Reason.rsEngine
{
    /// <summary>
    /// Runs the scans the screens ask for: gathers the files of the scan type, asks the cloud for
    /// their verdicts, adds local signature detections and the browser settings a signature names,
    /// and keeps the results as the last scan.
    /// </summary>
    static partial class ScanManager
    {
        /// <summary>One value per kind of scan; the other names the screens use are aliases.</summary>
        public enum ScanTypes
        {
            Quick = 0, QuickScan = Quick, Default = Quick,
            Full = 1, FullScan = Full, Deep = Full, Advanced = Full,
            Custom = 2, LocationScan = Custom,
            Initial = 3,
            Rootkit = 4,
            CriticalScan = 5,
            RULE_SCAN = 6,
            IDS_Engine = 7
        }

        public enum ScanCategories
        {
            Files, FileAnalysis, Connecting, BrowserChrome, BrowserMozilla, Browsers,
            FolderTemps, FolderDownloads, FolderWindows, FolderSystem, FolderCommonApplicationData,
            FolderLocalApplicationData, FolderApplicationData, FolderProgramFiles, FolderSystemApps, FolderInternetCache
        }

        public enum ScanErrors { None = 0, NotInitialized, CloudUnavailable, ScanFailed }

        public delegate void ScanErrorEventHandler(ScanErrors error, string message, bool showMessage);
        public delegate void ScanCategoryEventHandler(ScanCategories category);
        public delegate void ScanProgressEventHandler(int percent, string message);

        public static event ScanErrorEventHandler ScanErrorEvent;
        public static event ScanCategoryEventHandler ScanCategoryEvent;
        public static event ScanProgressEventHandler ScanProgressEvent;

        public static bool IsScanning;
        public static bool IsQuarantineRunning;
        public static bool IsScanRunning { get { return IsScanning; } }
        // The screens set these; the file gatherers read FileScanManager's pair, which scan() keeps in step.
        public static bool pauseScan;
        public static bool cancelScan;
        public static ScanResults currentScanResults;

        private static readonly object scanLock = new object();

        /// <summary>Starts a scan with the default action (no curing); the screens run it off the UI thread.</summary>
        public static void startScan(ScanTypes scanType, List<string> paths)
        {
            scan(scanType, paths, false);
        }

        /// <summary>
        /// Runs one scan to the end and leaves its results in currentScanResults and in the
        /// results cache. With cure, the detections are quarantined at the end.
        /// </summary>
        public static ScanResults scan(ScanTypes scanType, List<string> paths, bool cure)
        {
            lock (scanLock)
            {
                ScanResults results = new ScanResults(scanType, paths);
                currentScanResults = results;
                IsScanning = true;
                cancelScan = false;
                pauseScan = false;
                FileScanManager.cancelBulkScan = false;
                FileScanManager.pauseBulkScan = false;
                FileScanManager.oResultsBulkScan = new FileScanManager.ResultsBulkScan();
                hookFileScanManager(true);
                try
                {
                    if (!Manager.isInitialized(true, "ScanManager.scan"))
                    {
                        raiseError(results, ScanErrors.NotInitialized, "The engine is not initialized.", true);
                        return results;
                    }

                    Dictionary<string, FileObject> allFileObjects = new Dictionary<string, FileObject>();
                    float progress = 0;
                    StringBuilder sbDebug = new StringBuilder();
                    int scanned = 0;
                    bool custom = scanType == ScanTypes.Custom;

                    if (custom)
                    {
                        gatherPaths(paths, ref allFileObjects, ref progress, ref sbDebug, ref scanned);
                    }
                    else
                    {
                        ScanTypes gatherType = scanType == ScanTypes.Full || scanType == ScanTypes.Initial ? scanType : ScanTypes.Default;
                        FileScanManager.aquireAllFileObjects_CommonPaths(ref allFileObjects, ref progress, 40, false, ref sbDebug, 100000, gatherType, true, false, ref scanned);
                        if (!cancelled()) FileScanManager.aquireAllFileObjects_SignaturePaths(ref allFileObjects, ref progress, 45, false, ref sbDebug, ref scanned);
                        if (!cancelled()) FileScanManager.aquireAllFileObjects_ASEPs(ref allFileObjects, ref progress, 50, false, ref sbDebug, false, ref scanned);
                        if (!cancelled()) FileScanManager.aquireAllFileObjects_Downloads(ref allFileObjects, ref progress, false, ref sbDebug, ref scanned);
                        if (!cancelled()) FileScanManager.aquireAllFileObjects_RescanQueue(ref allFileObjects, ref progress, false, ref sbDebug, true, ref scanned);
                        if (!cancelled() && gatherType != ScanTypes.Full) FileScanManager.aquireAllFileObjects_SpecialPaths(ref allFileObjects, ref progress, 55, false, ref sbDebug, gatherType, true, ref scanned);
                        if (!cancelled() && gatherType == ScanTypes.Full) FileScanManager.aquireAllFileObjects_Processes(ref allFileObjects, ref progress, 60, false, ref sbDebug, false, ref scanned);
                    }

                    if (!cancelled())
                    {
                        Dictionary<string, FileObject> scannedFileObjects = new Dictionary<string, FileObject>();
                        bool errorAPI;
                        FileScanManager.scanAllFileObjects(ref allFileObjects, ref scannedFileObjects, custom, true, ref progress, 95, false, ref sbDebug, out errorAPI, false, false, scanType);
                        if (errorAPI) raiseError(results, ScanErrors.CloudUnavailable, FileScanManager.oResultsBulkScan.errorCritical, false);
                    }

                    if (!cancelled() && !custom)
                    {
                        onCategory(ScanCategories.Browsers);
                        scanBrowsers(results);
                    }

                    results.ScanCount = FileScanManager.oResultsBulkScan.statFilesCount;
                    results.ScanCanceled = cancelled();
                    if (cure && !results.ScanCanceled && results.ThreatCount > 0)
                    {
                        QuarantineManager.quarantineObjects(results.ScanDetectionObjects.FindAll(d => d.IsActiveThreat(true)), false);
                    }
                    onProgress(100, "");
                }
                catch (Exception ex)
                {
                    LogManager.logError("ScanManager", "ScanManager", "scan", scanType.ToString(), ex);
                    raiseError(results, ScanErrors.ScanFailed, ex.Message, false);
                }
                finally
                {
                    hookFileScanManager(false);
                    results.ScanEndDate = DateTime.Now;
                    // A cancelled scan, or one that could not run, is not kept as the last scan.
                    if (!results.ScanCanceled && !results.ErrorBlocking) ScanResultsCache.Save(results);
                    ScanObject.saveScanCache();
                    IsScanning = false;
                }
                return results;
            }
        }

        /// <summary>The threats the current scan found, or else those the last scan left unhandled.</summary>
        public static int getThreatCount()
        {
            ScanResults results = currentScanResults;
            return results != null ? results.ThreatCount : ScanResultsCache.getUnhandledDetectionsCount();
        }

        /// <summary>The one pause wait of the scan: blocks while a pause is asked for, until resumed or cancelled.</summary>
        public static void pauseBulkScanThread()
        {
            while ((pauseScan || FileScanManager.pauseBulkScan) && !cancelled())
            {
                Thread.Sleep(250);
            }
        }

        // A custom scan walks each folder it is given and takes each file it is given.
        private static void gatherPaths(List<string> paths, ref Dictionary<string, FileObject> allFileObjects, ref float progress, ref StringBuilder sbDebug, ref int scanned)
        {
            if (paths == null || paths.Count == 0) return;
            int step = 80 / paths.Count;
            foreach (string path in paths)
            {
                if (cancelled()) return;
                if (Directory.Exists(path))
                {
                    FileScanManager.aquireAllFileObjects_Folder(path, true, ref allFileObjects, ref progress, (int)progress + step, SearchOption.AllDirectories, false, ref sbDebug, true, false, ref scanned);
                }
                else if (File.Exists(path) && !allFileObjects.ContainsKey(FileScanManager.fixPath(path)))
                {
                    FileObject fileObject = new FileObject(path);
                    fileObject.ScanObject = new ScanObject(fileObject.ExpirationCheckSum);
                    allFileObjects.Add(FileScanManager.fixPath(fileObject.FilePath), fileObject);
                    FileScanManager.oResultsBulkScan.statFilesCount++;
                    scanned++;
                }
            }
        }

        static partial void scanBrowsers(ScanResults results);

        private static bool cancelled()
        {
            return cancelScan || FileScanManager.cancelBulkScan;
        }

        private static void hookFileScanManager(bool on)
        {
            FileScanManager.bulkScanProgressHandler = on ? onProgress : (FileScanManager.BulkScanProgressHandler)null;
            FileScanManager.bulkScanCategoryHandler = on ? onCategory : (FileScanManager.BulkScanCategoryHandler)null;
            FileScanManager.bulkScanDetectionHandler = on ? onDetection : (FileScanManager.BulkScanDetectionHandler)null;
            FileScanManager.ErrorHandler = on ? onBulkError : (FileScanManager.BulkScanErrorHandler)null;
        }

        private static void onProgress(int percent, string message)
        {
            ScanProgressEvent?.Invoke(Math.Max(0, Math.Min(100, percent)), message ?? "");
        }

        private static void onCategory(ScanCategories category)
        {
            ScanCategoryEvent?.Invoke(category);
        }

        private static void onBulkError(string message)
        {
            raiseError(currentScanResults, ScanErrors.CloudUnavailable, message, false);
        }

        private static void raiseError(ScanResults results, ScanErrors error, string message, bool blocking)
        {
            if (results != null)
            {
                results.Error = error;
                results.ErrorBlocking = results.ErrorBlocking || blocking;
            }
            ScanErrorEvent?.Invoke(error, message ?? "", blocking);
        }

        // A file whose verdict is a detection becomes one detection of the current scan.
        private static void onDetection(FileObject fileObject)
        {
            ScanResults results = currentScanResults;
            if (results == null || fileObject == null || fileObject.ScanObject == null) return;
            if (fileObject.ScanObject.ScanDetermination <= ScanDetermination.ScannedAsSafe) return;
            ScanDetectionObject detection = new ScanDetectionObject
            {
                ObjectType = fileObject.PID > 0 ? ScanDetectionObject.ObjectTypes.Process : ScanDetectionObject.ObjectTypes.File,
                DetectionObjectPath = fileObject.FilePath,
                DetectionName = fileObject.ScanObject.DetectionName,
                Risk = fileObject.ScanObject.Risk,
                ScanObject = fileObject,
                DetectionObject = fileObject
            };
            if (results.addDetection(detection)) FileScanManager.oResultsBulkScan.statDetectionsCount++;
        }

        /// <summary>The engine's own data folder (verdict cache, results, quarantine, lists).</summary>
        internal static string getDataPath(string name)
        {
            string folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlraVia"), "Engine");
            return Path.Combine(folder, name);
        }

        #region SearchDir helpers (ScanManager.cs)

        internal class ScanProgressEventArgs : EventArgs
        {
            public string Target;
        }

        // Raised for each folder SearchDir adds.
        internal static event EventHandler<ScanProgressEventArgs> il;
        private static Func<char, bool> iu;

        private static bool IsPathSeparator(char c)
        {
            return c == '\\' || c == '/';
        }

        // A folder worth walking: a non-empty path to a folder that exists.
        private static bool SanityCheck(object target)
        {
            string path = target as string;
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        #endregion
    }
}
