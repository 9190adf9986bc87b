using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Reason.rsEngine
{
    static partial class ScanManager
    {
        /// <summary>One thing a scan reported: a file, folder, registry item, process or browser setting.</summary>
        public partial class ScanDetectionObject
        {
            public enum ObjectTypes { File, Folder, Registry, Process, Browser, BrowserObject = Browser, KnownLegalBrowserInformationTamper, scanItem }

            public string id = Guid.NewGuid().ToString("N");
            public ObjectTypes ObjectType = ObjectTypes.File;
            public string DetectionName = "";
            public string DetectionObjectPath = "";
            public Reason.rsEngine.ScanObject.Risks Risk = Reason.rsEngine.ScanObject.Risks.Clean;
            // The scanned object: a FileObject for files and processes, a ProgramsManager.Program
            // for programs; DetectionObject is what the detection is about, when it differs.
            public object ScanObject;
            public object DetectionObject;
            public bool RebootRequired;
            // Set once the object is quarantined or removed, or marked a false positive.
            public bool Handled;

            public string FilePath
            {
                get { return ObjectType == ObjectTypes.File || ObjectType == ObjectTypes.Process ? DetectionObjectPath : ""; }
            }

            /// <summary>Whether the detected object is still where it was found.</summary>
            public bool exists(bool checkDisk)
            {
                if (Handled) return false;
                if (!checkDisk) return true;
                try
                {
                    switch (ObjectType)
                    {
                        case ObjectTypes.File:
                        case ObjectTypes.Process:
                            return File.Exists(DetectionObjectPath);
                        case ObjectTypes.Folder:
                            return Directory.Exists(DetectionObjectPath);
                        case ObjectTypes.Registry:
                            return registryItemExists(DetectionObjectPath);
                        default:
                            return true;
                    }
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>A threat still to act on: not handled, not excluded and, if asked, still there.</summary>
            public bool IsActiveThreat(bool checkExists)
            {
                return !Handled && !Exclusions.isExcluded(new Exclusions.Exclusion(ObjectType, DetectionObjectPath)) && exists(checkExists);
            }

            // A registry path is "HIVE\key" or "HIVE\key\\value" (a double separator before a value name).
            internal static bool registryItemExists(string path)
            {
                string valueName;
                using (RegistryKey key = openRegistryPath(path, false, out valueName))
                {
                    return key != null && (valueName == null || key.GetValue(valueName) != null);
                }
            }

            internal static RegistryKey openRegistryPath(string path, bool writable, out string valueName)
            {
                valueName = null;
                int split = path.IndexOf("\\\\", StringComparison.Ordinal);
                if (split > 0)
                {
                    valueName = path.Substring(split + 2);
                    path = path.Substring(0, split);
                }
                int slash = path.IndexOf('\\');
                string hive = (slash < 0 ? path : path.Substring(0, slash)).ToUpperInvariant();
                string sub = slash < 0 ? "" : path.Substring(slash + 1);
                RegistryKey root = hive == "HKEY_LOCAL_MACHINE" || hive == "HKLM" ? Registry.LocalMachine
                    : hive == "HKEY_CURRENT_USER" || hive == "HKCU" ? Registry.CurrentUser
                    : hive == "HKEY_CLASSES_ROOT" || hive == "HKCR" ? Registry.ClassesRoot
                    : hive == "HKEY_USERS" || hive == "HKU" ? Registry.Users : null;
                if (root == null) return null;
                return sub.Length == 0 ? root : root.OpenSubKey(sub, writable);
            }

            /// <summary>A browser setting (search provider, home page, new tab) that a signature names.</summary>
            public partial class DetectionBrowserObject : ScanDetectionObject
            {
                public new enum ObjectTypes { Search, HomePage, NewTab }

                public string URL = "";
                public string UserName = Environment.UserName;
                public string Profile = "";
                public string DisplayName = "";
                public string AzureSystemCode = "";
                public string BrowserName = "";
                public ObjectTypes BrowserObjectType = ObjectTypes.Search;

                public DetectionBrowserObject()
                {
                    base.ObjectType = ScanDetectionObject.ObjectTypes.Browser;
                }

                public string BrowserNameShort
                {
                    get { return BrowserName.Replace("Internet Explorer", "IE").Replace("Google ", "").Replace("Mozilla ", "").Replace("Microsoft ", ""); }
                }

                public string DisplayObjectType
                {
                    get { return BrowserObjectType == ObjectTypes.Search ? "Search Provider" : BrowserObjectType == ObjectTypes.HomePage ? "Home Page" : "New Tab Page"; }
                }

                public string DisplayObjectTypeShort
                {
                    get { return BrowserObjectType == ObjectTypes.Search ? "Search" : BrowserObjectType == ObjectTypes.HomePage ? "Home" : "New Tab"; }
                }
            }
        }

        /// <summary>One scan: what ran, when, how much it looked at and what it found.</summary>
        public class ScanResults
        {
            public string ID = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            public ScanTypes ScanType;
            public List<string> ScanPaths = new List<string>();
            public DateTime ScanDate = DateTime.Now;
            public DateTime ScanEndDate = DateTime.MinValue;
            public int ScanCount;
            public bool ScanCanceled;
            public ScanErrors Error = ScanErrors.None;
            public bool ErrorBlocking;
            public string Tag1 = "";
            public string Tag2 = "";
            public List<ScanDetectionObject> ScanDetectionObjects = new List<ScanDetectionObject>();

            public ScanResults() { }

            public ScanResults(ScanTypes scanType, List<string> paths)
            {
                ScanType = scanType;
                if (paths != null) ScanPaths.AddRange(paths);
            }

            public int DetectionCount { get { return ScanDetectionObjects.Count; } }
            public int ThreatCount { get { return ScanDetectionObjects.Count(d => d.IsActiveThreat(false)); } }
            public bool HasScanDetections { get { return ScanDetectionObjects.Count > 0; } }
            public int Count() { return ScanDetectionObjects.Count; }
            public int countScanDetectionObjects() { return ScanDetectionObjects.Count; }
            public int countScanDetectionObjects_Critical() { return ScanDetectionObjects.Count(d => d.Risk >= Reason.rsEngine.ScanObject.Risks.High); }
            public int countScanDetectionObjects_byRisk(Reason.rsEngine.ScanObject.Risks risk) { return GetRiskCount(risk); }
            public int GetRiskCount(Reason.rsEngine.ScanObject.Risks risk) { return ScanDetectionObjects.Count(d => d.Risk == risk); }

            /// <summary>The files that still wait for a cloud verdict.</summary>
            public List<string> getRescanFiles() { return FileScanManager.getRescanQueue().Keys.ToList(); }

            /// <summary>Adds a detection once per object path; returns false for a repeat or an excluded path.</summary>
            internal bool addDetection(ScanDetectionObject detection)
            {
                lock (ScanDetectionObjects)
                {
                    if (Exclusions.isExcluded(new Exclusions.Exclusion(detection.ObjectType, detection.DetectionObjectPath))) return false;
                    if (ScanDetectionObjects.Exists(d => d.ObjectType == detection.ObjectType && string.Equals(d.DetectionObjectPath, detection.DetectionObjectPath, StringComparison.OrdinalIgnoreCase))) return false;
                    ScanDetectionObjects.Add(detection);
                    return true;
                }
            }

            public static string getLastScanResultsID(out DateTime scanDate)
            {
                ScanResults last = ScanResultsCache.Load(ScanResultsCache.GetCachedResultsFile(), false);
                scanDate = last != null ? last.ScanDate : DateTime.MinValue;
                return last != null ? last.ID : "";
            }

            public static ScanTypes getLastScanType()
            {
                ScanResults last = ScanResultsCache.Load(ScanResultsCache.GetCachedResultsFile(), false);
                return last != null ? last.ScanType : ScanTypes.Quick;
            }

            internal XElement toXml()
            {
                return new XElement("scanResults",
                    new XAttribute("id", ID), new XAttribute("type", ScanType.ToString()),
                    new XAttribute("date", ScanDate.Ticks), new XAttribute("end", ScanEndDate.Ticks),
                    new XAttribute("count", ScanCount), new XAttribute("canceled", ScanCanceled),
                    new XAttribute("error", Error.ToString()), new XAttribute("errorBlocking", ErrorBlocking),
                    new XAttribute("tag1", Tag1 ?? ""), new XAttribute("tag2", Tag2 ?? ""),
                    ScanPaths.Select(p => new XElement("path", p)),
                    ScanDetectionObjects.Select(d =>
                    {
                        XElement x = new XElement("detection", new XAttribute("id", d.id), new XAttribute("type", d.ObjectType.ToString()),
                            new XAttribute("name", d.DetectionName ?? ""), new XAttribute("path", d.DetectionObjectPath ?? ""),
                            new XAttribute("risk", d.Risk.ToString()), new XAttribute("reboot", d.RebootRequired), new XAttribute("handled", d.Handled));
                        ScanDetectionObject.DetectionBrowserObject b = d as ScanDetectionObject.DetectionBrowserObject;
                        if (b != null)
                        {
                            x.Add(new XAttribute("url", b.URL), new XAttribute("user", b.UserName), new XAttribute("profile", b.Profile),
                                new XAttribute("display", b.DisplayName), new XAttribute("code", b.AzureSystemCode),
                                new XAttribute("browser", b.BrowserName), new XAttribute("browserObject", b.BrowserObjectType.ToString()));
                        }
                        return x;
                    }));
            }

            internal static ScanResults fromXml(XElement x)
            {
                ScanResults r = new ScanResults
                {
                    ID = (string)x.Attribute("id"),
                    ScanType = (ScanTypes)Enum.Parse(typeof(ScanTypes), (string)x.Attribute("type")),
                    ScanDate = new DateTime((long)x.Attribute("date")),
                    ScanEndDate = new DateTime((long)x.Attribute("end")),
                    ScanCount = (int)x.Attribute("count"),
                    ScanCanceled = (bool)x.Attribute("canceled"),
                    Error = (ScanErrors)Enum.Parse(typeof(ScanErrors), (string)x.Attribute("error")),
                    ErrorBlocking = (bool)x.Attribute("errorBlocking"),
                    Tag1 = (string)x.Attribute("tag1"),
                    Tag2 = (string)x.Attribute("tag2")
                };
                r.ScanPaths.AddRange(x.Elements("path").Select(p => p.Value));
                foreach (XElement e in x.Elements("detection"))
                {
                    ScanDetectionObject d;
                    if (e.Attribute("url") != null)
                    {
                        d = new ScanDetectionObject.DetectionBrowserObject
                        {
                            URL = (string)e.Attribute("url"), UserName = (string)e.Attribute("user"), Profile = (string)e.Attribute("profile"),
                            DisplayName = (string)e.Attribute("display"), AzureSystemCode = (string)e.Attribute("code"), BrowserName = (string)e.Attribute("browser"),
                            BrowserObjectType = (ScanDetectionObject.DetectionBrowserObject.ObjectTypes)Enum.Parse(typeof(ScanDetectionObject.DetectionBrowserObject.ObjectTypes), (string)e.Attribute("browserObject"))
                        };
                    }
                    else d = new ScanDetectionObject();
                    d.id = (string)e.Attribute("id");
                    d.ObjectType = (ScanDetectionObject.ObjectTypes)Enum.Parse(typeof(ScanDetectionObject.ObjectTypes), (string)e.Attribute("type"));
                    d.DetectionName = (string)e.Attribute("name");
                    d.DetectionObjectPath = (string)e.Attribute("path");
                    d.Risk = (Reason.rsEngine.ScanObject.Risks)Enum.Parse(typeof(Reason.rsEngine.ScanObject.Risks), (string)e.Attribute("risk"));
                    d.RebootRequired = (bool)e.Attribute("reboot");
                    d.Handled = (bool)e.Attribute("handled");
                    if ((d.ObjectType == ScanDetectionObject.ObjectTypes.File || d.ObjectType == ScanDetectionObject.ObjectTypes.Process) && File.Exists(d.DetectionObjectPath))
                    {
                        d.ScanObject = new FileObject(d.DetectionObjectPath);
                    }
                    r.ScanDetectionObjects.Add(d);
                }
                return r;
            }
        }

        /// <summary>
        /// The results of the last scans, one file each in the engine's data folder, so the last
        /// scan and its unhandled detections survive a restart.
        /// </summary>
        public static class ScanResultsCache
        {
            private const int KeepResults = 10;

            internal static string CacheFolder { get { return getDataPath("ScanResults"); } }

            /// <summary>The newest results file, or "" when no scan has been kept.</summary>
            public static string GetCachedResultsFile()
            {
                try
                {
                    if (!Directory.Exists(CacheFolder)) return "";
                    FileInfo newest = new DirectoryInfo(CacheFolder).GetFiles("*.xml").OrderByDescending(f => f.Name).FirstOrDefault();
                    return newest != null ? newest.FullName : "";
                }
                catch (Exception ex)
                {
                    LogManager.logError("ScanManager", "ScanResultsCache", "GetCachedResultsFile", "", ex);
                    return "";
                }
            }

            /// <summary>Reads a results file; with activeOnly, only the detections still to act on are kept.</summary>
            public static ScanResults Load(string file, bool activeOnly)
            {
                try
                {
                    if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
                    ScanResults results = ScanResults.fromXml(XElement.Load(file));
                    if (activeOnly) results.ScanDetectionObjects.RemoveAll(d => !d.IsActiveThreat(true));
                    return results;
                }
                catch (Exception ex)
                {
                    LogManager.logError("ScanManager", "ScanResultsCache", "Load", file, ex);
                    return null;
                }
            }

            public static bool Save(ScanResults results)
            {
                try
                {
                    Directory.CreateDirectory(CacheFolder);
                    results.toXml().Save(Path.Combine(CacheFolder, results.ID + ".xml"));
                    foreach (FileInfo old in new DirectoryInfo(CacheFolder).GetFiles("*.xml").OrderByDescending(f => f.Name).Skip(KeepResults))
                    {
                        old.Delete();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    LogManager.logError("ScanManager", "ScanResultsCache", "Save", results.ID, ex);
                    return false;
                }
            }

            /// <summary>The last scan's detections that are still there and neither handled nor excluded.</summary>
            public static List<ScanDetectionObject> getUnhandledDetections()
            {
                ScanResults last = Load(GetCachedResultsFile(), true);
                return last != null ? last.ScanDetectionObjects : new List<ScanDetectionObject>();
            }

            public static int getUnhandledDetectionsCount()
            {
                return getUnhandledDetections().Count;
            }
        }
    }
}
