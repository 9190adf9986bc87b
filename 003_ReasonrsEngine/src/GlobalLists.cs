using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Reason.rsEngine
{
    /// <summary>
    /// Named lists of items the engine keeps between runs (reported hashes, uploaded files, the
    /// whitelist), one file each in the engine's data folder; items compare without case.
    /// </summary>
    public static class GlobalLists
    {
        /// <summary>The list of known good hashes, paths and URLs that the API hands out.</summary>
        public static readonly string WhiteList = StringLookup.Strings.Get(35866);

        // Each list as read from its file, with the file's stamp; a changed file is read again.
        private static readonly Dictionary<string, KeyValuePair<string, HashSet<string>>> lists = new Dictionary<string, KeyValuePair<string, HashSet<string>>>();

        public static string GlobalListsFilePath(string listName)
        {
            return Path.Combine(ScanManager.getDataPath("GlobalLists"), listName);
        }

        private static HashSet<string> load(string listName)
        {
            KeyValuePair<string, HashSet<string>> loaded;
            string file = GlobalListsFilePath(listName);
            if (lists.TryGetValue(file, out loaded) && loaded.Key == FileScanManager.fileStamp(file)) return loaded.Value;
            HashSet<string> items = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (File.Exists(file)) items.UnionWith(File.ReadAllLines(file).Where(l => l.Length > 0));
            }
            catch (Exception ex)
            {
                LogManager.logError("GlobalLists", "GlobalLists", "load", listName, ex);
            }
            lists[file] = new KeyValuePair<string, HashSet<string>>(FileScanManager.fileStamp(file), items);
            return items;
        }

        private static void save(string listName, HashSet<string> items)
        {
            try
            {
                string file = GlobalListsFilePath(listName);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, items);
                lists[file] = new KeyValuePair<string, HashSet<string>>(FileScanManager.fileStamp(file), items);
            }
            catch (Exception ex)
            {
                LogManager.logError("GlobalLists", "GlobalLists", "save", listName, ex);
            }
        }

        public static bool existsItem(string listName, string item)
        {
            if (string.IsNullOrEmpty(item)) return false;
            lock (lists) { return load(listName).Contains(item); }
        }

        public static void addItem(string listName, string item)
        {
            if (string.IsNullOrEmpty(item)) return;
            lock (lists)
            {
                HashSet<string> items = load(listName);
                if (items.Add(item)) save(listName, items);
            }
        }

        public static List<string> getGlobalLists(string listName)
        {
            lock (lists) { return load(listName).ToList(); }
        }

        /// <summary>Replaces a whole list, as a list download does.</summary>
        public static void setGlobalList(string listName, IEnumerable<string> newItems)
        {
            lock (lists)
            {
                HashSet<string> items = new HashSet<string>(newItems.Where(i => !string.IsNullOrEmpty(i)), StringComparer.OrdinalIgnoreCase);
                save(listName, items);
            }
        }
    }
}
