using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Reason.rsEngine.ScanManager;

namespace Reason.rsEngine
{
    /// <summary>
    /// What the user told the engine to ignore: an object the scans no longer report. A file or
    /// folder exclusion also covers everything below that folder.
    /// </summary>
    internal static class Exclusions
    {
        public class Exclusion
        {
            public ScanDetectionObject.ObjectTypes ObjectType;
            public string Path;

            public Exclusion(ScanDetectionObject.ObjectTypes objectType, string path)
            {
                ObjectType = objectType;
                Path = path ?? "";
            }

            private bool isFileSystem
            {
                get { return ObjectType == ScanDetectionObject.ObjectTypes.File || ObjectType == ScanDetectionObject.ObjectTypes.Folder || ObjectType == ScanDetectionObject.ObjectTypes.Process; }
            }

            /// <summary>Whether this exclusion covers the other object.</summary>
            internal bool covers(Exclusion other)
            {
                if (isFileSystem && other.isFileSystem)
                {
                    string mine = FileScanManager.fixPath(Path).TrimEnd('\\', '/');
                    string theirs = FileScanManager.fixPath(other.Path);
                    return theirs == mine || theirs.StartsWith(mine + "\\") || theirs.StartsWith(mine + "/");
                }
                return ObjectType == other.ObjectType && string.Equals(Path, other.Path, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static List<Exclusion> list;
        private static string listLoadedFrom;

        private static string ListFile { get { return getDataPath("exclusions.txt"); } }

        private static List<Exclusion> load()
        {
            if (list != null && listLoadedFrom == FileScanManager.fileStamp(ListFile)) return list;
            list = new List<Exclusion>();
            listLoadedFrom = FileScanManager.fileStamp(ListFile);
            try
            {
                if (File.Exists(ListFile))
                {
                    foreach (string line in File.ReadAllLines(ListFile))
                    {
                        int split = line.IndexOf('|');
                        ScanDetectionObject.ObjectTypes objectType;
                        if (split > 0 && Enum.TryParse(line.Substring(0, split), out objectType)) list.Add(new Exclusion(objectType, line.Substring(split + 1)));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("Exclusions", "Exclusions", "load", "", ex);
            }
            return list;
        }

        private static void save()
        {
            try
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ListFile));
                File.WriteAllLines(ListFile, list.Select(e => e.ObjectType + "|" + e.Path));
                listLoadedFrom = FileScanManager.fileStamp(ListFile);
            }
            catch (Exception ex)
            {
                LogManager.logError("Exclusions", "Exclusions", "save", "", ex);
            }
        }

        public static bool isExcluded(Exclusion item)
        {
            lock (typeof(Exclusions)) { return load().Exists(e => e.covers(item)); }
        }

        public static void AddToList(Exclusion item)
        {
            lock (typeof(Exclusions))
            {
                if (load().Exists(e => e.ObjectType == item.ObjectType && string.Equals(e.Path, item.Path, StringComparison.OrdinalIgnoreCase))) return;
                list.Add(item);
                save();
            }
        }

        public static void RemoveFromList(Exclusion item)
        {
            lock (typeof(Exclusions))
            {
                if (load().RemoveAll(e => e.ObjectType == item.ObjectType && string.Equals(e.Path, item.Path, StringComparison.OrdinalIgnoreCase)) > 0) save();
            }
        }

        public static List<Exclusion> getList()
        {
            lock (typeof(Exclusions)) { return load().ToList(); }
        }
    }
}
