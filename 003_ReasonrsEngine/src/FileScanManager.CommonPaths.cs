/*
 * Collects candidate files from a fixed set of well-known system and user folders, chosen by scan
 * type, then hashes each one and turns the kept ones into FileObject entries in the caller's
 * dictionary. Folder gathering and file processing are two phases joined by two local lists:
 * uniqueFiles gathers paths from every appendFilesInDirectory call, and uniqueFolders records each
 * scanned root in lowercase without a trailing backslash and is passed to every later call.
 * Progress, category and debug output go through shared static handlers and the ref scanProgress
 * and sbDebug arguments. The shared cancelBulkScan and pauseBulkScan flags are polled between
 * sections and before each file. Full, Default and Initial scans visit different folder sets at
 * different depths; any other scan type gathers nothing and leaves the dictionary untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;

using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{

    public static partial class FileScanManager
    {

        #region File-related Bulk Scanning Code

        /// <summary>
        /// Searches common file system locations and collects the files to be scanned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void aquireAllFileObjects_CommonPaths(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, int endScanProgress, bool debug, ref StringBuilder sbDebug, int maxcount, ScanManager.ScanTypes scanType, bool skipCachedNotExpired, bool ignoreSafes, ref int scanned)
        {
            // When CanRunScanSection reports that the "bulkFileObjects" section cannot run, the
            // method returns before touching any folder, so allFileObjects, scanProgress, sbDebug
            // and scanned stay exactly as the caller passed them.
            if (CanRunScanSection(true, "bulkFileObjects") == false) return;

            // The outer try catches whatever the per-section handlers do not, including exceptions
            // from the Initial program-files section, which has no handler of its own. When it
            // fires, every gathered file not yet processed is abandoned, and the error is both
            // raised and recorded in oResultsBulkScan.errors.
            try
            {
                // The same path can arrive here from several roots. Duplicates are removed only
                // once gathering ends, so this list can be longer than the number of files finally
                // examined.
                List<string> uniqueFiles = new List<string>();
                // Roots are stored lowercased with trailing backslashes trimmed, so
                // "C:\Data\Temp\" is stored as "c:\data\temp". The same list instance goes to
                // every appendFilesInDirectory call, so each call sees every root recorded before
                // it.
                List<string> uniqueFolders = new List<string>();

                // Temp folders are gathered for Full, Default and Initial scans, the three types
                // this method acts on. Which sections follow, and how deep they search, depends on
                // the type.
                if (scanType == ScanManager.ScanTypes.Full || scanType == ScanManager.ScanTypes.Default || scanType == ScanManager.ScanTypes.Initial)
                {
                    #region Gather All Temp Folders

                    // Each folder section has its own try, so a failure in one location is
                    // reported through raiseException and the scan moves on to the next section
                    // instead of stopping.
                    try
                    {
                        // The list drops a second entry when both sources name the same folder.
                        // The folders keep their case, which a case-sensitive file system needs.
                        List<string> tempFolders = new List<string>();
                        // A candidate is queued only if it is non-empty and Directory.Exists
                        // confirms it.
                        string folder = GetTempDirectory();

                        if (folder.Length > 0 && Directory.Exists(folder) == true)
                            if (tempFolders.Contains(folder) == false) tempFolders.Add(folder);

                        // The second candidate comes from the string table and passes the same two
                        // checks. If it equals the first under the case-sensitive Contains, it is
                        // not queued twice.
                        folder = StringLookup.Strings.Get(233406);

                        if (folder.Length > 0 && Directory.Exists(folder) == true)
                            if (tempFolders.Contains(folder) == false) tempFolders.Add(folder);

                        // Every queued temp folder is searched with SearchOption.AllDirectories,
                        // so its whole subtree contributes files.
                        foreach (var folderKey in tempFolders)
                        {
                            // The category handler fires once per folder, so two temp folders
                            // raise FolderTemps twice.
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderTemps);

                            if (bulkScanProgressHandler != null)
                            {
                                // Progress advances exactly one unit per folder, and only when a
                                // progress handler is attached. With no handler, scanProgress
                                // stays at the caller's value until the per-file phase.
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                // The cast truncates toward zero, so a progress of 12.7 is
                                // reported as 12.
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(233440));
                            }

                            // Unlike most sections, this debug line names the folder itself, using
                            // literal text and a trailing newline.
                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + " - Scanned: " + folderKey + Environment.NewLine);

                            // The fourth argument is true here, as for the downloads, Windows,
                            // system, application data and internet cache searches. Program-files
                            // and system-apps searches pass false.
                            appendFilesInDirectory(ref uniqueFiles, folderKey, scanProgress, true, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            // The root is recorded only after its files are gathered, so the call
                            // that searches it does not yet find it in uniqueFolders.
                            uniqueFolders.Add(folderKey.ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exTempFolders)
                    {
                        // The error is reported and swallowed. Folders already searched keep their
                        // files in uniqueFiles.
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(233552), exTempFolders);
                    }
                    #endregion

                    // Cancelling returns at once and skips the per-file phase, so nothing gathered
                    // so far reaches allFileObjects.
                    if (cancelBulkScan == true) return;
                    // When paused, RunBulkScanHelper is called between sections, and the next
                    // section starts only after that call returns.
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Download folders are gathered for the same three scan types as temp folders.
                if (scanType == ScanManager.ScanTypes.Full || scanType == ScanManager.ScanTypes.Default || scanType == ScanManager.ScanTypes.Initial)
                {
                    #region Gather All Download Folders for Windows XP and Vista/7/8

                    try
                    {
                        List<string> downloadFolders = new List<string>();
                        string folder = null;

                        // Two download locations come from helpers. Each must be non-empty, must
                        // exist, and must not equal (case-sensitively) one already queued.
                        folder = GetBrowserDownloadsDirectory();
                        if (folder.Length > 0 && Directory.Exists(folder) == true)
                            if (downloadFolders.Contains(folder) == false) downloadFolders.Add(folder);

                        folder = GetInternetExplorerDownloadsDirectory();
                        if (folder.Length > 0 && Directory.Exists(folder) == true)
                            if (downloadFolders.Contains(folder) == false) downloadFolders.Add(folder);

                        // Only on Windows XP or older is a third candidate built: a looked-up
                        // prefix, the current user name, and a second looked-up string that is
                        // lowercased before joining.
                        if (IsWindowsVersionAtMost(WindowsVersion.WindowsXP))
                        {
                            folder = StringLookup.Strings.Get(233596) + GetUserName() + StringLookup.Strings.Get(233652).ToLower();
                            if (folder.Length > 0 && Directory.Exists(folder) == true)
                                if (downloadFolders.Contains(folder) == false) downloadFolders.Add(folder);
                        }

                        // Each download folder raises FolderDownloads and is searched through all
                        // of its subdirectories.
                        foreach (var folderKey in downloadFolders)
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderDownloads);

                            if (bulkScanProgressHandler != null)
                            {
                                // As with the temp section, progress moves one unit per download
                                // folder, not per file found.
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(233702));
                            }

                            // This debug line is a fixed looked-up string and does not include the
                            // folder path.
                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(233746));

                            // After the search, the download root joins uniqueFolders, so later
                            // sections' searches can see it.
                            appendFilesInDirectory(ref uniqueFiles, folderKey, scanProgress, true, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(folderKey.ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exDownloadsFolders)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(233802), exDownloadsFolders);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // The Windows folder and the system folders are gathered only for Full and Default
                // scans; Initial scans skip both.
                if (scanType == ScanManager.ScanTypes.Full || scanType == ScanManager.ScanTypes.Default)
                {
                    #region Gather All Windows Folder Entities

                    try
                    {
                        // This section raises its category and a progress unit before checking
                        // whether the Windows folder exists.
                        if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderWindows);

                        if (bulkScanProgressHandler != null)
                        {
                            scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                            bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(233840));
                        }

                        if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(233880));

                        // Only files directly inside the Windows folder are gathered; its
                        // subfolders are not searched here.
                        if (Directory.Exists(GetWindowsPath()))
                            appendFilesInDirectory(ref uniqueFiles, GetWindowsPath(), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);

                        // This line is outside the if, so the Windows path is recorded in
                        // uniqueFolders even when Directory.Exists was false.
                        uniqueFolders.Add(GetWindowsPath().ToLower().TrimEnd('\\')); //Needed to avoid childdirectories being checked
                    }
                    catch (Exception exWindows)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(233922), exWindows);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                if (scanType == ScanManager.ScanTypes.Full || scanType == ScanManager.ScanTypes.Default)
                {
                    #region Gather All System Folders
                    try
                    {
                        // The whole system section, with up to three folders, advances progress by
                        // a single unit at its start.
                        if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderSystem);

                        if (bulkScanProgressHandler != null)
                        {
                            scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                            bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(233956));
                        }

                        if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(233998));

                        // The system directory gets a top-level search.
                        if (Directory.Exists(GetSystemDirectory())) //System's System Folder Test
                            appendFilesInDirectory(ref uniqueFiles, GetSystemDirectory(), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);

                        // The SysWow64 path is used whenever it is non-empty, with no
                        // Directory.Exists test. Any exception from the search is caught below,
                        // which also skips the Windows subfolder step that follows.
                        if (GetSysWow64Path().Length > 0)
                        {
                            // FolderSystem is raised again for each extra folder, so one system
                            // section can report the category up to three times.
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderSystem);
                            // This report resends the current progress value without adding a
                            // unit.
                            if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234042));

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234084));

                            appendFilesInDirectory(ref uniqueFiles, GetSysWow64Path(), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(GetSysWow64Path().ToLower().TrimEnd('\\')); //Needed to avoid childdirectories being checked
                        }

                        // The subfolder name comes from the string table and is joined to the
                        // Windows path. It is searched at top level only, and only if it exists.
                        string windowsSubFolder = CombinePaths(GetWindowsPath(), StringLookup.Strings.Get(204796));

                        if (Directory.Exists(windowsSubFolder))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderSystem);
                            // As with SysWow64, this resends the current progress value without
                            // advancing it.
                            if (bulkScanProgressHandler != null) bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234128));

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234166));

                            appendFilesInDirectory(ref uniqueFiles, windowsSubFolder, scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(windowsSubFolder.ToLower().TrimEnd('\\')); //Needed to avoid childdirectories being checked
                        }
                    }
                    catch (Exception exSystem)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234206), exSystem);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Full scans search all three application data folders recursively. Default and
                // Initial scans visit the same folders in a later block, at top level only.
                if (scanType == ScanManager.ScanTypes.Full)
                {
                    #region Gather All Common Application Data Folder Entities

                    try
                    {
                        // Each application data block checks Directory.Exists first. An absent
                        // folder produces no category, progress unit or debug line.
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderCommonApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234242));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234292));

                            // GetFolderPath is evaluated separately for the existence check, the
                            // search and the uniqueFolders entry.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), scanProgress, true, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToLower().TrimEnd('\\'));
                        }

                    }
                    catch (Exception exCommonAppData)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234362), exCommonAppData);
                    }
                    #endregion

                    // Cancel and pause are checked after each of the three application data
                    // blocks, not only after the whole group.
                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();

                    #region Gather All Local Application Data Folder Entities

                    try
                    {
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)) == true)
                        {
                            // Local application data gets its own category value, so a listener
                            // can tell it apart from the common and roaming folders.
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderLocalApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234406));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234476));

                            // Recursive search; in a Full scan, everything under local application
                            // data becomes a candidate.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), scanProgress, true, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exLocalAppData)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234544), exLocalAppData);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();

                    #region Gather All Application Data Folder Entities

                    try
                    {
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234590));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234648));

                            // The roaming application data folder is searched recursively with the
                            // same arguments as the other two.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), scanProgress, true, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exAppDataFolders)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234706), exAppDataFolders);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Default and Initial scans both run these three top-level searches. A Default
                // scan has also run the Windows and system sections above; an Initial scan has
                // not.
                if (scanType == ScanManager.ScanTypes.Initial || scanType == ScanManager.ScanTypes.Default)
                {
                    #region common folders for initial installation mode

                    // The progress and debug text reuse the string-table entries of the Full-scan
                    // blocks, so both modes report these folders the same way.
                    try //Gather All Common Application Data Folder Entities
                    {
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderCommonApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234242));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234292));

                            // TopDirectoryOnly limits this to files directly inside the folder;
                            // nothing in its subfolders is listed.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exCommonAppData)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234362), exCommonAppData);
                    }
                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();

                    try //Gather All Local Application Data Folder Entities
                    {
                        // Same existence gate as the Full-scan block, so an absent folder is
                        // passed over silently.
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)) == true)
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderLocalApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234406));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234476));

                            // Top level only, whereas the Full-scan call for this folder uses
                            // AllDirectories.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exLocalAppData)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234544), exLocalAppData);
                    }
                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();

                    try //Gather All Application Data Folder Entities
                    {
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderApplicationData);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234590));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234648));

                            // The roaming folder is also limited to its top level in these modes.
                            appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), scanProgress, true, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exAppDataFolders)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(234706), exAppDataFolders);
                    }
                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                    #endregion
                }

                // Full scans search both program-files locations through all subdirectories with 0
                // as the last argument. Default scans use the same recursion with 2, and Initial
                // scans stay at the top level.
                if (scanType == ScanManager.ScanTypes.Full)
                {
                    #region Gather All Program Files Folder Entities
                    try
                    {
                        // The path comes from an environment variable whose name is looked up. If
                        // the variable is unset, GetEnvironmentVariable returns null,
                        // Directory.Exists(null) is false, and the block is skipped without error.
                        string programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234756));

                        if (Directory.Exists(programFiles))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234784));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234836));

                            // Unlike the temp, downloads, Windows, system and application data
                            // searches, the fourth argument here is false.
                            appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                        }

                        // The second environment variable is read twice: once for the
                        // null-or-empty test and once for its value. Each folder that exists adds
                        // its own progress unit.
                        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888))) == false)
                        {
                            programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888));

                            if (Directory.Exists(programFiles))
                            {
                                if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                                if (bulkScanProgressHandler != null)
                                {
                                    scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                    bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234926));
                                }

                                if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234990));

                                // The second root is recorded in uniqueFolders just like the
                                // first, after its own search.
                                appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                                uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                            }
                        }
                    }
                    catch (Exception exPgmFiles)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(235052), exPgmFiles);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Default scans repeat the Full program-files search with the same roots and
                // recursion. The only change is 2 instead of 0 as the final argument.
                if (scanType == ScanManager.ScanTypes.Default)
                {
                    #region Gather All Program Files Folder Entities
                    try
                    {
                        // The empty initial value is overwritten on the next line and never
                        // reaches the Directory.Exists test.
                        string programFiles = "";
                        programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234756));

                        if (Directory.Exists(programFiles))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234784));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234836));

                            // Apart from the final argument of 2, this call matches the Full-scan
                            // call exactly.
                            appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 2);
                            uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                        }

                        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888))) == false)
                        {
                            programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888));

                            if (Directory.Exists(programFiles))
                            {
                                if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                                if (bulkScanProgressHandler != null)
                                {
                                    scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                    bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234926));
                                }

                                if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234990));

                                // The second program-files root also gets 2 as the final argument.
                                appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 2);
                                uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                            }
                        }
                    }
                    catch (Exception exPgmFiles)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(235052), exPgmFiles);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Initial scans look only at the top level of the program-files folders. This
                // block has no try of its own, so an exception here reaches the outer catch, which
                // ends the method before any gathered file is processed.
                if (scanType == ScanManager.ScanTypes.Initial)
                {
                    #region Gather All Program Files Folder Entities (Top level only)
                    string programFiles = "";
                    programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234756));

                    if (Directory.Exists(programFiles))
                    {
                        if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                        if (bulkScanProgressHandler != null)
                        {
                            scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                            bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234784));
                        }

                        if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234836));

                        // TopDirectoryOnly with 0 as the last argument: only files sitting
                        // directly in the program-files root are gathered.
                        appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                        uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                    }
                    // As in the other modes, the second variable is read only when it has a
                    // non-empty value.
                    if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888))) == false)
                    {
                        programFiles = Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888));

                        if (Directory.Exists(programFiles))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderProgramFiles);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(234926));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(234990));

                            appendFilesInDirectory(ref uniqueFiles, programFiles, scanProgress, false, SearchOption.TopDirectoryOnly, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(programFiles.ToLower().TrimEnd('\\'));
                        }
                    }
                    #endregion
                }

                // Full scans search this Windows subfolder recursively with 0 as the last
                // argument.
                if (scanType == ScanManager.ScanTypes.Full)
                {
                    #region Gather All System Installed Applications Folder Entities
                    try
                    {
                        // The subfolder name is a looked-up string joined to the Windows path by
                        // CombinePaths.
                        string systemApps = CombinePaths(GetWindowsPath(), StringLookup.Strings.Get(235098));
                        if (Directory.Exists(systemApps))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderSystemApps);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235122));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(235170));

                            appendFilesInDirectory(ref uniqueFiles, systemApps, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 0);
                            uniqueFolders.Add(systemApps.ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exSystemApps)
                    {
                        // The message id reported here is the same one the program-files sections
                        // use.
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(235052), exSystemApps);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // Default and Initial scans search the same subfolder recursively, with 3 as the
                // last argument. An Initial scan therefore still descends into this folder, even
                // though it stays at the top of program files.
                if (scanType == ScanManager.ScanTypes.Default || scanType == ScanManager.ScanTypes.Initial)
                {
                    #region Gather All System Installed Applications Folder Entities
                    try
                    {
                        string systemApps = CombinePaths(GetWindowsPath(), StringLookup.Strings.Get(235098));
                        if (Directory.Exists(systemApps))
                        {
                            if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderSystemApps);

                            if (bulkScanProgressHandler != null)
                            {
                                scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235122));
                            }

                            if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(235170));

                            appendFilesInDirectory(ref uniqueFiles, systemApps, scanProgress, false, SearchOption.AllDirectories, false, maxcount, true, uniqueFolders, 3);
                            uniqueFolders.Add(systemApps.ToLower().TrimEnd('\\'));
                        }
                    }
                    catch (Exception exSystemApps)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(235052), exSystemApps);
                    }
                    #endregion

                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // The internet cache is gathered only in Full scans. It skips the Directory.Exists
                // test, raising its category and progress unit unconditionally.
                if (scanType == ScanManager.ScanTypes.Full)
                {
                    #region Gather All Internet Cache Folder Entities
                    try
                    {
                        if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.FolderInternetCache);

                        if (bulkScanProgressHandler != null)
                        {
                            scanProgress = scanProgress + 1.0f; //Do NOT update based on scarch result
                            bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235218));
                        }

                        if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get(235270));

                        // The eighth argument is false here, while every other section passes
                        // true.
                        appendFilesInDirectory(ref uniqueFiles, Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), scanProgress, true, SearchOption.AllDirectories, false, maxcount, false, uniqueFolders, 0);
                        // The cache root is recorded whether or not the search found anything.
                        uniqueFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache).ToLower().TrimEnd('\\'));
                    }
                    catch (Exception exInternetCache)
                    {
                        raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(235324), exInternetCache);
                    }
                    #endregion
                    if (cancelBulkScan == true) return;
                    if (pauseBulkScan == true) RunBulkScanHelper();
                }

                // The per-file phase runs only when some location produced files. With none,
                // scanned is not incremented and progress stays at its last folder value.
                if (uniqueFiles.Count > 0)
                {
                    if (bulkScanCategoryHandler != null) bulkScanCategoryHandler(ScanManager.ScanCategories.Files);

                    // Distinct uses the default ordinal string comparison, so two paths that
                    // differ only in letter case both survive. The ContainsKey test on fixPath
                    // below decides whether the second is skipped.
                    uniqueFiles = uniqueFiles.Distinct().ToList();

                    // Example: with endScanProgress 90, scanProgress 12 and 200 files, the step is
                    // (90 - 5 - 12) / 200 = 0.365. After all 200 files, progress reaches 85, five
                    // units below the end value.
                    float progressPercentageFile = ((float)endScanProgress - 5.0f - scanProgress) / (uniqueFiles.Count > 0 ? uniqueFiles.Count : 1);

                    // scanned counts calls that reached the per-file phase, not files; it rises by
                    // exactly one here.
                    scanned++;

                    // maxCount is the local tally of kept files. It differs only in case from the
                    // maxcount parameter, which is the limit it is compared against.
                    int maxCount = 0;

                    foreach (var file in uniqueFiles)
                    {
                        try
                        {
                            // A file whose fixPath key is already in the dictionary, for example
                            // one added by an earlier pass, is skipped entirely: no hash, no
                            // statistic, no progress step.
                            if (allFileObjects.ContainsKey(fixPath(file)) == false)
                            {
                                // Cancel and pause are checked before each new file, so a cancel
                                // mid-list keeps the files already added and returns.
                                if (cancelBulkScan == true) return;
                                if (pauseBulkScan == true) RunBulkScanHelper();

                                // The statistic rises before hashing, so files whose hash comes
                                // back empty, or whose processing throws, are still counted.
                                oResultsBulkScan.statFilesCount++;

                                string fileSha1 = ComputeFileSha1(file);
                                // An empty hash skips the file with continue, which also bypasses
                                // the progress step at the end of the loop body.
                                if (fileSha1.Length <= 0) continue;

                                // The ScanObject is keyed by the file's SHA-1 hash, and its cached
                                // determination and detections drive the tests below.
                                ScanObject scanObject = new ScanObject(fileSha1);
                                bool includeFile = true;

                                // With skipping enabled, a file is dropped when its determination
                                // is zero or less, it is cached on disk, it has not expired, and
                                // it has no detections. For example, determination 0, cached,
                                // unexpired, with 0 detections is excluded; the same file with 1
                                // detection is kept.
                                if (skipCachedNotExpired == true && scanObject != null && (int)scanObject.ScanDetermination <= 0 && scanObject.CachedOnDisk == true && IsScanObjectExpired(scanObject) == false)
                                {
                                    if (scanObject.ScanDetections == null || GetDetectionCount(scanObject.ScanDetections) <= 0)
                                        includeFile = false;
                                }

                                // A FileObject is built only for files still included, so a file
                                // dropped by the cache test never reaches the WFPProtected check.
                                FileObject fileObject = null;

                                if (includeFile == true)
                                {
                                    fileObject = new FileObject(file, fileSha1);

                                    // With ignoreSafes set, a file flagged WFPProtected is dropped
                                    // after its FileObject is built, and it is neither added nor
                                    // reported.
                                    if (ignoreSafes == true && fileObject.WFPProtected == true) includeFile = false;
                                }

                                if (includeFile == true)
                                {
                                    // The hash's ScanObject is attached before storing, so the
                                    // debug line and the handlers below can read its
                                    // determination.
                                    fileObject.ScanObject = scanObject;
                                    // The key is made the same way as in the ContainsKey check
                                    // above. Add would throw on a
                                    // duplicate key, and that check is what keeps duplicates out.
                                    allFileObjects.Add(fixPath(fileObject.FilePath), fileObject);

                                    // This debug line uses literal text and names both the
                                    // determination and the file path.
                                    if (debug == true) sbDebug.Append(DateTime.Now.ToLongTimeString() + " - Determined: " + fileObject.ScanObject.ScanDetermination.ToString() + " for: " + fileObject.FilePath + Environment.NewLine);

                                    // Every kept file goes to the file handler with false. Only
                                    // those whose determination is above zero also go to the
                                    // detection handler.
                                    if (bulkScanFileHandler != null) bulkScanFileHandler(fileObject, false);

                                    if (fileObject.ScanObject != null && (int)fileObject.ScanObject.ScanDetermination > 0 && bulkScanDetectionHandler != null)
                                        bulkScanDetectionHandler(fileObject);

                                    // The pre-increment counts this file first, so the break comes
                                    // once maxcount files have been kept. Only files that were kept
                                    // count toward the limit; files skipped as cached or protected
                                    // do not.
                                    if (++maxCount >= maxcount) break;
                                }

                                // The per-file step is added for every file examined here, whether
                                // kept or dropped by the cache or protection tests, and MinFloat
                                // caps it at endScanProgress. When the maxcount break fires, this
                                // step is skipped for that last kept file.
                                scanProgress = MinFloat(scanProgress + progressPercentageFile, endScanProgress);

                                // The progress text pairs a looked-up prefix with GetDisplayPath
                                // of the file instead of the raw path.
                                if (bulkScanProgressHandler != null)
                                    bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235406) + GetDisplayPath(file));
                            }
                        }
                        catch (Exception exCommonParseFiles)
                        {
                            // A failure on one file is reported with its path appended, and the
                            // loop moves on to the next file. If the failure came after Add, the
                            // file stays in the dictionary.
                            raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(7140) + file, exCommonParseFiles);
                        }
                    }
                }
            }
            catch (Exception exCommonPaths)
            {
                // Unlike the per-section handlers, this one both raises the exception and records
                // a message in oResultsBulkScan.errors.
                raiseException(StringLookup.Strings.Get(574), "aquireAllFileObjects_CommonPaths", "bulkFileObjects", StringLookup.Strings.Get(1138), exCommonPaths);
                // The recorded text is a looked-up prefix followed by GetExceptionMessage of the
                // caught exception.
                oResultsBulkScan.errors.Add(StringLookup.Strings.Get(235432) + GetExceptionMessage(exCommonPaths));
            }
        }

        #endregion

    }
}
