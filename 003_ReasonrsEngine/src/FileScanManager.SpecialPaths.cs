/*
 * Finds application folders and scans them. It looks under the common application data folder, the
 * program files folders and the user's local and roaming application data folders, and tests each
 * immediate subfolder against an ordered series of name and marker-file rules. Matches go into a
 * dictionary keyed by folder path, whose value is a looked-up label or an empty string; the first
 * rule a folder satisfies adds it and skips the rest. The bulk scan's cancel and pause flags are
 * checked before collecting and before each folder scan. Full scans skip all three collection
 * stages, so they return an empty dictionary and scan nothing here.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.ServiceProcess;
using System.Collections.Generic;

using Microsoft.Win32;

using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    public static partial class FileScanManager
    {
        /// <summary>
        /// NoInlining keeps this method as its own frame for the JIT. It returns the collected
        /// folders and their labels. The ref arguments for file objects, progress, debug text and
        /// the scanned count are not changed here directly; they are passed on to
        /// aquireAllFileObjects_Folder for each collected folder, so their totals build up across
        /// all folder scans.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Dictionary<string, string> aquireAllFileObjects_SpecialPaths(ref Dictionary<string, FileObject> allFileObjects, ref float scanProgress, int endScanProgress, bool debug, ref StringBuilder sbDebug, ScanManager.ScanTypes currentScanType, bool skipCachedNotExpired, ref int scanned)
        {
            // If the manager is not initialized, an empty dictionary is returned at once, before
            // any folder is looked at or any scan state is touched.
            if (!Manager.isInitialized(true, StringLookup.Strings.Get(235748)))
            {
                // the program is not correctly initialized
                return new Dictionary<string, string>();
            }

            // Keys are folder paths and values are labels. The dictionary uses the default
            // case-sensitive comparer, which is why almost every rule lowercases the path before
            // ContainsKey and Add: otherwise the same folder seen with different casing would be
            // added twice.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            // The outer try catches anything the per-section handlers let through, so the caller
            // still gets whatever was collected before the failure.
            try
            {
                // A cancellation requested before collection starts returns the empty dictionary,
                // and no folder is scanned.
                if (cancelBulkScan)
                {
                    return dict;
                }
                // pauseBulkScanWait blocks here until the pause is lifted, so collection does not
                // start while the bulk scan is paused.
                if (pauseBulkScan)
                {
                    pauseBulkScanWait();
                }

                // Treated as 64-bit only when the system check passes and the looked-up
                // environment variable is non-empty. That same variable is used in the
                // program-files stage as the second folder to enumerate, so it is only used when
                // it is actually set.
                bool is64Bit = SystemUtils.is64Bit() && !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888)));

                //  -=[Application Folders]=-
                try
                {
                    // Common application data stage, not run for full scans. Each immediate
                    // subfolder is tested in order and the first matching rule adds it with its
                    // label, then moves to the next folder.
                    if (currentScanType != ScanManager.ScanTypes.Full)
                    {
                        // The progress value is passed unchanged, because this stage does not
                        // advance scanProgress; only the status text changes to show the folder
                        // being enumerated.
                        if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235818) + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)); }

                        // If the folder is missing, the stage is skipped. Directory.GetDirectories
                        // below lists only immediate children, not deeper levels.
                        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                        {
                            foreach (string folder in Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                            {
                                // The lowercased leaf name is used for the name tests; the full
                                // path is still used for file checks and, lowercased, as the key.
                                string folderNameLower = Path.GetFileName(folder).ToLower();

                                //  -=[{GUID}]=- format
                                if (folderNameLower.Length > 35 && folderNameLower.Contains(StringLookup.Strings.Get(108)) && folder.Count(f => f == '-') > 3 && !dict.ContainsKey(folder))
                                {
                                    // Each of these three marker-file checks adds the folder with
                                    // the same label; the first file found decides it, and
                                    // continue stops further checks.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(folder, StringLookup.Strings.Get(235844))) && !dict.ContainsKey(folder.ToLower()))
                                    {
                                        dict.Add(folder.ToLower(), StringLookup.Strings.Get(235886));
                                        continue;
                                    }

                                    if (FileSystemUtils.fileExistsEx(Path.Combine(folder, StringLookup.Strings.Get(235924))) && !dict.ContainsKey(folder.ToLower()))
                                    {
                                        dict.Add(folder.ToLower(), StringLookup.Strings.Get(235886));
                                        continue;
                                    }

                                    if (FileSystemUtils.fileExistsEx(Path.Combine(folder, StringLookup.Strings.Get(235956))) && !dict.ContainsKey(folder.ToLower()))
                                    {
                                        dict.Add(folder.ToLower(), StringLookup.Strings.Get(235886));
                                        continue;
                                    }

                                    // Finding any one of these twelve looked-up subfolder names
                                    // inside the GUID-shaped folder is enough; the || chain stops
                                    // at the first one that exists.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(235988))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236010))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236032))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236054))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236076))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236098))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236120))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236142))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236164))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236186))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236210))) ||
                                        FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236234))))
                                    {
                                        // If the key is already present, control falls through to
                                        // the next check. That check also requires the key to be
                                        // absent, so the folder just reaches the unconditional
                                        // continue.
                                        if (!dict.ContainsKey(folder.ToLower()))
                                        {
                                            dict.Add(folder.ToLower(), StringLookup.Strings.Get(235886));
                                            continue;
                                        }
                                    }

                                    // This is the last GUID-branch rule, and it adds the folder
                                    // with an empty label rather than a named one.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(124924))) && !dict.ContainsKey(folder.ToLower()))
                                    {
                                        dict.Add(folder.ToLower(), "");
                                        continue;
                                    }

                                    // GUID-shaped folders that matched none of the rules above are
                                    // dropped here, instead of being tested against the non-GUID
                                    // rules below.
                                    continue;
                                }

                                // This rule needs both a looked-up subfolder and a looked-up file
                                // to be present before the folder is added with its own label.
                                if (FileSystemUtils.folderExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236258))) && FileSystemUtils.fileExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236282))) && !dict.ContainsKey(folder.ToLower()))
                                {
                                    dict.Add(folder.ToLower(), StringLookup.Strings.Get(236314));
                                    continue;
                                }

                                // The name must start with the looked-up prefix, and what remains
                                // after removing that prefix must be numeric. For example, prefix
                                // followed by "12" leaves "12", which passes. Replace removes
                                // every occurrence, not only the leading one. A file named after
                                // the folder plus the looked-up suffix must also exist.
                                if (folderNameLower.StartsWith(StringLookup.Strings.Get(236350)) && StringUtils.isNumeric(folderNameLower.ToLower().Replace(StringLookup.Strings.Get(236350), "")) && FileSystemUtils.fileExistsEx(Path.Combine(folder, folderNameLower + StringLookup.Strings.Get(113700))) && !dict.ContainsKey(folder.ToLower()))
                                {
                                    dict.Add(folder.ToLower(), StringLookup.Strings.Get(236368));
                                    continue;
                                }

                                // Prefix match plus a fixed marker file; matching folders get a
                                // label that the program-files rules also use.
                                if (folderNameLower.StartsWith(StringLookup.Strings.Get(236406)) && FileSystemUtils.fileExistsEx(Path.Combine(folder, StringLookup.Strings.Get(236422))) && !dict.ContainsKey(folder.ToLower()))
                                {
                                    dict.Add(folder.ToLower(), StringLookup.Strings.Get(236446));
                                    continue;
                                }
                            }
                        }
                    }
                }
                catch (Exception _ex)
                {
                    // A failure anywhere in the common application data stage is logged and ends
                    // only this stage. Collection continues with the program-files stage, keeping
                    // any entries already added.
                    LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(236476), _ex);
                }

                try
                {
                    // Program-files stage, also not run for full scans. It enumerates the
                    // immediate subfolders of one or two program-files roots.
                    if (currentScanType != ScanManager.ScanTypes.Full)
                    {
                        List<string> folderList = new List<string>();
                        // The first root comes from a looked-up environment variable and is
                        // lowercased. If the variable is unset, ToLower throws, and the catch at
                        // the end of this stage logs it and skips the whole stage.
                        folderList.Add(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234756)).ToLower());
                        // The second root is added only on 64-bit systems, as decided earlier, and
                        // only if it is not already in the list, so the same root is not
                        // enumerated twice.
                        if (is64Bit && !folderList.Contains(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888))))
                        {
                            folderList.Add(Environment.GetEnvironmentVariable(StringLookup.Strings.Get(234888)));
                        }
                        foreach (string _folder in folderList)
                        {
                            if (bulkScanProgressHandler != null)
                            {
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235818) + StringUtils.displayPath(_folder));
                            }

                            // This enumeration is outside the per-folder try. If listing a root's
                            // children throws, the stage's outer catch handles it and any
                            // remaining root is not processed.
                            foreach (string _folderScan in Directory.GetDirectories(_folder))
                            {
                                // The per-folder try means a failure on one subfolder is logged
                                // and enumeration moves on to the next sibling.
                                try
                                {
                                    string folderNameLower = Path.GetFileName(_folderScan).ToLower();

                                    // A path containing either looked-up substring is added with
                                    // an empty label, before any file checks run.
                                    if (_folderScan.ToLower().Contains(StringLookup.Strings.Get(236502)) || _folderScan.ToLower().Contains(StringLookup.Strings.Get(236516)))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // The expected file name is built from the folder name with a
                                    // looked-up substring removed. The second form also adds a
                                    // looked-up prefix and a different suffix.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(236530))) || FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(8230) + folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(94518))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(236446));
                                            continue;
                                        }
                                    }

                                    // The four file checks only run when the looked-up subfolder
                                    // exists. Each builds a file name from a looked-up prefix, the
                                    // folder name with a substring removed, and a suffix.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236548))))
                                    {
                                        if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236558) + folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(236570))) ||
                                            FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236558) + folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(236616))) ||
                                            FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236558) + folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(236658))) ||
                                            FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236690) + folderNameLower.Replace(StringLookup.Strings.Get(254), "") + StringLookup.Strings.Get(94518))))
                                        {
                                            if (!dict.ContainsKey(_folderScan.ToLower()))
                                            {
                                                dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(236446));
                                                continue;
                                            }
                                        }
                                    }

                                    // A single looked-up subfolder is enough to label the folder
                                    // here.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236710))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(236446));
                                        continue;
                                    }

                                    // All three markers must be present together: one subfolder
                                    // and two files.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(120630))) && FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236736))) && FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236754))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(236446));
                                        continue;
                                    }

                                    // Three of these candidates are named after the folder itself
                                    // plus a suffix; the fourth is a fixed file name.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(236788))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(236830))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(236850))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(236884))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(235886));
                                            continue;
                                        }
                                    }

                                    // Here one looked-up substring in the folder name is replaced
                                    // with another, rather than removed, before the two suffixes
                                    // are tried.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower.Replace(StringLookup.Strings.Get(254), StringLookup.Strings.Get(212)) + StringLookup.Strings.Get(236916))) || FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower.Replace(StringLookup.Strings.Get(254), StringLookup.Strings.Get(212)) + StringLookup.Strings.Get(236970))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(235886));
                                            continue;
                                        }
                                    }

                                    // Both files must exist; the folder is then added with an
                                    // empty label.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237016))) && FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(178360))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // Either of two fixed files is enough, and the folder gets an
                                    // empty label.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237042))) || FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237086))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // The folder is matched on name alone: it is added if the
                                    // lowercased leaf name contains any of nine looked-up
                                    // substrings, with no file check at all.
                                    if (folderNameLower.Contains(StringLookup.Strings.Get(162536)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(162680)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237130)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237154)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237180)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237196)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237214)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237232)) ||
                                        folderNameLower.Contains(StringLookup.Strings.Get(237252)))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // An executable named after the folder must exist and its
                                    // publisher string must contain the looked-up text. The
                                    // fileExistsEx check comes first, so the publisher is only
                                    // read when the file is present.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(94518))) && FileSystemUtils.getFilePublisher(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(94518))).Contains(StringLookup.Strings.Get(147456)) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // This rule and the next share the same gate: the full path
                                    // contains a looked-up substring and a looked-up subfolder
                                    // exists. This one checks for files inside that subfolder and
                                    // gives a distinct label.
                                    if (_folderScan.Contains(StringLookup.Strings.Get(212)) && FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237274))))
                                    {
                                        if (FileSystemUtils.fileExistsEx(Path.Combine(Path.Combine(_folderScan, StringLookup.Strings.Get(237274)), StringLookup.Strings.Get(237284))) || FileSystemUtils.fileExistsEx(Path.Combine(Path.Combine(_folderScan, StringLookup.Strings.Get(237274)), StringLookup.Strings.Get(237322))))
                                        {
                                            if (!dict.ContainsKey(_folderScan.ToLower()))
                                            {
                                                dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(237360));
                                                continue;
                                            }
                                        }
                                    }

                                    // Same gate as the previous rule, but here it looks for
                                    // subfolders inside the shared subfolder. A match is added
                                    // with an empty label, so the labelled rule above takes
                                    // precedence.
                                    if (_folderScan.Contains(StringLookup.Strings.Get(212)) && FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237274))))
                                    {
                                        if (FileSystemUtils.folderExistsEx(Path.Combine(Path.Combine(_folderScan, StringLookup.Strings.Get(237274)), StringLookup.Strings.Get(237390))) || FileSystemUtils.folderExistsEx(Path.Combine(Path.Combine(_folderScan, StringLookup.Strings.Get(237274)), StringLookup.Strings.Get(237404))))
                                        {
                                            if (!dict.ContainsKey(_folderScan.ToLower()))
                                            {
                                                dict.Add(_folderScan.ToLower(), "");
                                                continue;
                                            }
                                        }
                                    }

                                    // Name prefix alone is enough for this rule.
                                    if (folderNameLower.StartsWith(StringLookup.Strings.Get(178538)) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // One fixed marker file is enough for this rule.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237418))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // Any one of five fixed files adds the folder with an empty
                                    // label.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237476))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237520))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237562))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237594))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237652))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // Any one of three fixed files adds the folder with an empty
                                    // label.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237684))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237712))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237738))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // This rule needs both a name substring and a looked-up
                                    // subfolder.
                                    if (folderNameLower.Contains(StringLookup.Strings.Get(123536)) && FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237776))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // Any one of these three fixed files gives the same label as
                                    // the earlier folder-name-plus-suffix rules.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237784))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237824))) ||
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237860))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(235886));
                                            continue;
                                        }
                                    }

                                    // One looked-up subfolder is enough for this rule.
                                    if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237902))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // One fixed file is enough for this rule.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(237922))) && !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }

                                    // Four rules in a row share this two-prefix gate, and order
                                    // matters. The first three can give the folder a label; the
                                    // fourth adds any remaining prefixed folder with an empty
                                    // label, so every folder with either prefix is collected.
                                    if (folderNameLower.StartsWith(StringLookup.Strings.Get(237944)) || folderNameLower.StartsWith(StringLookup.Strings.Get(237964)))
                                    {
                                        // Each prefix is removed and the rest tested as numeric.
                                        // For example, a name of either prefix followed by "7"
                                        // leaves "7" and passes. For the prefix the name does not
                                        // have, Replace leaves the name mostly intact, which is
                                        // usually not numeric.
                                        if (StringUtils.isNumeric(folderNameLower.ToLower().Replace(StringLookup.Strings.Get(237944), "")) || StringUtils.isNumeric(folderNameLower.ToLower().Replace(StringLookup.Strings.Get(237964), "")))
                                        {
                                            if (!dict.ContainsKey(_folderScan.ToLower()))
                                            {
                                                dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(237982));
                                                continue;
                                            }
                                        }
                                    }

                                    // A subfolder named after the folder plus a looked-up suffix
                                    // also gives the label.
                                    if (folderNameLower.StartsWith(StringLookup.Strings.Get(237944)) || folderNameLower.StartsWith(StringLookup.Strings.Get(237964)))
                                    {
                                        if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(238016))) && !dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(237982));
                                            continue;
                                        }
                                    }

                                    // A file named after the folder plus a looked-up suffix also
                                    // gives the label.
                                    if (folderNameLower.StartsWith(StringLookup.Strings.Get(237944)) || folderNameLower.StartsWith(StringLookup.Strings.Get(237964)))
                                    {
                                        if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(238036))) && !dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(237982));
                                            continue;
                                        }
                                    }

                                    // Fallback for the two prefixes: the folder is added with an
                                    // empty label when none of the labelled checks above matched.
                                    if (folderNameLower.StartsWith(StringLookup.Strings.Get(237944)) || folderNameLower.StartsWith(StringLookup.Strings.Get(237964)))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                            continue;
                                        }
                                    }

                                    // The name must be over three characters long and must not
                                    // contain the looked-up substring. Three files named after the
                                    // folder with three different suffixes must all exist before
                                    // the folder is labelled.
                                    if (folderNameLower.Length > 3 && !folderNameLower.Contains(StringLookup.Strings.Get(254)) &&
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(238064))) &&
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(238098))) &&
                                        FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower + StringLookup.Strings.Get(238118))) &&
                                        !dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), StringLookup.Strings.Get(237982));
                                        continue;
                                    }

                                    // This is the last rule for a program-files subfolder, so no
                                    // continue is needed after adding.
                                    if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(238148))) || FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(238176))))
                                    {
                                        if (!dict.ContainsKey(_folderScan.ToLower()))
                                        {
                                            dict.Add(_folderScan.ToLower(), "");
                                        }
                                    }
                                }
                                catch (Exception _ex)
                                {
                                    // A failure on a single subfolder is logged with its own
                                    // message, and the next subfolder is still processed.
                                    LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(238206), _ex);
                                }
                            }

                            // A looked-up subfolder of each program-files root is searched
                            // separately for GUID-shaped child folders.
                            string guidRoot = Path.Combine(_folder, StringLookup.Strings.Get(238242));
                            if (bulkScanProgressHandler != null)
                            {
                                bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235818) + StringUtils.displayPath(guidRoot));
                            }

                            // A missing sub-root is silently skipped.
                            if (Directory.Exists(guidRoot))
                            {
                                foreach (string _guidFolder in Directory.GetDirectories(guidRoot))
                                {
                                    try
                                    {
                                        // Progress text is updated for each child folder here, not
                                        // just once per root.
                                        if (bulkScanProgressHandler != null)
                                        {
                                            bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235818) + StringUtils.displayPath(_guidFolder));
                                        }

                                        // GetFileNameWithoutExtension drops anything after the
                                        // last dot in the folder name, so the length test below
                                        // applies to the name without that part.
                                        string guidNameLower = Path.GetFileNameWithoutExtension(_guidFolder).ToLower();

                                        //  -=[{GUID}]=- format
                                        if (guidNameLower.Length > 35 && _guidFolder.Contains(StringLookup.Strings.Get(108)) && FileSystemUtils.fileExistsEx(Path.Combine(_guidFolder, StringLookup.Strings.Get(238270))))
                                        {
                                            // More than three dashes in the full path are also
                                            // required. The key is the path as enumerated, not
                                            // lowercased, and the value is an empty label.
                                            if (_guidFolder.Count(f => f == '-') > 3 && !dict.ContainsKey(_guidFolder))
                                            {
                                                dict.Add(_guidFolder, "");
                                            }
                                        }
                                    }
                                    catch (Exception _ex)
                                    {
                                        // A failure on one child folder is logged and the next one
                                        // is still checked.
                                        LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(238296), _ex);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception _ex)
                {
                    // Failures that escape the per-folder handlers end the whole program-files
                    // stage, including the sub-root search; the log message uses the looked-up
                    // environment variable name.
                    LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(234756), _ex);
                }

                //  -=[AppData Folders]=-
                try
                {
                    // Application data stage, also not run for full scans. Unlike the
                    // program-files stage, the loop below has no per-folder try, so one failing
                    // subfolder ends the rest of this stage.
                    if (currentScanType != ScanManager.ScanTypes.Full)
                    {
                        List<string> folderList = new List<string>();
                        // Local application data is always enumerated. Roaming is added only when
                        // its lowercased path differs, which avoids scanning the same root twice
                        // when both point to the same place.
                        folderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower());
                        if (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower() != Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower())
                        {
                            folderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToLower());
                        }

                        foreach (string _folder in folderList)
                        {
                            if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, StringLookup.Strings.Get(235818) + StringUtils.displayPath(_folder)); }

                            foreach (string _folderScan in Directory.GetDirectories(_folder))
                            {
                                string folderNameLower = Path.GetFileName(_folderScan).ToLower();

                                // The first three rules each accept a single looked-up subfolder
                                // or file and add the folder with an empty label.
                                if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(238338))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(238362))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(238390))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                // This is the same replaced-name pair of file checks used in the
                                // program-files stage, but here a match gets an empty label.
                                if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower.Replace(StringLookup.Strings.Get(254), StringLookup.Strings.Get(212)) + StringLookup.Strings.Get(236916))) || FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, folderNameLower.Replace(StringLookup.Strings.Get(254), StringLookup.Strings.Get(212)) + StringLookup.Strings.Get(236970))))
                                {
                                    if (!dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }
                                }
                                // The marker file sits one level down, in a looked-up subfolder.
                                if (FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, Path.Combine(StringLookup.Strings.Get(238434), StringLookup.Strings.Get(7382)))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                // The marker is a looked-up subfolder inside a child folder that
                                // has the same name as the folder.
                                if (FileSystemUtils.folderExistsEx(Path.Combine(_folderScan, Path.Combine(folderNameLower, StringLookup.Strings.Get(238456)))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                // The marker substring must be in the name, and a fixed file must
                                // also be present.
                                if (folderNameLower.Contains(StringLookup.Strings.Get(108)) && FileSystemUtils.fileExistsEx(Path.Combine(_folderScan, StringLookup.Strings.Get(178360))) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                // Every occurrence of five looked-up strings is removed from the
                                // name before the substring test, so the match still works when
                                // those strings appear between the searched characters.
                                if (folderNameLower.Replace(StringLookup.Strings.Get(254), "").Replace(StringLookup.Strings.Get(101010), "").Replace(StringLookup.Strings.Get(212), "").Replace(StringLookup.Strings.Get(8182), "").Replace(StringLookup.Strings.Get(108), "").Contains(StringLookup.Strings.Get(238468)) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                    continue;
                                }
                                // This is the same path-substring rule the program-files stage
                                // runs first; here it runs near the end.
                                if (_folderScan.ToLower().Contains(StringLookup.Strings.Get(236502)) || _folderScan.ToLower().Contains(StringLookup.Strings.Get(236516)))
                                {
                                    if (!dict.ContainsKey(_folderScan.ToLower()))
                                    {
                                        dict.Add(_folderScan.ToLower(), "");
                                        continue;
                                    }
                                }
                                // This is the last application data rule; matching on name alone
                                // is enough.
                                if (folderNameLower.Contains(StringLookup.Strings.Get(123536)) && !dict.ContainsKey(_folderScan.ToLower()))
                                {
                                    dict.Add(_folderScan.ToLower(), "");
                                }
                            }
                        }
                    }
                }
                catch (Exception _ex)
                {
                    // A failure here ends only the application data stage; folders already
                    // collected from all stages are still scanned below.
                    LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(238494), _ex);
                }

                // An empty status text clears the enumeration message before the folder scans
                // begin.
                if (bulkScanProgressHandler != null) { bulkScanProgressHandler((int)scanProgress, ""); }

                if (dict.Count > 0)
                {
                    // Only the keys are used here; the labels are ignored for scanning and reach
                    // the caller only through the returned dictionary. Folders are scanned in the
                    // dictionary's enumeration order.
                    foreach (string folderScan in dict.Keys)
                    {
                        // -=[Is Scan Cancelled]=-
                        if (cancelBulkScan)
                        {
                            // Cancelling mid-way returns the full dictionary, including folders
                            // not yet scanned, so the caller cannot tell from it which folders
                            // were scanned.
                            return dict;
                        }

                        // -=[Is Scan Paused]=-
                        if (pauseBulkScan)
                        {
                            // The pause is honoured between folders, not inside a folder scan.
                            pauseBulkScanWait();
                        }

                        // With a null object map, folders are still collected and returned but
                        // none are scanned.
                        if (allFileObjects != null)
                        {
                            // Each collected folder is scanned recursively through all its
                            // subdirectories. The shared ref progress, debug buffer and scanned
                            // count carry over from one folder to the next.
                            aquireAllFileObjects_Folder(folderScan, false, ref allFileObjects, ref scanProgress, endScanProgress, SearchOption.AllDirectories, debug, ref sbDebug, false, skipCachedNotExpired, ref scanned);
                        }
                    }
                }
            }
            catch (Exception _ex)
            {
                // A failure outside the per-stage handlers, for example during the scan loop, is
                // logged here and the method still returns the folders collected so far.
                LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(226094), StringLookup.Strings.Get(235748), StringLookup.Strings.Get(1138), _ex);

                if (oResultsBulkScan != null)
                {
                    // When a bulk-scan result object exists, the exception message is also
                    // recorded as a result error after a looked-up prefix.
                    oResultsBulkScan.errors.Add(StringLookup.Strings.Get(238512) + _ex.Message);
                }
            }

            // Reached after normal completion or after the outer catch. Early returns come from
            // failed initialization and cancellation.
            return dict;
        }
    }
}
