/*
 * Gathers files for a bulk scan from three sources into one dictionary keyed by the fixPath form
 * of each path: ASEP file paths, browser and system download records, and a rescan queue. Each
 * method builds a FileObject with a ScanObject for new paths, updates the shared oResultsBulkScan
 * counters and raises the file, progress and detection handlers. All three check the shared
 * cancelBulkScan and pauseBulkScan flags before each item, and they share the caller's dictionary,
 * so a path added by an earlier pass is skipped by later ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace Reason.rsEngine
{
    public static partial class FileScanManager
    {
        #region Internal

        /// <summary>
        /// Adds each ASEP path not already in allFileObjects. A failing entry is logged and the
        /// loop moves on; only a failure outside the loop also lands in oResultsBulkScan.errors.
        /// </summary>
        internal static void aquireAllFileObjects_ASEPs(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, int endScanProgress, bool debug, ref StringBuilder sbDebug, bool ignoreSafes, ref int scanned)
        {
            FileObject oFileObject = default(FileObject);
            try
            {
                float aseScanSpaceAdd = 0;
                List<string> ASEPList = ASEPs.getASEPFilePaths();
                if (((ASEPList == null) == false) && ASEPList.Count > 0)
                {
                    List<string> processedList = new List<string>();
                    // Spreads the remaining progress evenly over the list, e.g. scanProgress 40,
                    // endScanProgress 60 and 10 paths give 2 per path, so progress reaches 60
                    // after the last one.
                    aseScanSpaceAdd = (endScanProgress - scanProgress) / ASEPList.Count;
                    foreach (var aseFilePath in ASEPList)
                    {
                        // Returning here leaves the rest of the list unvisited and progress short
                        // of endScanProgress.
                        if (cancelBulkScan) { return; }
                        if (pauseBulkScan) { ScanManager.pauseBulkScanThread(); }
                        try
                        {
                            // Progress and the scanned count advance for every entry, including
                            // duplicates and skipped ones, so the even split above still adds up.
                            scanProgress = scanProgress + aseScanSpaceAdd;
                            scanned++;
                            // The list may repeat a path; processedList holds raw paths, so a
                            // repeat is handled once, while the dictionary check below catches
                            // paths already added in fixPath form.
                            if (processedList.Contains(aseFilePath) == false)
                            {
                                if (aseFilePath.Length > 0 && allFileObjects.ContainsKey(fixPath(aseFilePath)) == false)
                                {
                                    oFileObject = new FileObject(aseFilePath);
                                    if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, "Adding File to FileObject Queue: " + oFileObject.FileName + ""); }

                                    oResultsBulkScan.statFilesCount++;
                                    oResultsBulkScan.statASEPsCount++;

                                    // The file is kept unless WFPProtected is true and ignoreSafes
                                    // is true; in that case it is still counted in the stats above
                                    // but not added.
                                    if (oFileObject.WFPProtected == false | ignoreSafes == false)
                                    {
                                        oFileObject.ScanObject = new ScanObject(oFileObject.ExpirationCheckSum);

                                        allFileObjects.Add(fixPath(oFileObject.FilePath), oFileObject);
                                        if (debug) { sbDebug.Append(DateTime.Now.ToLongTimeString() + " Adding File to FileObject Queue: " + oFileObject.ExpirationCheckSum + " - " + oFileObject.FilePath + "" + Environment.NewLine); }

                                        if (bulkScanFileHandler != null) { bulkScanFileHandler(oFileObject, false); }

                                        if (oFileObject.ScanObject != null)
                                        {
                                            // Determinations ordered after ScannedAsSafe in the
                                            // enum count as detections and go to the detection
                                            // handler.
                                            if (oFileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe)
                                            {
                                                bulkScanDetectionHandler?.Invoke(oFileObject);
                                            }
                                        }
                                    }
                                }
                                processedList.Add(aseFilePath);
                            }
                        }
                        catch (Exception ex)
                        {
                            writeErrorLog("FileScanManager", "aquireAllFileObjects_ASEPList", "ASEP Error: " + aseFilePath, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writeErrorLog("FileScanManager", "aquireAllFileObjects_ASEPList", "aquireAllFileObjects_ASEPList", ex);
                oResultsBulkScan.errors.Add("aquireAllFileObjects_ASEPList: " + getExceptionMessageWithLine(ex));
            }
        }

        /// <summary>
        /// Collects recent downloads and adds files that pass the filters below; unlike the ASEP
        /// pass, it does nothing without a valid license and does not advance scanProgress.
        /// </summary>
        internal static void aquireAllFileObjects_Downloads(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, bool debug, ref StringBuilder sbDebug, ref int scanned)
        {
            if(validateLicense(true, "aquireAllFileObjects_Downloads") == false ) { return; }
            try
            {
                List<DownloadedFile> downloads = new List<DownloadedFile>();
                // The first source is always read; each browser source is added only when its
                // setting is on.
                downloads.AddRange(MSEUtils.getDownloadFiles());
                if (Globals.settings.Read.BrowserSupport.getDownloadsFromInternetExplorer) { downloads.AddRange(InternetExplorer.getDownloadsInternetExplorer()); }
                if (Globals.settings.Read.BrowserSupport.getDownloadsFromChrome) { downloads.AddRange(Chrome.getDownloadsGoogleChrome()); }
                if (Globals.settings.Read.BrowserSupport.getDownloadsFromFirefox) { downloads.AddRange(Firefox.getDownloadsMozillaFirefox()); }

                if (downloads.Count > 0)
                {
                    int d = 0;
                    // Newest downloads come first, so the cap at the end of the loop keeps the
                    // most recent ones.
                    foreach (var f in downloads.OrderByDescending(a => a.DownloadDate))
                    {
                        try
                        {
                            if (cancelBulkScan) { return; }
                            if (pauseBulkScan) { ScanManager.pauseBulkScanThread(); }

                            // scanned counts every record visited, including those skipped by the
                            // filters below.
                            scanned++;

                            if (File.Exists(f.FilePath) == false) { continue; }

                            // Records whose URL has five or fewer characters are skipped, and so
                            // are shortcut and torrent files.
                            if (f.URL.Length <= 5) { continue; }

                            if (f.FilePath.EndsWith(".url", StringComparison.OrdinalIgnoreCase)) { continue; }
                            if (f.FilePath.EndsWith(".torrent", StringComparison.OrdinalIgnoreCase)) { continue; }

                            // Files larger than 20971520 (20 × 1024 × 1024) are skipped.
                            if (getFileSizeFromPath(f.FilePath) > 20971520L) { continue; }

                            if (allFileObjects.ContainsKey(fixPath(f.FilePath)) == false)
                            {
                                FileObject oFileObject = new FileObject(f.FilePath);
                                // Keeps the download URL on the object, which the other two passes
                                // do not set.
                                oFileObject.FileSourceURL = f.URL;
                                oResultsBulkScan.statFilesCount++;
                                oResultsBulkScan.statDownloadsCount++;

                                oFileObject.ScanObject = new ScanObject(oFileObject.ExpirationCheckSum);

                                allFileObjects.Add(fixPath(oFileObject.FilePath), oFileObject);

                                if (debug) { sbDebug.Append(DateTime.Now.ToLongTimeString() + " Adding File to rsFileObject Queue: " + oFileObject.ExpirationCheckSum + " - " + oFileObject.FilePath + "" + Environment.NewLine); }

                                if (bulkScanFileHandler != null) { bulkScanFileHandler(oFileObject, false); }

                                if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, "Adding File to FileObject Queue: " + oFileObject.FileName + ""); }

                                if (oFileObject.ScanObject != null)
                                {
                                    if (oFileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe)
                                    {
                                        if (bulkScanDetectionHandler != null) { bulkScanDetectionHandler(oFileObject); }
                                    }
                                }
                            }


                            // Only records that reach this line are counted; d is compared before
                            // the increment, so the loop breaks after the 152nd such record.
                            // Records skipped by a continue or an exception do not count.
                            if(d++ > 150) { break; }
                        }
                        catch (Exception ex)
                        {
                            // Unlike the ASEP pass, a per-record error is also added to the scan
                            // results.
                            writeErrorLog("FileScanManager", "aquireAllFileObjects_Downloads", "Downloads Error: ", ex);
                            oResultsBulkScan.errors.Add("aquireAllFileObjectsFrom_Downloads: " + getExceptionMessageWithLine(ex));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writeErrorLog("FileScanManager", "aquireAllFileObjects_Downloads", "aquireAllFileObjects_Downloads", ex);
                oResultsBulkScan.errors.Add("aquireAllFileObjects_Downloads: " + getExceptionMessageWithLine(ex));
            }
        }

        /// <summary>
        /// Adds files from the rescan queue and takes each visited entry off the queue. readyOnly
        /// picks readyRescanQueue over getRescanQueue.
        /// </summary>
        internal static void aquireAllFileObjects_RescanQueue(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, bool debug, ref StringBuilder sbDebug, bool readyOnly, ref int scanned)
        {
            FileObject oFileObject = default(FileObject);
            if (validateLicense(true, "aquireAllFileObjects_RescanQueue") == false) { return; }
            try
            {
                Dictionary<string, string> RescanQueue = new Dictionary<string, string>();
                if (readyOnly == true)
                {
                    RescanQueue = readyRescanQueue();
                }
                else
                {
                    RescanQueue = getRescanQueue();
                }
                if (RescanQueue.Count > 0)
                {
                    foreach (var downloadItem in RescanQueue)
                    {
                        // Entries not reached after a cancel stay in the queue, since removal
                        // happens per entry.
                        if (cancelBulkScan) { return; }
                        if (pauseBulkScan) { ScanManager.pauseBulkScanThread(); }

                        // Missing files are dropped from the queue before scanned is incremented,
                        // so they are not counted.
                        if (File.Exists(downloadItem.Key) == false) { RescanQueueRemove(downloadItem.Key, downloadItem.Value); continue; }

                        scanned++;

                        // A path already gathered by an earlier pass is removed from the queue
                        // rather than added twice.
                        if (allFileObjects.ContainsKey(fixPath(downloadItem.Key))) { RescanQueueRemove(downloadItem.Key, downloadItem.Value); continue; }
                        oFileObject = new FileObject(downloadItem.Key);

                        oResultsBulkScan.statFilesCount++;
                        oResultsBulkScan.statDownloadsCount++;

                        oFileObject.ScanObject = new ScanObject(oFileObject.ExpirationCheckSum);

                        allFileObjects.Add(fixPath(oFileObject.FilePath), oFileObject);

                        if (debug) { sbDebug.Append(DateTime.Now.ToLongTimeString() + " Adding File to FileObject Queue: " + oFileObject.ExpirationCheckSum + " - " + oFileObject.FilePath + "" + Environment.NewLine); }

                        if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, "Adding File to FileObject Queue: " + oFileObject.FileName + ""); }

                        if (bulkScanFileHandler != null) { bulkScanFileHandler(oFileObject, false); }

                        if (oFileObject.ScanObject != null)
                        {
                            if (oFileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe)
                            {
                                if (bulkScanDetectionHandler != null) { bulkScanDetectionHandler(oFileObject); }
                            }
                        }

                        // The entry is removed once it is in the dictionary. There is no per-entry
                        // catch here, so an exception ends the whole pass, and any later entries
                        // stay queued.
                        RescanQueueRemove(downloadItem.Key, downloadItem.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for any exception, including one from a single entry, since the loop has
                // no inner handler.
                writeErrorLog("FileScanManager", "aquireAllFileObjects_RescanQueue", "aquireAllFileObjects_RescanQueue", ex);
                oResultsBulkScan.errors.Add("aquireAllFileObjects_RescanQueue: " + getExceptionMessageWithLine(ex));
            }
        }

        #endregion Internal
    }
}
