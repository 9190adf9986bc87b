/*
 * Decides whether a path counts as excluded, keeps the shared lowercase exclusion list esitems,
 * finds and moves a report file path, and offers thin scan wrappers. IsExcludedPath fills esitems
 * and espath from registry values on first use, then tests a path against a chain of rules in
 * which the first match returns true. AddExcludedPath and the BFReportPath getter both add
 * lowercase entries to that same esitems list, so later IsExcludedPath calls return true for those
 * exact paths. BFReportPath copies a path found in registry values into the settings store and
 * caches it under _BFReportPathLock, retrying at most once an hour. The ScanPath and ScanFile
 * overloads without an out list discard the detections and turn any exception into false.
 */
using System;
using System.Windows.Forms;
using ByteFenceReportUI;
using ByteFenceGUI;
using Reason.rsEngine;
using Reason.rsEngine.EventLogManager;
using Reason.rsEngine.Utilities;
using System.IO;
using Reason.rsWMI;
using System.Collections.Generic;
using Microsoft.Win32;
using Reason.rsEngine.MonitoringProfile;
using Reason.rsEngine.ProcessManager;
using Reason.rsEngine.DigitalSignatureManager;
using System.Linq;
using Microsoft.Win32.TaskScheduler;

namespace AlraVia
{
    internal static partial class Program
    {
        /// <summary>
        /// Returns true at the first rule that matches, in this order: espath substring, pub
        /// prefix, exact esitems entry, two exact strings, two wildcard patterns, a signed file,
        /// then a folder under the startup path. Most tests lowercase the path first, but the two
        /// Equals tests and the first EndsWith test compare it as given, so they are
        /// case-sensitive. A null path throws inside the chain, and the outer catch turns that into
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsExcludedPath(object path, bool flag)
        {
            try
            {
                // Created here as well as in AddExcludedPath, so either method can run first.
                if (esitems == null)
                {
                    esitems = new List<string>();
                }

                // The lookup runs only while espath equals the empty string. If the suffix rule
                // below clears it again, the next call repeats the whole lookup.
                if (espath == "")
                {
                    espath = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152202);

                    try
                    {
                        //current user
                        string r = (string)Registry.CurrentUser.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152210), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152336));
                        // The first non-blank value wins, in this order: CurrentUser first name,
                        // CurrentUser second name, LocalMachine first name, LocalMachine second
                        // name. Passing a default to GetValue means a missing value gives that
                        // default instead of null.
                        if (r.Trim().Length == 0)
                        {
                            r = (string)Registry.CurrentUser.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152382), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152336));
                        }
                        if (r.Trim().Length == 0)
                        {
                            r = (string)Registry.LocalMachine.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152210), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152336));
                        }
                        if (r.Trim().Length == 0)
                        {
                            r = (string)Registry.LocalMachine.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152382), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152336));
                        }

                        // resolveFilePathArguments fills ioutput and ioutputargs. Only ioutput is
                        // used below.
                        if (r.Length > 0)
                        {
                            string ioutput = "";
                            string ioutputargs = "";
                            FileSystemUtils.resolveFilePathArguments(r, out ioutput, out ioutputargs);

                            // Only a file that exists is recorded. The file goes into esitems for
                            // exact matching, and its lowercased folder goes into espath for
                            // substring matching.
                            if (File.Exists(ioutput))
                            {
                                esitems.Add(ioutput.ToLower());
                                espath = Path.GetDirectoryName(ioutput).ToLower();

                                // A folder ending in either suffix turns the folder-wide espath
                                // rule off by clearing it. The file itself stays in esitems.
                                if (espath.ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152532)) ||
                                    espath.ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152548)))
                                {
                                    espath = "";
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A registry failure is logged, and espath keeps whatever value it held at
                        // that moment.
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152562), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152574), ex);
                    }
                }

                // espath may appear anywhere in the lowercased path, not only at the start. A
                // value of ten characters or fewer is ignored. For example, a cleared espath has
                // length 0 and skips this rule, while an 11-character folder takes part in it.
                bool gfe_ = (espath.Length > 10 && ((string)path).ToLower().Contains(espath));
                if (gfe_)
                {
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152584) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152614));
                    }
                    return true;
                }
                else if (pub.Length > 0 && ((string)path).ToLower().StartsWith(pub))
                {
                    // Reached when pub is non-empty and the lowercased path starts with it.
                    // Because pub is compared as stored, letters in it match only if they are
                    // lowercase.
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152646) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152684));
                    }
                    return true;
                }
                else if (esitems.Count > 0 && esitems.Contains(((string)path).ToLower()))
                {
                    // This tests the whole path for an exact match. A folder stored in esitems
                    // does not cover the files inside it.
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152724) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152756));
                    }
                    return true;
                }
                else if (path.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152790)))
                {
                    // Object Equals against a string is ordinal and case-sensitive, so a path that
                    // differs only in letter case falls through to the next rule.
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152924) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152948));
                    }
                    return true;
                }
                else if (path.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152974)))
                {
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153146) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153170));
                    }
                    return true;
                }
                else if (WildcardMatch(((string)path).ToLower(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153196), '?', '*'))
                {
                    // WildcardMatch gets the lowercased path, a pattern, and '?' and '*' as its
                    // two wildcard characters.
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153346) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153370));
                    }
                    return true;
                }
                else if (WildcardMatch(((string)path).ToLower(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153396), '?', '*'))
                {
                    if (Manager.DebugMode)
                    {
                        ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153548) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153572));
                    }
                    return true;
                }
                else if (((string)path).EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153598)) && ((string)path).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153610)))
                {
                    // An empty signer or an untrusted one does not return false. It falls through
                    // to the startup folder test below.
                    string ux = (string)GetFileSigner(path);
                    if (ux.Length > 0 && IsTrustedSigner(ux))
                    {
                        if (Manager.DebugMode)
                        {
                            ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153644) + path + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153690));
                        }
                        return true;
                    }
                }

                try
                {
                    // A path containing StartupPath joined with the subfolder name is excluded.
                    // Any exception in this test is swallowed, and the call then returns false.
                    if (((string)path).ToLower().Contains(Path.Combine(Application.StartupPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(130050)).ToLower()))
                    {
                        return true;
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Any failure in the rule chain is logged here and yields false rather than an
                // exception for the caller.
                ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(152562), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }

            // No rule matched.
            return false;
        }

        /// <summary>
        /// Adds one exact path to esitems in lowercase. IsExcludedPath then matches only that full
        /// path, in any letter case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddExcludedPath(object path)
        {
            try
            {
                if (esitems == null)
                {
                    esitems = new List<string>();
                }

                // The lowercase membership test keeps duplicates out. For example, adding
                // "C:\A.exe" after "c:\a.exe" leaves one entry.
                if (!esitems.Contains(((string)path).ToLower()))
                {
                    esitems.Add(path.ToString().ToLower());
                }
            }
            catch (Exception ex)
            {
                ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153738), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }
        }

        /// <summary>
        /// Reads the report path from settings, or else from two CurrentUser registry values that
        /// it then moves into settings. A found path is cached, and a failed search is retried at
        /// most hourly.
        /// </summary>
        internal static string BFReportPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // The lock keeps concurrent callers from both running the registry move, the
                    // settings saves and the event logging.
                    lock (_BFReportPathLock)
                    {
                        // Only a value longer than five characters counts as resolved and skips
                        // the checks below.
                        if (_BFReportPath.Length > 5)
                        {
                            return _BFReportPath;
                        }

                        // Retries happen at most once an hour. A call less than an hour after the
                        // last attempt returns "" without a lookup. For example, an attempt at
                        // 10:00 followed by a call at 10:30 (0.5 h) returns "". Duration() makes a
                        // clock moved backwards count as elapsed time too.
                        if (_BFReportPathCheck > 0)
                        {
                            TimeSpan diff = new TimeSpan(DateTime.Now.Ticks - _BFReportPathCheck);
                            TimeSpan difff = diff.Duration();
                            if (difff.TotalHours < 1)
                            {
                                return "";
                            }
                        }

                        if (_BFReportPath.Length == 0)
                        {
                            string stored = (string)GetSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153760));
                            // Environment references such as %USERPROFILE% in the stored value are
                            // expanded before it is cached.
                            if (stored.Length > 2)
                            {
                                _BFReportPath = Environment.ExpandEnvironmentVariables(stored);
                                SaveSettings(true);
                            }
                        }

                        if (_BFReportPath.Length == 0)
                        {
                            // The CurrentUser registry values are read only when the settings
                            // store gave nothing.
                            _BFReportPath = (string)Registry.CurrentUser.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153774), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153898));
                            if (_BFReportPath.Trim().Length == 0)
                            {
                                _BFReportPath = (string)Registry.CurrentUser.GetValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153918), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153898));
                            }

                            // A found path is moved into settings: it is added to esitems, stored
                            // through CompactPath, then both registry values are deleted and the
                            // settings are saved.
                            if (_BFReportPath.Length > 0)
                            {
                                if (!esitems.Contains(_BFReportPath.ToLower()))
                                {
                                    esitems.Add(_BFReportPath.ToLower());
                                }

                                _BFReportPath = _BFReportPath.ToLower();
                                SetSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153760), CompactPath(_BFReportPath));
                                // Passing false to DeleteValue means a value that is already gone
                                // raises no exception.
                                Registry.CurrentUser.DeleteValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153774), false);
                                Registry.CurrentUser.DeleteValue(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(153918), false);
                                SetSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(143156), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20068));
                                SaveSettings(true);

                                new EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138482), _BFReportPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154066), "", 0, 0, 0, 0, 0, 0, 0, Environment.UserName).SaveObject();

                                // This runs only while that setting is empty. Setting it to the
                                // current ticks stops the second event from being logged on later
                                // moves.
                                if (File.Exists(_BFReportPath) && GetSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138466)).Length == 0)
                                {
                                    SetSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138466), DateTime.Now.Ticks.ToString());
                                    new EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138482), Path.GetFileName(_BFReportPath), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138510), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138524), 0, 0, 0, 0, 0, 0, 0, Environment.UserName).SaveObject(true);
                                }
                            }
                        }

                        // The attempt time is recorded whether or not a path was found, which
                        // starts the one-hour wait.
                        _BFReportPathCheck = DateTime.Now.Ticks;
                    }
                }
                catch (Exception ex)
                {
                    // An exception skips the recorded attempt time, so the next call retries at
                    // once instead of waiting an hour.
                    ActivityLogger.Log(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138482), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
                }

                // This may be "" or a value of five characters or fewer, which the cached-return
                // check does not accept.
                return _BFReportPath;
            }
        }

        /// <summary>
        /// The list of detections is discarded, and any exception becomes false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ScanPath(object path, bool flag)
        {
            try
            {
                List<string> ql;
                return Program.ScanPath(path, out ql, flag);
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Same as the two-argument ScanPath, but calls ScanFile with the object as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ScanFile(object file, bool flag)
        {
            try
            {
                List<string> ql;
                return Program.ScanFile(file, out ql, flag);
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Wraps the path string in a FileObject and passes the detections list back from ScanFile
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ScanPath(
            object path,
            out List<string> detections,
            bool flag)
        {
            return ScanFile(new FileObject((string)path), out detections, flag);
        }
    }
}
