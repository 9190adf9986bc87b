/*
 * Extends the partial FileScanManager with two collectors. getSpecialPaths runs the special-paths
 * collector on throwaway locals and keeps only the dictionary it returns.
 * aquireAllFileObjects_BrowserExtensions reads the keys of an already filled file dictionary to
 * find Chrome extension manifests and load them. It then adds each listed script not yet present
 * as a new FileObject, raising the category, progress, file and detection handlers along the way.
 * Both rely on shared static state (cancel and pause flags, the handlers, oResultsBulkScan), so
 * the dictionary must be populated before the extension pass runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.ScanManager;

namespace Reason.rsEngine
{
    public static partial class FileScanManager
    {
        #region internal (methods)

        /// <summary>
        /// Creates fresh locals only because the collector takes them by ref; progress, debug text
        /// and scanned count are discarded and only the returned dictionary reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Dictionary<string, string> getSpecialPaths()
        {
            Dictionary<string, FileObject> oFileObjectsDictionary = null;
            float scanProgress = 0;
            StringBuilder sbDebug = new StringBuilder();
            int scanned = 0;

            return aquireAllFileObjects_SpecialPaths(ref oFileObjectsDictionary, ref scanProgress, 10, false, ref sbDebug, ScanTypes.Initial, false, ref scanned);
        }

        /// <summary>
        /// Gathers JavaScript files named by Chrome extension manifests among the dictionary's keys
        /// and appends the new ones to the same dictionary; scanProgress is never advanced here, so
        /// every progress report carries the caller's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void aquireAllFileObjects_BrowserExtensions(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, bool debug, ref StringBuilder sbDebug, ref int scanned)
        {
            // With the setting off, the method returns before any handler fires and leaves the
            // dictionary untouched.
            if (!Settings.getSettingBool("ANTIVIRUS_REALTIMEPROTECTION")) { return; }

            WebBrowserUtils.Chrome.Manifest oChromeExtensionInfo = null;

            try
            {
                // Collects script paths across all manifests; duplicates are allowed here and
                // removed after both browser phases.
                List<string> oExtensionFiles = new List<string>();

                #region chrome
                // A null or empty dictionary skips the Chrome phase entirely, including its
                // category and progress reports.
                if (allFileObjects != null && allFileObjects.Count() > 0)
                {
                    if (bulkScanCategoryHandler != null) { bulkScanCategoryHandler(ScanCategories.BrowserChrome); }

                    if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get("_lines._3")); }

                    // The matches are ordinal, case-sensitive substring tests on the keys, so
                    // whether a manifest is found depends on the casing the keys were stored with.
                    var oPossibleChromeExtensions = allFileObjects
                        .Select(x => x.Key)
                        .Where(x => x.Contains("\\chrome\\") && x.Contains("\\extensions\\") && x.EndsWith("manifest.json")).ToList();

                    if (oPossibleChromeExtensions != null && oPossibleChromeExtensions.Count() > 0)
                    {
                        foreach (var CurrentChromeExtensionManifest in oPossibleChromeExtensions)
                        {
                            // Cancelling mid-loop returns before any collected script path is
                            // added to the dictionary.
                            if (cancelBulkScan) { return; }
                            if (pauseBulkScan) { RunBulkScanHelper(); }

                            oChromeExtensionInfo = WebBrowserUtils.Chrome.loadManifest(CurrentChromeExtensionManifest);

                            // Manifests that fail to load yield null and are skipped without a
                            // progress report.
                            if (oChromeExtensionInfo == null) { continue; }

                            // Only a manifest that lists at least one background, content or
                            // web-accessible script reports its name and contributes paths.
                            if (oChromeExtensionInfo.pathsBackgroundScripts.Count() > 0 || oChromeExtensionInfo.pathsContentScriptsJS.Count() > 0 || oChromeExtensionInfo.pathsWebAccessibleResourcesJS.Count() > 0)
                            {
                                if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, string.Format(StringLookup.Strings.Get("_lines._7"), oChromeExtensionInfo.Name)); }

                                if (oChromeExtensionInfo.pathsBackgroundScripts.Count() > 0) { oExtensionFiles.AddRange(oChromeExtensionInfo.pathsBackgroundScripts); }
                                if (oChromeExtensionInfo.pathsContentScriptsJS.Count() > 0) { oExtensionFiles.AddRange(oChromeExtensionInfo.pathsContentScriptsJS); }
                                if (oChromeExtensionInfo.pathsWebAccessibleResourcesJS.Count() > 0) { oExtensionFiles.AddRange(oChromeExtensionInfo.pathsWebAccessibleResourcesJS); }
                            }
                        }
                    }
                }
                #endregion chrome

                // Cancel and pause are checked again between the Chrome and Mozilla phases.
                if (cancelBulkScan) { return; }

                if (pauseBulkScan) { RunBulkScanHelper(); }

                #region mozilla
                if (allFileObjects != null && allFileObjects.Count() > 0)
                {
                    // The Mozilla phase reports its own category and progress text, then selects
                    // keys under mozilla, mozilla_128 or firefox folders that also contain an
                    // extensions folder.
                    if (bulkScanCategoryHandler != null) { bulkScanCategoryHandler(ScanCategories.BrowserMozilla); }

                    if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get("_lines._8")); }

                    var oPossibleMozillaExtensions = allFileObjects
                        .Select(x => x.Key)
                        .Where(x => (x.Contains("\\mozilla\\") || x.Contains("\\mozilla_128\\") || x.Contains("\\firefox\\")) && x.Contains("\\extensions\\")).ToList();
                }
                #endregion mozilla

                // If no manifest contributed scripts, the category never switches to Files.
                if (oExtensionFiles.Count() > 0)
                {
                    if (bulkScanCategoryHandler != null) { bulkScanCategoryHandler(ScanCategories.Files); }

                    // Distinct uses plain string equality; paths that differ only in ways fixPath
                    // normalises are caught by the key check below instead.
                    oExtensionFiles = oExtensionFiles.Distinct().ToList();

                    foreach (var path in oExtensionFiles)
                    {
                        try
                        {
                            // The dictionary is keyed by fixPath, so the lookup uses it too; a
                            // file already collected is skipped and never counted twice.
                            if (!allFileObjects.ContainsKey(fixPath(path)))
                            {
                                if (cancelBulkScan) { return; }

                                if (pauseBulkScan) { RunBulkScanHelper(); }

                                // scanned and statFilesCount grow only for files actually added,
                                // never for paths already in the dictionary.
                                scanned++;

                                FileObject oFileObject = new FileObject(path);

                                oResultsBulkScan.statFilesCount++;

                                // The ScanObject is built from the file's checksum before the
                                // handlers run, so they see its determination.
                                oFileObject.ScanObject = new ScanObject(oFileObject.ExpirationCheckSum);

                                // Adding the new object means a later path with the same key is
                                // skipped instead of throwing on a duplicate key.
                                allFileObjects.Add(fixPath(oFileObject.FilePath), oFileObject);

                                if (debug)
                                {
                                    AppendLineTo(sbDebug, DateTime.Now.ToLongTimeString() + StringLookup.Strings.Get("_lines._12") + oFileObject.ExpirationCheckSum + StringLookup.Strings.Get("_lines._2") + oFileObject.FilePath + StringLookup.Strings.Get("_lines._13"));
                                }

                                if (bulkScanFileHandler != null) { bulkScanFileHandler(oFileObject, false); }

                                if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, string.Format(StringLookup.Strings.Get("_lines._150"), GetDisplayPath(oFileObject.FilePath))); }

                                // A determination above zero is what routes the file to the
                                // detection handler.
                                if (oFileObject.ScanObject != null && oFileObject.ScanObject.ScanDetermination > 0)
                                {
                                    if (bulkScanDetectionHandler != null) { bulkScanDetectionHandler(oFileObject); }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one path is logged with that path, and the loop
                            // continues with the next one.
                            LogManager.logError(Source, "FileScanManager", "aquireAllFileObjects_BrowserExtensions", string.Format(StringLookup.Strings.Get("_class._226094"), "rsEngine.FileScanManager.aquireAllFileObjects_BrowserExtensions", StringLookup.Strings.Get("_lines._13"), path), ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-path loop ends the pass; it is both logged and
                // recorded in the bulk-scan results' error list.
                LogManager.logError(Source, "FileScanManager", "aquireAllFileObjects_BrowserExtensions", string.Format(StringLookup.Strings.Get("_class._226094"), "rsEngine.FileScanManager.aquireAllFileObjects_BrowserExtensions", string.Empty), ex);

                oResultsBulkScan.errors.Add(string.Format(StringLookup.Strings.Get("_lines._1"), GetExceptionMessage(ex)));
            }
        }
        #endregion internal (methods)

    }
}
