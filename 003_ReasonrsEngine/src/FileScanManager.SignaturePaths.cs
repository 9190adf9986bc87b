/*
 * Gathers every file or directory listed in the signature path table, expands directories into
 * their files, and adds each file not already in the shared allFileObjects map as a FileObject
 * with its own ScanObject. The walk runs in two passes: the first resolves the table's keys into
 * one list of file paths, and the second builds the objects and raises the file, detection and
 * progress handlers. Between steps it checks the shared cancel and pause flags. The caller passes
 * scanProgress by reference, and it moves toward endScanProgress as files are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Reason.rsEngine
{
    public static partial class FileScanManager
    {
        internal static void aquireAllFileObjects_SignaturePaths(ref Dictionary<String, FileObject> allFileObjects, ref Single scanProgress, Int32 endScanProgress, Boolean debug,
            ref System.Text.StringBuilder sbDebug, ref Int32 scanned)
        {
            // Reused for each file added in the second pass.
            FileObject fileObject;

            #region SignaturePaths

            if (true)
            {
                try
                {
                    // Cancel returns at once and leaves the map as it is; pause blocks this thread
                    // inside pauseBulkScanThread.
                    if (FileScanManager.cancelBulkScan) { return; }
                    if (FileScanManager.pauseBulkScan) { ScanManager.pauseBulkScanThread(); }

                    List<string> filesInDirectories = new List<string>();
                    Dictionary<string, KeyValuePair<string, ScanObject.Risks>> dictSignaturePaths = SignatureManager.getSignaturesPaths();

                    if (dictSignaturePaths != null && dictSignaturePaths.Count() > 0)
                    {
                        // Counts every entry, skipped ones included, so the progress message goes
                        // out on every tenth table entry.
                        Int32 iCount = 0;

                        foreach (KeyValuePair<String, KeyValuePair<String, ScanObject.Risks>> path in dictSignaturePaths)
                        {
                            try
                            {
                                iCount++;
                                // Keys that are a bare wildcard or start with a device or
                                // systemroot prefix are skipped here, not checked against the
                                // disk.
                                if (path.Key == "*") { continue; }
                                else if (path.Key.StartsWith(@"\Device\HarddiskVolume", StringComparison.OrdinalIgnoreCase)) { continue; }
                                else if (path.Key.StartsWith(@"\systemroot", StringComparison.OrdinalIgnoreCase)) { continue; }

                                if (Directory.Exists(path.Key))
                                {
                                    if (iCount % 10 == 0)
                                    {
                                        if (bulkScanProgressHandler != null) { bulkScanProgressHandler((Int32)scanProgress, "SignaturePaths: " + Path.GetDirectoryName(path.Key)); }
                                    }

                                    // Directories are expanded with SearchOption.AllDirectories,
                                    // so files in subfolders are collected as well.
                                    appendFilesInDirectory(ref filesInDirectories, path.Key, scanProgress, true, SearchOption.AllDirectories, true);
                                }
                                else if (File.Exists(path.Key))
                                {
                                    if (iCount % 10 == 0)
                                    {
                                        if (bulkScanProgressHandler != null) { bulkScanProgressHandler((Int32)scanProgress, "SignaturePaths: " + Path.GetDirectoryName(path.Key)); }
                                    }

                                    // A single file key is added only once to the list.
                                    if (!filesInDirectories.Contains(path.Key)) { filesInDirectories.Add(path.Key); }
                                }
                            }
                            catch (Exception exPath) { LogManager.logError("rsEngine.aquireAllFileObjects_SignaturePaths0", "SignatureManager_Path", path.Key, "", exPath); }
                        }
                        // Reports one point above the current progress while it is still below the
                        // end, but scanProgress itself does not change.
                        if (bulkScanProgressHandler != null) { bulkScanProgressHandler(endScanProgress > scanProgress ? ((Int32)scanProgress) + 1 : ((Int32)scanProgress), ""); }
                    }

                    if (FileScanManager.cancelBulkScan) { return; }
                    if (FileScanManager.pauseBulkScan) { ScanManager.pauseBulkScanThread(); }

                    if (filesInDirectories.Count > 0)
                    {
                        if (bulkScanCategoryHandler != null) { bulkScanCategoryHandler(ScanManager.ScanCategories.Files); }

                        // Distinct removes paths that both a directory expansion and a file key
                        // produced.
                        filesInDirectories = filesInDirectories.Distinct().ToList();
                        // Spreads the room left below endScanProgress - 1 evenly over the files,
                        // for example start 40, end 60 and 19 files give a step of (60 - 1 - 40) /
                        // 19 = 1.
                        Single statusStep = ((Single)(endScanProgress - 1 - scanProgress)) / (filesInDirectories.Count() > 0 ? filesInDirectories.Count() : 1);

                        // Raised once per call that found files, not once per file.
                        scanned++;

                        foreach (String filesInDirectory in filesInDirectories)
                        {
                            try
                            {
                                // A file already in the shared map, keyed by its fixPath form, is
                                // skipped, so it is neither counted nor reported again.
                                if (!allFileObjects.ContainsKey(fixPath(filesInDirectory)))
                                {
                                    if (FileScanManager.cancelBulkScan) { return; }
                                    if (FileScanManager.pauseBulkScan) { ScanManager.pauseBulkScanThread(); }

                                    oResultsBulkScan.statFilesCount++;

                                    fileObject = new FileObject(filesInDirectory);
                                    fileObject.ScanObject = new ScanObject(fileObject.FilePath);
                                    allFileObjects.Add(fixPath(fileObject.FilePath), fileObject);

                                    if (debug) { sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + Environment.NewLine + "SignaturePaths" + ": " + fileObject.FilePath + " Scanned" + ": " + fileObject.FilePath + Environment.NewLine); }
                                    if (bulkScanFileHandler != null) { bulkScanFileHandler(fileObject, false); }

                                    // A detection is raised only when the determination ranks
                                    // above ScannedAsSafe in the enum's order.
                                    if (fileObject.ScanObject != null && fileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe)
                                    {
                                        if (bulkScanDetectionHandler != null) { bulkScanDetectionHandler(fileObject); }
                                    }

                                    // Math.Min keeps rounding from carrying progress past
                                    // endScanProgress.
                                    scanProgress = Math.Min(scanProgress + statusStep, endScanProgress);

                                    if (bulkScanProgressHandler != null) { bulkScanProgressHandler((Int32)scanProgress, "SignaturePaths: " + Path.GetDirectoryName(filesInDirectory)); }
                                }
                            }
                            catch (Exception exFilesInDirectory) { LogManager.logError("rsEngine.aquireAllFileObjects_SignaturePaths1", "ErrFilesInDir", null, "filesInDirectory: " + filesInDirectory, exFilesInDirectory); }
                        }
                    }
                }
                catch (Exception exSignaturePaths) { LogManager.logError("rsEngine.aquireAllFileObjects_SignaturePaths2", "ErrSignaturePaths", null, "", exSignaturePaths); oResultsBulkScan.errors.Add("SignaturePaths" + Environment.NewLine + exSignaturePaths.ToString()); }
            }
            #endregion SignaturePaths
        }
    }
}
