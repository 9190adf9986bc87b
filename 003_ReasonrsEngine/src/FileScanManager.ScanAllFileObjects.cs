/*
 * Selects which files in a collection need a cloud scan, scans their distinct checksums in groups,
 * and then rescans the files the group scans flag. Selection adds a file when one of several
 * conditions says it needs a scan and scanIsSafe still agrees. The chosen files go into the
 * caller's FileObjects dictionary, and the source dictionary is cleared. Checksums from failed
 * groups build up in queueForRescan, and detections build up in rescanQueue. A rescan through
 * scanFiles then settles what it can, and up to 749 leftover checksums are queued with QueueRescan
 * for a later pass. Cancel and pause flags are checked between steps, and progress, category and
 * stage handlers are raised along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Reason.rsEngine
{
    public static partial class FileScanManager
    {
        #region "Methods"
        /// <summary>
        /// Internal method for scanning a collection of file objects.
        /// This method determines which files in the collection of file objects to scan based on the rescan queue,
        /// the cached scan results and the safe check, scans them in groups and rescans the detected files.
        /// </summary>
        /// <param name="allFileObjects">All the files objects to scan</param> 
        /// <param name="FileObjects">A reference to the collection of file objects</param>
        /// <param name="ignoreExpiration">Scan files even if their cached results have not expired</param>
        /// <param name="alwaysIncludeDetections">Always include detections (even if the same checksum has an unexpired result)</param>
        /// <param name="scanProgress">A reference to the scan progress percentage complete</param>
        /// <param name="endScanProgress">The end value of the scan progress percentage</param> 
        /// <param name="debug">Indicates whether or not to return debug messages</param> 
        /// <param name="sbDebug">Returns a reference to the string builder containing the debug messages</param> 
        /// <param name="errorAPI">Out variable to hold what error occurred during scan.</param>
        /// <param name="rescan">Indicates whether or not to rescan the detected files</param> 
        /// <param name="ignoreSafes">Indicates whether or not to skip safes</param>
        /// <param name="scanType">The scan type: initial, full or quick</param>
        /// <returns>Function return TRUE if the scan completed; otherwise it returns FALSE.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool scanAllFileObjects(ref Dictionary<string, FileObject> allFileObjects,
            ref Dictionary<string, FileObject> FileObjects, bool ignoreExpiration,
            bool alwaysIncludeDetections, ref float scanProgress, int endScanProgress,
            bool debug, ref StringBuilder sbDebug, out bool errorAPI, bool rescan, bool ignoreSafes,
            ScanManager.ScanTypes scanType)
        {
            // An out parameter must be assigned before any return, including the early return from
            // the validation check just below, so errorAPI starts as false here. Only the branch
            // for more than 15% missing checksums sets it to true.
            errorAPI = false;
            // Only the branch for a "watchdog" exception sets this to false. Errors caught
            // elsewhere are logged but still return true, while cancellation and a failed
            // checkScanAllowed return false directly.
            var ReturnValue = true;

            #region "Support Method Variables"
            // Declared outside the try blocks because it lives through both phases. The group
            // scans fill it with the checksums whose results must be pulled later, the rescan
            // phase removes the ones it settles, and the pull phase queues whatever is left.
            var queueForRescan = new List<string>();
            #endregion

            #region "Validation"
            // Make sure the scan is allowed to run.
            if (!checkScanAllowed(true, StringLookup.Strings.Get(238998))) return false;
            #endregion

            #region Queue Files (if Possible) For Bulk Scanning
            // This outermost try catches whatever the inner handlers let through. It logs the
            // error and adds it to oResultsBulkScan.errors, but it leaves ReturnValue unchanged.
            try
            {
                // These notifications are raised even when the input is empty, so a listener
                // always sees the Connecting category and the current progress at least once.
                if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.Connecting);
                if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, "");

                // When the input is empty, selection, scanning and post-scan are all skipped and
                // the method returns true.
                if (allFileObjects.Count > 0)
                {
                    // Create a new list to hold the results.
                    var rescanQueue = new List<string>();

                    #region Skip the bulk scan.
                    // Cancellation is checked before any cloud work starts. If pause is set,
                    // RunBulkScanHelper is called before work goes on.
                    if (cancelBulkScan) return false;
                    if (pauseBulkScan) RunBulkScanHelper();
                    #endregion

                    // Let the handler know we are connecting to the cloud.
                    if (StageHandler != null) StageHandler(stageBulkScan.connectToCloud);
                    // The Connecting category is raised a second time, here right after the
                    // connectToCloud stage notification.
                    if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.Connecting);

                    // Errors in selection, grouping or the group scans land in the catch below.
                    // After it runs, the post-scan stage still goes ahead with whatever
                    // rescanQueue and queueForRescan hold by then.
                    try
                    {
                        #region Process all the files on the drive

                        #region Select the files to scan
                        // Get the cached dictionary of files awaiting a rescan.
                        var fileQueue = readyRescanQueue();

                        // Loop through and pick the files to scan.
                        foreach (var f in allFileObjects)
                        {
                            // Each file has its own try block, so an exception on one entry is
                            // logged and that file is simply left out of the scan.
                            try
                            {
                                // A cancel during selection returns false at once and leaves
                                // FileObjects only partly filled.
                                if (cancelBulkScan)
                                {
                                    return false;
                                }

                                // If pause is set while a file is being looked at,
                                // RunBulkScanHelper is called before that file is examined.
                                if (pauseBulkScan)
                                {
                                    RunBulkScanHelper();
                                }

                                // Skip empty and already added items.
                                if (f.Value == null || FileObjects.ContainsKey(f.Key)) continue;

                                // A ScanObject is created from the file's ExpirationCheckSum when
                                // it is missing, so the isExpired and ScanDetections checks below
                                // always have an object to read.
                                if (f.Value.ScanObject == null)
                                {
                                    // Create a scan object.
                                    f.Value.ScanObject = new ScanObject(f.Value.ExpirationCheckSum);
                                }

                                // Track whether or not to scan
                                var scanFile = ignoreExpiration
                                               || fileQueue.ContainsKey(f.Key.ToLower())
                                               || f.Value.ScanObject.isExpired()
                                               || (alwaysIncludeDetections && f.Value.ScanObject.ScanDetections != null &&
                                                   f.Value.ScanObject.ScanDetections.Count > 0);

                                // Check for safe again for last-second additions.
                                if (scanFile)
                                {
                                    // A file is picked when expiration is ignored, when its
                                    // lowercased key is in the rescan queue, when its cached
                                    // result has expired, or when detections must always be
                                    // included and it has any. scanIsSafe then gets the final
                                    // word. Its fourth argument is true only for Initial and Quick
                                    // scans.
                                    scanFile = scanIsSafe(f.Value, true, ignoreSafes,
                                        (scanType == ScanManager.ScanTypes.Initial || scanType == ScanManager.ScanTypes.Quick),
                                        null);
                                }

                                // Files that failed either test stay out of FileObjects and later
                                // count toward statIgnoreFilesCount.
                                if (scanFile)
                                {
                                    // The ContainsKey check above means Add never meets a key that
                                    // is already present.
                                    FileObjects.Add(f.Key, f.Value);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The failing file is logged under the "scanFile" label and left
                                // out, and the loop goes on.
                                errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanFile", ex);
                            }
                        }
                        // This runs before allFileObjects is cleared, because the count is read
                        // from it. Entries that were already in FileObjects before this call also
                        // lower the result. For example, 100 inputs with 80 selected gives 20.
                        oResultsBulkScan.statIgnoreFilesCount = (allFileObjects.Count - FileObjects.Count);

                        // Release the source collection.
                        allFileObjects.Clear();
                        #endregion

                        #region Queue Files

                        // Verify we have valid items.
                        if (FileObjects.Count > 0)
                        {
                            // Files that share a checksum are scanned once. For example, three
                            // copies of one file give a single entry in rescanArray, and all three
                            // are updated later through that checksum.
                            try
                            {
                                // Get the distinct checksums.
                                var rescanArray = FileObjects.Values.Select(a => a.ExpirationCheckSum).Distinct().ToList();

                                // Track the checksums returned by the scan.
                                var scannedHashes = new List<string>();

                                // Split the checksums into groups.
                                var rescanSyncArray = rescanArray.Select(toHashGroupItem)
                                                      .GroupBy(getHashGroupKey).Select(getHashGroupValues).ToList();

                                // Scan each group.
                                foreach (var rescanSyncValue in rescanSyncArray)
                                {
                                    // Each group has its own try block, so one failed group is
                                    // logged and the next group is still scanned.
                                    try
                                    {
                                        // Stop processing.
                                        if (cancelBulkScan)
                                        {
                                            // A cancel between groups returns false and skips the
                                            // post-scan rescan and the pull queueing.
                                            return false;
                                        }

                                        // Pause processing.
                                        if (pauseBulkScan)
                                        {
                                            // If pause is set between groups, RunBulkScanHelper is
                                            // called before the next group is sent.
                                            RunBulkScanHelper();
                                        }

                                        // Empty groups are skipped and get no share of the
                                        // progress range.
                                        if (rescanSyncValue.Count <= 0) continue;

                                        // Set up new lists.
                                        var rescanDetections = new List<string>();
                                        // scanBulk assigns both lists through its out parameters,
                                        // so the lists created here are replaced.
                                        var scannedFiles = new List<string>();

                                        // Set the progress.
                                        var groupEndProgress = (int)scanProgress + (int)((float)(endScanProgress - scanProgress) / rescanSyncArray.Count - 2f);

                                        // Pass the items to the bulk scanning process.
                                        var resultsPull = false;
                                        // Each group gets an equal share of the remaining
                                        // progress, less 2. For example, with scanProgress 10,
                                        // endScanProgress 70 and 4 groups, groupEndProgress is 10
                                        // + (60 / 4 - 2) = 23. scanProgress is passed by ref, so
                                        // scanBulk can move it forward. The group's checksums are
                                        // queued for a pull only when scanBulk both fails and sets
                                        // resultsPull.
                                        if (!scanBulk(ref FileObjects, rescanSyncValue, out scannedFiles, out rescanDetections, ref scanProgress, groupEndProgress, debug, ref sbDebug, out resultsPull, scanType) && resultsPull)
                                        {
                                            // Add the files to the files to pull.
                                            queueForRescan.AddRange(rescanSyncValue);
                                        }

                                        // The checksums that scanBulk reports as scanned are
                                        // gathered here for the whole loop.
                                        if (scannedFiles.Count > 0)
                                        {
                                            scannedHashes.AddRange(scannedFiles);
                                        }

                                        // Detections from this group are collected so the
                                        // post-scan phase can rescan them.
                                        if (rescanDetections.Count > 0)
                                        {
                                            rescanQueue.AddRange(rescanDetections);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The group error is logged and also recorded in the
                                        // results, so it shows up in oResultsBulkScan.errors.
                                        errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Scan", ex);
                                        oResultsBulkScan.errors.Add("A bulk scan error has occurred. The error was: " + ex.Message);
                                    }
                                }

                                // Check for bulk scan errors.
                                try
                                {
                                    // Validate the cloud is available (by checking the percent of files missing).
                                    if (queueForRescan.Count > 0)
                                    {
                                        // The number of queued checksums is divided by the number
                                        // of selected files. For example, 16 queued out of 100
                                        // gives 0.16, which is above 0.15 and treated as the cloud
                                        // being unavailable. 15 out of 100 is not above it, so
                                        // those checksums move into rescanQueue.
                                        if ((double)queueForRescan.Count / FileObjects.Count > 0.15)
                                        {
                                            // Update the error if the percentage is off.
                                            oResultsBulkScan.errors.Add("The Known Malware rsCloud is not available. The error was: Missing 15% of checksums.");
                                            // errorCritical is built from a looked-up prefix, the
                                            // product name and a connection hint.
                                            oResultsBulkScan.errorCritical = StringLookup.Strings.Get(239336) + GetProductName() + " is not connected. Please verify an internet, proxy, or firewall issue.";
                                            // Setting errorAPI blocks both the rescan phase and
                                            // the pull queueing below, and it also reports the
                                            // outage to the caller.
                                            errorAPI = true;
                                        }
                                        else
                                        {
                                            // Verify each file checksum does not exist in the queued list already. 
                                            foreach (var q in queueForRescan)
                                            {
                                                // The merge skips checksums that are already in
                                                // rescanQueue, so a checksum that was both detected
                                                // and missing is rescanned only once.
                                                if (rescanQueue.Contains(q)) continue;

                                                // Add the new file.
                                                rescanQueue.Add(q);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure in the missing-checksum check is only logged.
                                    // errorAPI and the queues keep whatever state they had
                                    // reached.
                                    errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Track Folder Files", ex);
                                }

                                // Clean up.
                                if (rescanArray != null)
                                {
                                    // The working lists are cleared and released once the group
                                    // scans are done.
                                    rescanArray.Clear();
                                    rescanArray = null;
                                }

                                if (scannedHashes != null)
                                {
                                    scannedHashes.Clear();
                                    scannedHashes = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                // This catch covers grouping and anything the per-group handlers
                                // did not catch. It logs the error under the "Bulk Scan" label.
                                errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Bulk Scan", ex);
                                // The message is added to oResultsBulkScan.errors so callers can
                                // see that the bulk scan failed, not just the log.
                                oResultsBulkScan.errors.Add("A bulk scan error has occurred. The error was: " + ex.Message);
                            }
                        }
                        #endregion

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Log the error.
                        errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), StringLookup.Strings.Get(239518), ex);
                        // The error is added to the results before the "watchdog" check, so it is
                        // recorded either way.
                        oResultsBulkScan.errors.Add("A bulk scan error has occurred. The error was: " + ex.Message);
                        // Only an exception whose message contains "watchdog" is treated as a
                        // cloud outage. Any other exception here leaves ReturnValue true and
                        // errorAPI false.
                        if (ex.Message.Contains("watchdog"))
                        {
                            // The outage message goes to ErrorHandler when one is attached, and it
                            // is recorded in the results as well.
                            if (ErrorHandler != null) ErrorHandler("The Known Malware rsCloud is not available. The error was: Missing 15% of checksums.");
                            oResultsBulkScan.errors.Add("The Known Malware rsCloud is not available. The error was: Missing 15% of checksums.");
                            oResultsBulkScan.errorCritical = StringLookup.Strings.Get(239336) + GetProductName() + " is not connected. Please verify an internet, proxy, or firewall issue.";
                            // This is the only place the method ends with false without an early
                            // return. The post-scan steps below still run.
                            ReturnValue = false;
                        }
                    }

                    // The post stage is raised even after the catch above, so listeners always see
                    // it unless the method returned early.
                    if (StageHandler != null) StageHandler(stageBulkScan.post);

                    #region Post scan
                    // scanProgress is increased by 1 first, and then the new value is cast and
                    // reported.
                    if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)(scanProgress = scanProgress + 1), "Running post-scan logic.");

                    // A cancel here skips both the rescan and the pull queueing.
                    if (cancelBulkScan)
                    {
                        return false;
                    }

                    // If pause is set, RunBulkScanHelper is called before post-scan work begins.
                    if (pauseBulkScan)
                    {
                        RunBulkScanHelper();
                    }

                    // Rescan detected files.
                    if (rescan && !errorAPI && rescanQueue.Count > 0)
                    {
                        // The rescan only runs when rescan is requested, no cloud outage was
                        // flagged and there is something to rescan. A failure anywhere inside it
                        // is caught as one error.
                        try
                        {
                            // Update.
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.Files);
                            // scanProgress moves forward by one more step. The message builds a
                            // count with looked-up text, and the plural suffix is left out when
                            // the count is 1.
                            if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)(scanProgress = scanProgress + 1), "Rescanning " + rescanQueue.Count + StringLookup.Strings.Get(239682) + (rescanQueue.Count == 1 ? "" : StringLookup.Strings.Get(1208)) + StringLookup.Strings.Get(121066));

                            // Debug
                            if (debug)
                                sbDebug.AppendLine(
                                    DateTime.Now.ToLongTimeString() + ": " + "Rescanning " +
                                    rescanQueue.Count.ToString());

                            // Set up a list of files to process
                            var fileObjectsToScanAgain = new List<FileObject>();

                            // Loop through each file to scan again.
                            foreach (var filePathToScan in rescanQueue)
                            {
                                // Try to get the file object.
                                var fileToRescan = FileObjects.Values.First(r => r.ExpirationCheckSum == filePathToScan);

                                // Verify we got something.
                                if (fileToRescan != null)
                                {
                                    // This reports progress for each file without moving
                                    // scanProgress forward.
                                    if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, "Rescanning " + rescanQueue.Count + StringLookup.Strings.Get(239682) + (rescanQueue.Count == 1 ? "" : StringLookup.Strings.Get(1208)) + "Checking disk for _statusFile: " + fileToRescan.FileName + ".");

                                    // Add the file to the list to rescan.
                                    fileObjectsToScanAgain.Add(fileToRescan);
                                }
                            }

                            // Check for no queued files.
                            if (fileObjectsToScanAgain.Count > 0)
                            {
                                // Notify that we are going to the cloud.
                                if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.Connecting);
                                // scanFiles returns one status per checksum, and the loop below
                                // reads that status through Key and Value. The rescan set is the
                                // first FileObject found for each queued checksum.
                                if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, "");

                                // Pass the items to the bulk scanning process.
                                var statusScanFilesAgain = scanFiles(fileObjectsToScanAgain, true, false, ScanFileSources.Scan, false);

                                // Verify 
                                if (statusScanFilesAgain.Count > 0)
                                {
                                    #region Process Detections
                                    // Each status is matched back to a file through its checksum,
                                    // and it drives the stats, the handlers and the cleanup of the
                                    // rescan queue.
                                    foreach (var ssfa in statusScanFilesAgain)
                                    {
                                        // Each result has its own try block, so a failure on one
                                        // checksum is recorded and the rest are still processed.
                                        try
                                        {
                                            #region Skip the bulk scan.
                                            // A cancel while results are processed returns false,
                                            // and the pull queueing is skipped.
                                            if (cancelBulkScan)
                                            {
                                                return false;
                                            }

                                            // If pause is set, RunBulkScanHelper is called before
                                            // this result is handled.
                                            if (pauseBulkScan)
                                            {
                                                RunBulkScanHelper();
                                            }
                                            #endregion

                                            #region Verify the file still exists.
                                            // Get the rescanned file.
                                            var fileObjectFromFileObjects = FileObjects.Values.First(f => f.ExpirationCheckSum == ssfa.Key);
                                            // The file found here is the first one with an exactly
                                            // matching checksum, and it stands in for every copy
                                            // in the debug lines and the handler calls.
                                            if (fileObjectFromFileObjects != null)
                                            {
                                                // Update.
                                                if (debug)
                                                    sbDebug.AppendLine(
                                                        DateTime.Now.ToLongTimeString() + ": " + "Posting for rescanned item: " +
                                                        fileObjectFromFileObjects.ExpirationCheckSum + "::" + fileObjectFromFileObjects.FilePath + ".");

                                                // Notify that we're analyzing the file.
                                                if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FileAnalysis);
                                                // The file's analysis is reported with its display
                                                // path before bulkScanFileHandler is called for it.
                                                if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, "Analyzing results for file: " + GetDisplayPath(fileObjectFromFileObjects.FilePath));

                                                // Perform remediation.
                                                if (bulkScanFileHandler != null) bulkScanFileHandler(fileObjectFromFileObjects, true);

                                                // Track for Windows notification stats.
                                                if (ssfa.Value == ScanResultStatuses.Undefined_SendFile && !IsItemInGlobalList("-1", fileObjectFromFileObjects.ExpirationCheckSum) && !IsItemInGlobalList("-1", fileObjectFromFileObjects.FilePath.ToLower()))
                                                {
                                                    // Undefined_SendFile results are counted only when
                                                    // neither the checksum nor the lowercased path is in
                                                    // the global list "-1".
                                                    oResultsBulkScan.statSendFilesCount++;
                                                }

                                                // Track the issue if any.
                                                if (ssfa.Value == ScanResultStatuses.HasResults)
                                                {
                                                    #region File Object Scan Results
                                                    // Every selected file with the same checksum is
                                                    // updated, compared without regard to case. For
                                                    // example, two copies of one detected file each add
                                                    // one to statDetectionsCount.
                                                    foreach (var ff in FileObjects)
                                                    {
                                                        // Only the files with the same checksum.
                                                        if (ff.Value == null) continue;
                                                        if (!string.Equals(ff.Value.ExpirationCheckSum, fileObjectFromFileObjects.ExpirationCheckSum, StringComparison.OrdinalIgnoreCase)) continue;

                                                        // Update the determination.
                                                        LoadScanCache(FileObjects[ff.Key].ScanObject);
                                                        // After the cache is loaded, any determination at or
                                                        // below ScannedAsSafe is not counted as a detection
                                                        // and gets no handler call.
                                                        if (FileObjects[ff.Key].ScanObject.ScanDetermination <= ScanDetermination.ScannedAsSafe) continue;

                                                        // Add the consequences.
                                                        oResultsBulkScan.statDetectionsCount++;

                                                        // Add to the handler.
                                                        if (FileObjects[ff.Key].ScanObject != null && bulkScanDetectionHandler != null) bulkScanDetectionHandler(FileObjects[ff.Key]);

                                                        // Show detection results.
                                                        if (debug)
                                                        {
                                                            sbDebug.AppendLine(
                                                                DateTime.Now.ToLongTimeString() + ": " + FileObjects[ff.Key].ScanObject.DetectionName + " (" + fileObjectFromFileObjects.ExpirationCheckSum + "::" + fileObjectFromFileObjects.FilePath + ".");
                                                        }
                                                    }
                                                    #endregion
                                                }

                                                //  Update.
                                                if (debug)
                                                    sbDebug.AppendLine(
                                                        DateTime.Now.ToLongTimeString() + ": " + "Clean, remediated, or detection action completed successfully for file: " +
                                                        fileObjectFromFileObjects.ExpirationCheckSum + "::" + fileObjectFromFileObjects.FilePath + ".");

                                                // Remove the file from the rescan list. 
                                                if (ssfa.Value == ScanResultStatuses.Clean || ssfa.Value == ScanResultStatuses.HasResults)
                                                {
                                                    // The stored rescan entry is removed only for a
                                                    // definite Clean or HasResults status. Any other
                                                    // status leaves it in place.
                                                    RemoveRescanFile(oResultsBulkScan, fileObjectFromFileObjects.FilePath, fileObjectFromFileObjects.ExpirationCheckSum);
                                                }

                                                // Remove the file from the queued list.
                                                if (queueForRescan.Contains(fileObjectFromFileObjects.ExpirationCheckSum))
                                                {
                                                    // A checksum settled by the rescan is taken out of
                                                    // queueForRescan so the pull phase does not queue it
                                                    // again.
                                                    queueForRescan.Remove(fileObjectFromFileObjects.ExpirationCheckSum);
                                                }
                                            }
                                            #endregion
                                        }
                                        catch (Exception ex)
                                        {
                                            // The error is logged with the failing checksum and
                                            // recorded in the results together with the exception
                                            // message.
                                            errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), StringLookup.Strings.Get(239876) + ssfa.Key, ex);
                                            oResultsBulkScan.errors.Add(StringLookup.Strings.Get(239904) + ssfa.Key + StringLookup.Strings.Get(2456) + ex.Message);
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Update the logs.
                            errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Rescan", ex);
                            // A rescan failure is recorded, and the pull phase below still runs
                            // with whatever remains in queueForRescan.
                            oResultsBulkScan.errors.Add("The files to rescan process did not complete correctly. The error was: " + ex.Message);
                        }
                    }

                    // Process the files to pull.
                    if (!errorAPI && queueForRescan.Count > 0 && FileObjects.Count > 0)
                    {
                        // Files are queued for a pull only when fewer than 750 checksums remain.
                        // At 750 or more, none are queued.
                        try
                        {
                            // Process the checksums to pull when we have less than 750. 
                            if (queueForRescan.Count < 750)
                            {
                                // Loop through the files to retrieve. 
                                foreach (var pullFile in queueForRescan)
                                {
                                    // Set the FileObject to pull.
                                    var fileObjectToPull = FileObjects.Values.First(f => f.ExpirationCheckSum == pullFile);

                                    // Queue the file for a later rescan.
                                    if (fileObjectToPull != null)
                                    {
                                        // Each leftover checksum is queued with the path of the
                                        // first file that carries it and the current time.
                                        QueueRescan(fileObjectToPull.FilePath, pullFile, DateTime.Now);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Update the logs.
                            errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Rescan (Pull)", ex);
                        }
                    }

                    // Clean up.
                    if (rescanQueue != null)
                    {
                        // rescanQueue is cleared at the end. The early cancel returns above skip
                        // this step.
                        rescanQueue.Clear();
                        rescanQueue = null;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Log the error.
                errorHandler(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(238998), "scanAllFileObjects: Bulk Scan", ex);
                // The error is added to the results, and the method still returns the current
                // ReturnValue.
                oResultsBulkScan.errors.Add("The bulk scanning process did not complete correctly. The error was: " + ex.Message);
            }
            #endregion

            // The result is true unless the "watchdog" branch cleared it. Cancellation and a
            // failed checkScanAllowed have already returned false before this point.
            return ReturnValue;
        }
        #endregion
    }
}
