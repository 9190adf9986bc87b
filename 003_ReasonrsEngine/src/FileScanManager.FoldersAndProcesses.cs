/*
 * Builds the shared allFileObjects map for a bulk scan, keyed by fixPath of each file's path, in
 * two passes. One pass takes the files under a folder and the other takes running processes and
 * their loaded modules. The caller owns the map and passes it by reference, so both passes can
 * feed one dictionary and an entry added by one pass is not added again by the other. Both passes
 * move the same ref scanProgress toward endScanProgress and add to the ref scanned counter. Both
 * react to the static cancelBulkScan and pauseBulkScan flags. Every newly listed file is reported
 * through bulkScanFileHandler, and also through bulkScanDetectionHandler when its determination is
 * above ScannedAsSafe.
 */
namespace Reason.rsEngine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;

    using Reason.rsEngine.Utilities;
    using System.Runtime.CompilerServices;

    public static partial class FileScanManager
    {
        /// <summary>
        /// This method populates allFileObjects with the files found in the given folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void aquireAllFileObjects_Folder(string path, bool includeScripts, ref Dictionary<string, FileObject> allFileObjects, 
            ref float scanProgress, int endScanProgress, SearchOption searchOption, bool debug, ref StringBuilder sbDebug, bool isCustomScan, bool skipCachedNotExpired, ref int scanned)
        {
            // When blockedImportantCodeExecution returns true for this method's hash, the method
            // returns at once and leaves allFileObjects and scanProgress unchanged.
            if (FileScanManager.blockedImportantCodeExecution(true, MethodBase.GetCurrentMethod().GetHashCode()))
            {
                return;
            }

            try
            {
                // Tells the listener that the bulk scan is in its scanCriticals stage before any
                // files are listed.
                if (StageHandler != null)
                {
                    StageHandler(stageBulkScan.scanCriticals);
                }

                // Destination list for scanning
                List<String> files = new List<String>();

                // Fills files with the paths found under path, using searchOption and
                // includeScripts; !isCustomScan is passed through as it stands.
                FileScanManager.appendFilesInDirectory(ref files, path, scanProgress, true, searchOption, includeScripts, 0, !isCustomScan, null, 0);

                if (bulkScanProgressHandler != null)
                {
                    // Reports the current progress and then raises scanProgress by one if it is
                    // still below endScanProgress. For example, 20 is reported and 21 is kept, so
                    // the per-file share below is worked out from 21.
                    bulkScanProgressHandler((int)((endScanProgress > scanProgress) ? scanProgress++:scanProgress), "Scanning '" + path + "'");
                }

                // When the bulk scan has been cancelled, the method returns before any file is
                // hashed, and allFileObjects keeps only what earlier passes put in it.
                if (cancelBulkScan)
                {
                    // Last check! Maybe the user has canceled this bulk scan.
                    return;
                }
                // Polls every 500 ms and goes on only after another thread clears pauseBulkScan.
                if (pauseBulkScan)
                {
                    while (pauseBulkScan)
                    {
                        Thread.Sleep(500);
                    }
                }
                // Analyze all the files that have been found. Skip the files that are already cached as safe.
                if (files.Count() > 0)
                {
                    // scanned is raised by the number of listed paths before duplicates are
                    // removed.
                    scanned += files.Count();
                    // Distinct compares the raw strings, so two spellings of one path both stay in
                    // the list; the ContainsKey check below on fixPath catches the second one.
                    files = files.Distinct().ToList(); // Delete duplicates.
                    // Shares what is left of the range evenly across the files. For example,
                    // scanProgress 21, endScanProgress 80 and 30 files give 59 / 30 ≈ 1.97 per
                    // file. The divisor falls back to 1 so the division cannot be by zero.
                    float onePerc = ((float)(endScanProgress - scanProgress) / (files.Count > 0 ? files.Count : 1));
                    string fileName;
                    FileObject foL;
                    ScanObject soL;

                    foreach (string f in files)
                    {
                        try
                        {
                            // Files already in the map, whether from an earlier folder or the
                            // process pass, are not hashed again, but they still move progress
                            // forward below.
                            if (!allFileObjects.ContainsKey(FileScanManager.fixPath(f)))
                            {
                                if (cancelBulkScan)
                                {
                                    return;
                                }
                                if (pauseBulkScan)
                                {
                                    while (pauseBulkScan)
                                    {
                                        Thread.Sleep(500);
                                    }
                                }
                                // Counted before the empty-name check and the cache test, so
                                // skipped files are part of statFilesCount too.
                                oResultsBulkScan.statFilesCount++;

                                fileName = Path.GetFileName(f);
                                // A path with no file name part is skipped with continue, which
                                // also leaves out the progress update at the end of the loop body.
                                if (string.IsNullOrEmpty(fileName))
                                {
                                    continue;
                                }

                                // The ScanObject is keyed by the file's SHA-1 from
                                // ComputeFileSha1, and its expiry and determination decide the
                                // test below.
                                soL = new ScanObject(FileScanManager.ComputeFileSha1(f));
                                // A file is kept when caching is not honoured, when it has no
                                // cached result on disk or that result has expired, or when its
                                // cached result ranks above ScannedAsSafe. Only files with a fresh
                                // cached result of safe or lower are skipped, and those files
                                // still count toward statFilesCount.
                                if (!skipCachedNotExpired || soL.isExpired() || soL.ScanDetermination > ScanDetermination.ScannedAsSafe)
                                {
                                    // PID 0 marks the entry as found on disk rather than through a
                                    // running process.
                                    foL = new FileObject(f, soL.Key);
                                    foL.PID = 0;
                                    foL.ScanObject = soL;
                                    allFileObjects.Add(FileScanManager.fixPath(foL.FilePath), foL);

                                    // Event new file found.
                                    if (bulkScanFileHandler != null)
                                    {
                                        // The false argument is the same one the process pass uses
                                        // when it reports files.
                                        bulkScanFileHandler(foL, false);
                                    }
                                    // The determination read right after the ScanObject is built
                                    // decides whether the file is also reported as a detection.
                                    if (foL.ScanObject != null && foL.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe && bulkScanDetectionHandler != null)
                                    {
                                        bulkScanDetectionHandler(foL);
                                    }
                                }
                            }
                        }
                        catch (Exception exL)
                        {
                            // An error on one file is logged with that file and the scanned
                            // folder, and the loop goes on with the next file.
                            setExceptionsHandler(Source, MethodBase.GetCurrentMethod().Name, StringLookup.Strings.Get("CrypticStrings.log_errorMalwareScanning"), "Error analyzing file '" + f + "' on path: '" + path + "'", exL);
                        }
                        // Outside the per-file try, so progress still moves forward after a failed
                        // or already-known file. The sum and endScanProgress are passed to
                        // getScanProgressBoundSafe.
                        scanProgress = FileScanManager.getScanProgressBoundSafe(scanProgress + onePerc, endScanProgress);

                        if (bulkScanProgressHandler != null)
                        {
                            // GetDisplayPath turns the file path into the text shown with the
                            // progress value.
                            bulkScanProgressHandler((int)scanProgress, "Scanning '" + GetDisplayPath(f) + "'");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-file loop ends the folder pass. It is logged and its
                // message is also added to oResultsBulkScan.errors, so it shows up in the scan
                // results.
                setExceptionsHandler(Source, MethodBase.GetCurrentMethod().Name, StringLookup.Strings.Get("CrypticStrings.log_errorMalwareScanning_1"), null, ex);
                FileScanManager.oResultsBulkScan.errors.Add(StringLookup.Strings.Get("CrypticStrings.log_errorMalwareScanning_2") + ex.Message);
            }
        }

        /// <summary>
        /// This method populates allFileObjects with the files and modules of the running processes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void aquireAllFileObjects_Processes(ref Dictionary<string, FileObject> allFileObjects,
            ref float scanProgress, int endScanProgress,
            bool debug, ref StringBuilder sbDebug,
            bool ignoreSafes, ref int scanned)
        {
            // The same early return as in the folder pass applies.
            if (FileScanManager.blockedImportantCodeExecution(true, MethodBase.GetCurrentMethod().GetHashCode()))
            {
                return;
            }

            try
            {
                float onePerc = 0L;
                // Command lines are read up front for each PID, so a process whose main module
                // cannot be opened can still be matched by PID below.
                Dictionary<int, string> cachedCommandLines = ProcessesUtils.getProcessCommandLines(); // Sometimes we cannot access info of a process, since if the executable has been deleted from disk.
                // The process snapshot is taken once, so processes started after this point are
                // not part of this pass.
                List<Process> processes = ProcessesUtils.getProcessesEx();
                // Holds the fixPath form of each process, command-line and module path handled in
                // this pass. It stops repeats within the pass, including files left out by
                // ignoreSafes.
                List<string> pathsAdded = new List<string>();

                // 1st. Add all processes as Malware Objects and scan it
                onePerc = (float)(endScanProgress - scanProgress) / (processes.Count > 0 ? processes.Count : 1);

                // Progress moves forward by one share per process, with each process getting
                // (endScanProgress − scanProgress) / count. For example, 50 to 90 over 8 processes
                // gives 5 each. Module scans do not move it.
                foreach (Process p in processes)
                {
                    // Returning here leaves every entry added so far in allFileObjects.
                    if (cancelBulkScan)
                    {
                        // Cancel bulk scan.
                        return;
                    }
                    // Polls every 500 ms and goes on only after pauseBulkScan is cleared
                    // elsewhere.
                    if (pauseBulkScan)
                    {
                        while (pauseBulkScan)
                        {
                            Thread.Sleep(500);
                        }
                    }

                    // The share is added before the process is checked, so skipped and failing
                    // processes still move progress forward. This sum is not passed through
                    // getScanProgressBoundSafe.
                    scanProgress += onePerc;
                    scanned++;

                    try
                    {
                        // System processes and the scanner's own process are counted in scanned
                        // but never listed.
                        if (p != null && !ProcessesUtils.isSystemProcess(p) && p.Id != Process.GetCurrentProcess().Id)
                        {
                            string path = "";
                            string pathCMD = "";
                            string pathP2 = "";
                            bool useMPFunction = false;

                            // Reading MainModule can throw when the process cannot be opened; in
                            // that case pathP2 stays empty unless the fallback below is chosen.
                            try
                            {
                                pathP2 = p.MainModule.FileName;
                            }
                            catch (System.ComponentModel.Win32Exception exW32)
                            {
                                // Win32 error 5 is the access-denied code, so both this code and
                                // the message text choose the PID-based lookup.
                                if (exW32.Message.Contains("Access is denied") || exW32.NativeErrorCode == 5)
                                {
                                    useMPFunction = true;
                                }
                            }
                            catch (Exception exW32)
                            {
                                // Any other exception type chooses the fallback only when its
                                // message has the access-denied text; otherwise pathP2 stays
                                // empty.
                                if (exW32.Message.Contains("Access is denied"))
                                {
                                    useMPFunction = true;
                                }
                            }

                            // getFilePathForMainProcess is asked for the path by PID alone.
                            if (useMPFunction)
                            {
                                pathP2 = ProcessesUtils.getFilePathForMainProcess(p.Id, false);
                            }

                            // When a cached command line exists and both it and pathP2 give
                            // non-empty results after removeParametersFromCommandLine, two paths
                            // are kept. path is set from the command line converted by
                            // replaceDosPathToUnixPath, and pathCMD is set from pathP2. Each of
                            // them is listed below if it is new.
                            if (cachedCommandLines.ContainsKey(p.Id))
                            {
                                string cmd = ProcessesUtils.removeParametersFromCommandLine(pathP2);
                                if (cmd.Length > 0)
                                {
                                    string cmdL = ProcessesUtils.removeParametersFromCommandLine(cachedCommandLines[p.Id]);
                                    if (cmdL.Length > 0)
                                    {
                                        cmdL = ProcessesUtils.replaceDosPathToUnixPath(cmdL);
                                    }
                                    if (cmdL.Length > 0)
                                    {
                                        path = cmdL;
                                        pathCMD = cmd;
                                    }
                                }
                            }

                            // Without a usable command line, the main module path is used, which
                            // may itself be empty.
                            if (path.Length == 0)
                            {
                                path = pathP2;
                            }

                            // Properly counting processes and modules
                            oResultsBulkScan.statProcessesCount++;
                            // Both counters rise for every non-system process that gets this far,
                            // even when no path was found or the file was already listed.
                            oResultsBulkScan.statFilesCount++;

                            string processName = p.ProcessName;

                            // An empty path or one already seen in this pass adds nothing. The
                            // process name is still reported below and its modules are still
                            // scanned.
                            if (path.Length > 0 && !pathsAdded.Contains(FileScanManager.fixPath(path)))
                            {
                                pathsAdded.Add(FileScanManager.fixPath(path));

                                // The path joins pathsAdded before the ignoreSafes test, so a
                                // WFP-protected file left out here is not tried again for later
                                // processes or modules.
                                FileObject processFileObject = new FileObject(path);
                                // With ignoreSafes set, WFP-protected files are left out of
                                // allFileObjects. Their path is still recorded in pathsAdded, so
                                // they are not tried again. A file that a folder pass has listed
                                // already keeps that entry.
                                if ((!ignoreSafes || (ignoreSafes && !processFileObject.WFPProtected)) && !allFileObjects.ContainsKey(FileScanManager.fixPath(processFileObject.FilePath)))
                                {
                                    // The entry keeps the PID of the first process found with this
                                    // file.
                                    processFileObject.PID = p.Id;
                                    // Process files use ExpirationCheckSum as their ScanObject
                                    // key, where the folder pass uses the SHA-1.
                                    processFileObject.ScanObject = new ScanObject(processFileObject.ExpirationCheckSum);
                                    allFileObjects.Add(FileScanManager.fixPath(processFileObject.FilePath), processFileObject);

                                    if (debug)
                                    {
                                        sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + " :: process=" + p.Id + "," + processFileObject.FileName + ":::" + processFileObject.FilePath + ",process_file");
                                    }

                                    if (bulkScanFileHandler != null)
                                    {
                                        bulkScanFileHandler(processFileObject, false);
                                    }
                                    if (processFileObject.ScanObject != null && processFileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe && bulkScanDetectionHandler != null)
                                    {
                                        bulkScanDetectionHandler(processFileObject);
                                    }
                                }
                            }

                            // CMD Path
                            if (pathCMD.Length > 0 && !pathsAdded.Contains(FileScanManager.fixPath(pathCMD)))
                            {
                                // Handled the same way as path above, so when the command line and
                                // the main module are different files, both become entries under
                                // the same PID.
                                pathsAdded.Add(FileScanManager.fixPath(pathCMD));

                                FileObject processFileObject = new FileObject(pathCMD);
                                if ((!ignoreSafes || (ignoreSafes && !processFileObject.WFPProtected)) && !allFileObjects.ContainsKey(FileScanManager.fixPath(processFileObject.FilePath)))
                                {
                                    processFileObject.PID = p.Id;
                                    processFileObject.ScanObject = new ScanObject(processFileObject.ExpirationCheckSum);
                                    allFileObjects.Add(FileScanManager.fixPath(processFileObject.FilePath), processFileObject);

                                    if (debug)
                                    {
                                        sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + " :: process=" + p.Id + "," + processFileObject.FileName + ":::" + processFileObject.FilePath + ",process_file");
                                    }

                                    if (bulkScanFileHandler != null)
                                    {
                                        bulkScanFileHandler(processFileObject, false);
                                    }
                                    if (processFileObject.ScanObject != null && processFileObject.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe && bulkScanDetectionHandler != null)
                                    {
                                        bulkScanDetectionHandler(processFileObject);
                                    }
                                }
                            }

                            // Reports the progress value set at the start of this process's loop
                            // step.
                            if (bulkScanProgressHandler != null)
                            {
                                bulkScanProgressHandler((int)scanProgress, "Scanning '" + processName + "'");
                            }

                            // Scan the modules loaded by the process.
                            List<string> modulePaths = ProcessesUtils.getProcessModules(p.Id);
                            // Modules are checked for cancel and pause on each step as well, and
                            // each one adds to scanned whether it is listed or not.
                            foreach (string m in modulePaths)
                            {
                                if (cancelBulkScan)
                                {
                                    // Cancel bulk scan.
                                    return;
                                }
                                if (pauseBulkScan)
                                {
                                    while (pauseBulkScan)
                                    {
                                        Thread.Sleep(500);
                                    }
                                }
                                // Counted before the empty, exists and duplicate checks, so
                                // skipped modules are included.
                                scanned++;
                                try
                                {
                                    // A module is skipped when it is the process's chosen path or
                                    // is not on disk.
                                    if (m.Length > 0)
                                    {
                                        // The main module of the process has been added already.
                                        if (FileScanManager.fixPath(m) == FileScanManager.fixPath(path) || !File.Exists(m))
                                        {
                                            continue;
                                        }

                                        // Check if the module has not been added before.
                                        if (pathsAdded.Contains((m.StartsWith("\\") ? FileScanManager.fixPath(ProcessesUtils.replaceDosPathToUnixPath(m)) : FileScanManager.fixPath(m))))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // The pathsAdded key for a path that starts with a
                                            // backslash is taken after replaceDosPathToUnixPath.
                                            // Modules shared by many processes are therefore
                                            // listed once, under the first process.
                                            pathsAdded.Add((m.StartsWith("\\") ? FileScanManager.fixPath(ProcessesUtils.replaceDosPathToUnixPath(m)) : FileScanManager.fixPath(m)));
                                        }

                                        // The FileObject is built from the raw module path, not
                                        // from the converted key used in pathsAdded.
                                        FileObject module = new FileObject(m);
                                        // Both counters rise for every new module, including those
                                        // left out below as WFP-protected.
                                        oResultsBulkScan.statFilesCount++;
                                        oResultsBulkScan.statModulesCount++;

                                        // Unlike the process paths, this branch does not check
                                        // ContainsKey. When the key is already in the map, Add
                                        // throws, and the catch below stops only this module.
                                        if (!ignoreSafes || (ignoreSafes && !module.WFPProtected))
                                        {
                                            module.PID = p.Id;
                                            module.ScanObject = new ScanObject(module.ExpirationCheckSum);
                                            // The key here is fixPath of the module's FilePath.
                                            allFileObjects.Add(FileScanManager.fixPath(module.FilePath), module);

                                            if (debug)
                                            {
                                                sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + " :: process=" + p.Id + "," + module.FileName + ":::" + module.FilePath + ",module");
                                            }
                                            if (bulkScanFileHandler != null)
                                            {
                                                bulkScanFileHandler(module, false);
                                            }
                                            if (module.ScanObject != null && module.ScanObject.ScanDetermination > ScanDetermination.ScannedAsSafe && bulkScanDetectionHandler != null)
                                            {
                                                bulkScanDetectionHandler(module);
                                            }
                                        }

                                        // The progress value stays at this process's value and
                                        // only the text changes to name the module.
                                        if (bulkScanProgressHandler != null)
                                        {
                                            bulkScanProgressHandler((int)scanProgress, "Scanning '" + processName + "'" + Environment.NewLine + "Module '" + module.FileName + "'");
                                        }
                                    }
                                }
                                catch (Exception ex1in)
                                {
                                    // Module errors reach only the debug log; they are not passed
                                    // to ErrorHandler or the error list.
                                    if (debug)
                                    {
                                        sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + " :: module=" + m + "," + ex1in.Message);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error on one process is passed to ErrorHandler and the debug log, and
                        // the loop goes on with the next process.
                        if (ErrorHandler != null)
                        {
                            ErrorHandler("Exception for process: '" + ex.Message + "'");
                        }
                        if (debug)
                        {
                            sbDebug.AppendLine(DateTime.Now.ToLongTimeString() + " :: process,EXCEPTION = " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the process loop ends the process pass. It is logged and its
                // message is added to oResultsBulkScan.errors.
                setExceptionsHandler(Source, MethodBase.GetCurrentMethod().Name, StringLookup.Strings.Get("CrypticStrings.log_errorMalwareScanning"), null, ex);
                FileScanManager.oResultsBulkScan.errors.Add(StringLookup.Strings.Get("CrypticStrings.log_errorMalwareScanning_4") + ex.Message);
            }
        }
    }
}
