using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Reason.rsEngine
{
    static partial class ScanManager
    {
        /// <summary>
        /// The quarantine: a detected file or folder is moved into the engine's data folder under
        /// a new name, out of reach of the system, and its record is kept so it can be listed and
        /// put back. A registry value is kept in its record and removed.
        /// </summary>
        public static class Quarantine
        {
            public enum QuarantineDetails { Quarantined, RegistryRemoved, Deleted, RegistryQuarantined, FalsePositive, Done, Failed }

            public delegate void QuarantineDetailEventHandler(QuarantineDetails detail, ScanDetectionObject scanDetectionObject, string message);
            public delegate void QuarantineObjectCompleteEventHandler(ScanDetectionObject scanDetectionObject);

            public class QuarantineResults
            {
                public List<ScanDetectionObject> SuccessScanDetectionObjects = new List<ScanDetectionObject>();
                public List<ScanDetectionObject> FailedScanDetectionObjects = new List<ScanDetectionObject>();
                public bool SafeModeRequired;
                public bool RebootRequired;
            }

            /// <summary>One quarantined object.</summary>
            public class QuarantineItem
            {
                public string ID = "";
                public ScanDetectionObject.ObjectTypes ObjectType;
                public string OriginalPath = "";
                public string DetectionName = "";
                public ScanObject.Risks Risk;
                public DateTime QuarantineDate;
                // A registry value's kind and data, so it can be written back.
                public string ValueKind = "";
                public string ValueData = "";
            }

            internal static string QuarantineFolder { get { return getDataPath("Quarantine"); } }
            private static string IndexFile { get { return Path.Combine(QuarantineFolder, "quarantine.xml"); } }
            private static readonly object quarantineLock = new object();

            /// <summary>Whether files may be taken out of this folder: not a system, program or profile root.</summary>
            public static bool canQuarantineDirectory(string directory)
            {
                if (string.IsNullOrEmpty(directory)) return false;
                string folder = FileScanManager.fixPath(directory).TrimEnd('\\', '/');
                if (folder.Length == 0 || folder == FileScanManager.fixPath(Path.GetPathRoot(directory)).TrimEnd('\\', '/')) return false;
                foreach (Environment.SpecialFolder special in new[] { Environment.SpecialFolder.Windows, Environment.SpecialFolder.System, Environment.SpecialFolder.SystemX86,
                    Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.UserProfile })
                {
                    string path = Environment.GetFolderPath(special);
                    if (path.Length > 0 && folder == FileScanManager.fixPath(path).TrimEnd('\\', '/')) return false;
                }
                return !folder.StartsWith(FileScanManager.fixPath(getDataPath("")).TrimEnd('\\', '/'));
            }

            public static List<QuarantineItem> getQuarantinedItems()
            {
                lock (quarantineLock) { return loadIndex(); }
            }

            /// <summary>Puts a quarantined object back where it was found; false if that place is taken.</summary>
            public static bool restore(string id)
            {
                lock (quarantineLock)
                {
                    List<QuarantineItem> items = loadIndex();
                    QuarantineItem item = items.Find(i => i.ID == id);
                    if (item == null) return false;
                    try
                    {
                        string stored = Path.Combine(QuarantineFolder, item.ID);
                        if (item.ObjectType == ScanDetectionObject.ObjectTypes.Registry)
                        {
                            string valueName;
                            using (RegistryKey key = openForWrite(item.OriginalPath, out valueName))
                            {
                                key.SetValue(valueName, item.ValueData, (RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), item.ValueKind));
                            }
                        }
                        else if (item.ObjectType == ScanDetectionObject.ObjectTypes.Folder)
                        {
                            if (Directory.Exists(item.OriginalPath)) return false;
                            Directory.Move(stored, item.OriginalPath);
                        }
                        else
                        {
                            if (File.Exists(item.OriginalPath)) return false;
                            Directory.CreateDirectory(Path.GetDirectoryName(item.OriginalPath));
                            File.Move(stored, item.OriginalPath);
                        }
                        items.Remove(item);
                        saveIndex(items);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogManager.logError("ScanManager", "Quarantine", "restore", item.OriginalPath, ex);
                        return false;
                    }
                }
            }

            /// <summary>Moves one detected object into the quarantine and records it.</summary>
            internal static QuarantineDetails quarantineObject(ScanDetectionObject detection)
            {
                lock (quarantineLock)
                {
                    QuarantineItem item = new QuarantineItem
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        ObjectType = detection.ObjectType == ScanDetectionObject.ObjectTypes.Process ? ScanDetectionObject.ObjectTypes.File : detection.ObjectType,
                        OriginalPath = detection.DetectionObjectPath,
                        DetectionName = detection.DetectionName,
                        Risk = detection.Risk,
                        QuarantineDate = DateTime.Now
                    };
                    string stored = Path.Combine(QuarantineFolder, item.ID);
                    Directory.CreateDirectory(QuarantineFolder);
                    QuarantineDetails detail;
                    switch (detection.ObjectType)
                    {
                        case ScanDetectionObject.ObjectTypes.Process:
                            stopProcesses(detection.DetectionObjectPath);
                            File.Move(detection.DetectionObjectPath, stored);
                            detail = QuarantineDetails.Quarantined;
                            break;
                        case ScanDetectionObject.ObjectTypes.File:
                            File.Move(detection.DetectionObjectPath, stored);
                            detail = QuarantineDetails.Quarantined;
                            break;
                        case ScanDetectionObject.ObjectTypes.Folder:
                            Directory.Move(detection.DetectionObjectPath, stored);
                            detail = QuarantineDetails.Quarantined;
                            break;
                        case ScanDetectionObject.ObjectTypes.Registry:
                            string valueName;
                            using (RegistryKey key = openForWrite(detection.DetectionObjectPath, out valueName))
                            {
                                item.ValueKind = key.GetValueKind(valueName).ToString();
                                item.ValueData = Convert.ToString(key.GetValue(valueName));
                                key.DeleteValue(valueName);
                            }
                            detail = QuarantineDetails.RegistryQuarantined;
                            break;
                        default:
                            // Browser settings are put right by the browser reset that follows.
                            return QuarantineDetails.Done;
                    }
                    List<QuarantineItem> items = loadIndex();
                    items.Add(item);
                    saveIndex(items);
                    return detail;
                }
            }

            private static RegistryKey openForWrite(string path, out string valueName)
            {
                RegistryKey key = ScanDetectionObject.openRegistryPath(path, true, out valueName);
                if (key == null || valueName == null) throw new ArgumentException("Not a registry value: " + path);
                return key;
            }

            private static void stopProcesses(string path)
            {
                foreach (Process process in Process.GetProcesses())
                {
                    try
                    {
                        if (process.Id != Process.GetCurrentProcess().Id && string.Equals(process.MainModule.FileName, path, StringComparison.OrdinalIgnoreCase))
                        {
                            process.Kill();
                            process.WaitForExit(5000);
                        }
                    }
                    catch { }
                }
            }

            private static List<QuarantineItem> loadIndex()
            {
                List<QuarantineItem> items = new List<QuarantineItem>();
                if (!File.Exists(IndexFile)) return items;
                foreach (XElement x in XElement.Load(IndexFile).Elements("item"))
                {
                    items.Add(new QuarantineItem
                    {
                        ID = (string)x.Attribute("id"),
                        ObjectType = (ScanDetectionObject.ObjectTypes)Enum.Parse(typeof(ScanDetectionObject.ObjectTypes), (string)x.Attribute("type")),
                        OriginalPath = (string)x.Attribute("path"),
                        DetectionName = (string)x.Attribute("name"),
                        Risk = (ScanObject.Risks)Enum.Parse(typeof(ScanObject.Risks), (string)x.Attribute("risk")),
                        QuarantineDate = new DateTime((long)x.Attribute("date")),
                        ValueKind = (string)x.Attribute("valueKind"),
                        ValueData = (string)x.Attribute("valueData")
                    });
                }
                return items;
            }

            private static void saveIndex(List<QuarantineItem> items)
            {
                new XElement("quarantine", items.Select(i => new XElement("item",
                    new XAttribute("id", i.ID), new XAttribute("type", i.ObjectType.ToString()), new XAttribute("path", i.OriginalPath),
                    new XAttribute("name", i.DetectionName ?? ""), new XAttribute("risk", i.Risk.ToString()), new XAttribute("date", i.QuarantineDate.Ticks),
                    new XAttribute("valueKind", i.ValueKind ?? ""), new XAttribute("valueData", i.ValueData ?? "")))).Save(IndexFile);
            }

            /// <summary>Quarantines the detections the screens hand over and reports each one.</summary>
            public static class QuarantineManager
            {
                public static event QuarantineDetailEventHandler QuarantineDetailEvent;
                public static event QuarantineObjectCompleteEventHandler QuarantineObjectCompleteEvent;

                /// <summary>With quiet, no event is raised.</summary>
                public static QuarantineResults quarantineObjects(List<ScanDetectionObject> scanDetectionObjects, bool quiet)
                {
                    QuarantineResults results = new QuarantineResults();
                    IsQuarantineRunning = true;
                    try
                    {
                        foreach (ScanDetectionObject detection in scanDetectionObjects ?? new List<ScanDetectionObject>())
                        {
                            QuarantineDetails detail;
                            try
                            {
                                detail = quarantineObject(detection);
                                detection.Handled = true;
                                results.SuccessScanDetectionObjects.Add(detection);
                                results.RebootRequired |= detection.RebootRequired;
                            }
                            catch (Exception ex)
                            {
                                LogManager.logError("ScanManager", "QuarantineManager", "quarantineObjects", detection.DetectionObjectPath, ex);
                                detail = QuarantineDetails.Failed;
                                results.FailedScanDetectionObjects.Add(detection);
                            }
                            if (!quiet)
                            {
                                QuarantineDetailEvent?.Invoke(detail, detection, detection.DetectionObjectPath);
                                QuarantineObjectCompleteEvent?.Invoke(detection);
                            }
                        }
                    }
                    finally
                    {
                        IsQuarantineRunning = false;
                    }
                    return results;
                }
            }
        }
    }
}
