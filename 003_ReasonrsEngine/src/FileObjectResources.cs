/*
 * Collects, for one examined file, the registry keys, registry values, files and directories tied
 * to it, and keeps them in four lists that XML serialization writes out. The constructor stores
 * the file and an optional list of ASEP objects, then runs load. When no ASEP objects were given,
 * load fetches them. It then turns each object's directories, files, registry entries, services,
 * browser extensions and scheduled tasks into entries, and finally adds COM registration keys for
 * native COM-registered executables and libraries. Every entry goes through an add method that
 * refuses duplicates and stops adding once a list holds more than 2000 entries. Adding a registry
 * key or directory with tree building pulls in its values and subkeys or all its files, so one
 * root can expand into many entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The constructor builds and loads an instance in one step. Callers then read the four public
    /// lists, or call the add methods to extend them under the same duplicate and size rules.
    /// </summary>
    [Serializable]
    public class FileObjectResources
    {
        /// <summary>
        /// Left out of XML output. load reads the examined file for its hash, path, name and COM
        /// data, and existsResourceObjectFilePath uses it to keep the file's own path out of the
        /// file list.
        /// </summary>
        [XmlIgnore]
        internal FileObject FileObject;
        /// <summary>
        /// Left out of XML output. A null list at construction means load looks the ASEP objects up
        /// itself; a supplied list is used as it is.
        /// </summary>
        [XmlIgnore]
        private List<ASEPObject> ASEPObjects;

        /// <summary>
        /// These four public lists are the serialized result. Each add method appends to one of
        /// them only after a duplicate check, and only while that list holds at most 2000 entries.
        /// </summary>
        public List<ResourceObjectRegistryKey> ResourceObjectRegistryKeys;
        public List<ResourceObjectRegistryValue> ResourceObjectRegistryValues;
        public List<ResourceObjectFilePath> ResourceObjectFilePaths;
        public List<ResourceObjectDirectoryPath> ResourceObjectDirectoryPaths;

        /// <summary>
        /// Initializes a new instance of the <see cref="Reason.rsEngine.FileObjectResources"/> class.
        /// </summary>
        /// <param name="fileObject">File object.</param>
        /// <param name="ASEPObjects">ASE p objects.</param>
        public FileObjectResources(FileObject fileObject, List<ASEPObject> ASEPObjects)
        {
            // The lists are created before load runs because the add methods read Count without a
            // null check. A missing list would throw inside their try blocks, so every add would
            // be logged and dropped.
            ResourceObjectRegistryKeys = new List<ResourceObjectRegistryKey>();
            ResourceObjectRegistryValues = new List<ResourceObjectRegistryValue>();
            ResourceObjectFilePaths = new List<ResourceObjectFilePath>();
            ResourceObjectDirectoryPaths = new List<ResourceObjectDirectoryPath>();

            // Both fields must be set before load, which reads them. Because load runs here, a new
            // instance is already filled when the constructor returns.
            this.FileObject = fileObject;
            this.ASEPObjects = ASEPObjects;
            load();
        }

        /// <summary>
        /// Load this instance.
        /// </summary>
        /// <returns>The load.</returns>
        internal bool load()
        {
            // Returns false only when there is no file object or its MD5 is empty. Any later
            // exception is logged by the outer catch, and the method still returns true, keeping
            // whatever entries were added before the failure.
            try
            {
                // Without a file object there is nothing to key the lookup on, so all four lists
                // stay empty.
                if (this.FileObject == null) return false;
                
                // An empty hash stops loading before the ASEP lookup, because that lookup is keyed
                // by the MD5.
                if (this.FileObject.MD5.Length == 0) return false;
                
                // get local ASEP objects
                if (ASEPObjects == null)
                {
                    // match resource object and ASEP object
                    ASEPs.getASEPMatchingResourceObjects(this.FileObject.MD5, ref ASEPObjects);
                    // all program/installation directories/files/registry keys
                    ASEPs.getProgramUninstallers(this.FileObject.FilePath,
                                                 ref ASEPObjects,
                                                 true);

                }

                // load the gathered ASEP objects for resources
                if (ASEPObjects != null && ASEPObjects.Count > 0)
                {
                    // Each ASEP object gets its own try block, so an exception from one object is
                    // logged and the loop moves on to the next.
                    foreach (ASEPObject oASEPObject in ASEPObjects)
                    {
                        try
                        {
                            // directories
                            if (oASEPObject.ResourceObjectDirectoryPaths != null && oASEPObject.ResourceObjectDirectoryPaths.Count > 0)
                            {
                                // Directories are added with tree building, so each one also adds
                                // every file found beneath it, subject to the same 2000 cap.
                                foreach (ResourceObjectDirectoryPath oDirectoryPath in oASEPObject.ResourceObjectDirectoryPaths)
                                {
                                    addResourceObjectDirectoryPath(oDirectoryPath, true);
                                }
                            }

                            // files
                            if (oASEPObject.ResourceObjectFilePaths != null && oASEPObject.ResourceObjectFilePaths.Count > 0)
                            {
                                foreach (ResourceObjectFilePath oFilePath in oASEPObject.ResourceObjectFilePaths)
                                {
                                    // Files are added without expansion. The examined file's own
                                    // path is refused by the existence check.
                                    addResourceObjectFilePath(oFilePath);
                                }
                            }

                            // registry keys
                            if (oASEPObject.ResourceObjectRegistryKeys != null && oASEPObject.ResourceObjectRegistryKeys.Count > 0)
                            {
                                foreach (ResourceObjectRegistryKey oRegKey in oASEPObject.ResourceObjectRegistryKeys)
                                {
                                    // Registry keys are expanded: their values and all their
                                    // subkeys, recursively, are added as well.
                                    addResourceObjectRegistryKey(oRegKey, true);
                                }
                            }

                            // registry values
                            if (oASEPObject.ResourceObjectRegistryValues != null && oASEPObject.ResourceObjectRegistryValues.Count > 0)
                            {
                                foreach (ResourceObjectRegistryValue oRegValue in oASEPObject.ResourceObjectRegistryValues)
                                {
                                    addResourceObjectRegistryValue(oRegValue);
                                }
                             }

                            // services
                            if (oASEPObject.ResourceObjectServices != null && oASEPObject.ResourceObjectServices.Count > 0)
                            {
                                foreach (ResourceObjectService oService in oASEPObject.ResourceObjectServices)
                                {
                                    // A service with an empty name is skipped. The key is added
                                    // only when it exists in the registry, and then its whole
                                    // subtree is pulled in.
                                    if (oService.ServiceName.Length > 0)
                                    {
                                        string sServiceRegKey = "HKEY_LM\\SYSTEM\\CurrentControlSet\\Services\\" + oService.ServiceName;
                                        if (Utilities.RegistryUtils.RegistryKeyExists(Registry.LocalMachine, sServiceRegKey))
                                        {
                                            addResourceObjectRegistryKey(new ResourceObjectRegistryKey(Registry.LocalMachine, sServiceRegKey), true);
                                        }
                                    }
                                }
                            }

                            // Mozilla extensions
                            if (oASEPObject.ResourceObjectMozillaExtensions != null && oASEPObject.ResourceObjectMozillaExtensions.Count > 0)
                            {
                                foreach (ResourceObjectMozillaExtension oMozExt in oASEPObject.ResourceObjectMozillaExtensions)
                                {
                                    // An extension without an ID is skipped entirely, even when it
                                    // has an install path.
                                    if (oMozExt.ID.Length <= 0) continue;

                                    // add extension directory
                                    if (oMozExt.InstallPath.Length > 0 && Directory.Exists(oMozExt.InstallPath))
                                    {
                                        // An install path that is an existing directory is added
                                        // together with its files. The .xpi branch is tried only
                                        // when the path is not such a directory.
                                        addResourceObjectDirectoryPath(new ResourceObjectDirectoryPath(oMozExt.InstallPath), true);
                                    }
                                    // add extension "xpi" file
                                    else if (oMozExt.InstallPath.Length > 0 && oMozExt.InstallPath.EndsWith(".xpi", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Example: an install path ending in .XPI still matches,
                                        // because the suffix test ignores case. The file is still
                                        // added only if it exists.
                                        if (File.Exists(oMozExt.InstallPath))
                                        {
                                            addResourceObjectFilePath(new ResourceObjectFilePath(oMozExt.InstallPath));
                                        }
                                    }
                                }
                            }

                            // chrome extensions
                            if (oASEPObject.ResourceObjectChromeExtensions != null && oASEPObject.ResourceObjectChromeExtensions.Count > 0)
                            {
                                foreach (ResourceObjectChromeExtension oChromeExt in oASEPObject.ResourceObjectChromeExtensions)
                                {
                                    // chrome extension manifest file
                                    if (oChromeExt.ManifestPath.Length > 0)
                                    {
                                        // The manifest path is added before the ID check, so an
                                        // extension with an empty ID still contributes its
                                        // manifest file. No existence check is made on that path.
                                        addResourceObjectFilePath(new ResourceObjectFilePath(oChromeExt.ManifestPath));
                                    }

                                    // Every step after this needs the ID, which is matched as a
                                    // substring in registry data and appended to directory and
                                    // file paths.
                                    if (oChromeExt.ID.Length <= 0) continue;

                                    // locate resource reg values
                                    string[] sRegValues1 = RegistryUtils.EnumRegistryValueNames(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Update\\Clients");
                                    // Each value under this key is read and kept when its data
                                    // contains the extension ID, comparing both after lowercasing.
                                    // Example: data that holds the ID in upper case still matches.
                                    foreach (string sValue in sRegValues1)
                                    {
                                        string sToFind = RegistryUtils.GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Update\\Clients", sValue);
                                        if (sToFind.ToLower().Contains(oChromeExt.ID.ToLower()))
                                        {
                                            addResourceObjectRegistryValue(new ResourceObjectRegistryValue(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Update\\Clients", sValue));
                                        }
                                    }

                                    // Applies the same lowercased substring match to the values of
                                    // a second machine key.
                                    string[] sRegValues2 = RegistryUtils.EnumRegistryValueNames(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Chrome\\Extensions");
                                    foreach (string sValue in sRegValues2)
                                    {
                                        string sToFind = RegistryUtils.GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Chrome\\Extensions", sValue);
                                        if (sToFind.ToLower().Contains(oChromeExt.ID.ToLower()))
                                        {
                                            addResourceObjectRegistryValue(new ResourceObjectRegistryValue(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Google\\Chrome\\Extensions", sValue));
                                        }
                                    }

                                    // chrome extension directory paths
                                    string sChromeExtensionPath = Path.Combine(Path.Combine(Utilities.WebBrowserUtils.Chrome.pathGoogleChromeUserData(), "Default\\Extensions\\"), oChromeExt.ID);
                                    // Three candidate directories under the user-data path from
                                    // pathGoogleChromeUserData are built by joining a subfolder
                                    // with the ID. Each one that exists is added together with all
                                    // its files.
                                    if (Directory.Exists(sChromeExtensionPath))
                                    {
                                        addResourceObjectDirectoryPath(new ResourceObjectDirectoryPath(sChromeExtensionPath), true);
                                    }

                                    string sChromeExtensionPath2 = Path.Combine(Path.Combine(Utilities.WebBrowserUtils.Chrome.pathGoogleChromeUserData(), "UNREADABLE_1"), oChromeExt.ID);
                                    if (Directory.Exists(sChromeExtensionPath2))
                                    {
                                        addResourceObjectDirectoryPath(new ResourceObjectDirectoryPath(sChromeExtensionPath2), true);
                                    }

                                    string sChromeExtensionPath3 = Path.Combine(Path.Combine(Utilities.WebBrowserUtils.Chrome.pathGoogleChromeUserData(), "UNREADABLE_2"), oChromeExt.ID);
                                    if (Directory.Exists(sChromeExtensionPath3))
                                    {
                                        addResourceObjectDirectoryPath(new ResourceObjectDirectoryPath(sChromeExtensionPath3), true);
                                    }

                                    // files of the extension in the chrome data directory
                                    string sChromeDataPath = Path.Combine(Utilities.WebBrowserUtils.Chrome.pathGoogleChromeUserData(), "UNREADABLE_3");
                                    // When the data directory is missing, continue skips only the
                                    // file scan, since that scan is the last step for this
                                    // extension.
                                    if (!Directory.Exists(sChromeDataPath)) continue;

                                    // Directory.GetFiles lists only the top level of the
                                    // directory. A file is kept when its returned path begins with
                                    // a fixed prefix followed by the ID, compared without case.
                                    string[] sChromeFiles = Directory.GetFiles(sChromeDataPath);
                                    foreach (string sChromeFile in sChromeFiles)
                                    {
                                        if (sChromeFile.StartsWith("UNREADABLE_4" + oChromeExt.ID, StringComparison.OrdinalIgnoreCase))
                                        {
                                            addResourceObjectFilePath(new ResourceObjectFilePath(sChromeFile));
                                        }
                                    }
                                }
                            }

                            // scheduled tasks
                            if (oASEPObject.ResourceObjectTaskSchedulers != null && oASEPObject.ResourceObjectTaskSchedulers.Count > 0)
                            {
                                foreach (ResourceObjectTaskScheduler oTaskScheduler in oASEPObject.ResourceObjectTaskSchedulers)
                                {
                                    // Null entries, and tasks with an empty path or an empty name,
                                    // are skipped. Only the name is used to build the registry key
                                    // and the file path below.
                                    if (oTaskScheduler == null) continue;
                                    if (oTaskScheduler.TaskPath.Length <= 0 || oTaskScheduler.TaskName.Length <= 0) continue;

                                    // add the task registry key
                                    string sTaskReg = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Schedule\TaskCache\Tree\" + oTaskScheduler.TaskName;
                                    // The task's key under the TaskCache tree is added with its
                                    // subtree when it exists.
                                    if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.LocalMachine, sTaskReg))
                                        addResourceObjectRegistryKey(new ResourceObjectRegistryKey(Microsoft.Win32.Registry.LocalMachine, sTaskReg), true);

                                    // add the task file
                                    if (FileSystemUtils.fileExistsEx(@"%SystemRoot%\system32\tasks\" + oTaskScheduler.TaskName))
                                        addResourceObjectFilePath(new ResourceObjectFilePath(@"%SystemRoot%\system32\tasks\" + oTaskScheduler.TaskName));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.logError("FileObjectResources",
                                                "loadFileObjectResources()",
                                                "error while loading resources",
                                                string.Empty,
                                                ex);
                        }

                    }
                }

                // also, try and get references to any COM Objects that this file may refer to
                if (this.FileObject.FileName.ToLower().EndsWith(".exe") || this.FileObject.FileName.ToLower().EndsWith(".dll"))
                {
                    // only non-.NET COM registered files are checked for CLSIDs, etc.
                    if (!this.FileObject.FileCLRAssembly && this.FileObject.FileCOMRegistered)
                    {
                        // This block runs whether or not any ASEP objects were found. It applies
                        // only to names ending in .exe or .dll after lowercasing, for files that
                        // are COM registered but not CLR assemblies. ProgIDs are examined only
                        // inside this block, so a file with ProgIDs but no CLSIDs adds none of
                        // them.
                        if (this.FileObject.FileCLSIDs != null && this.FileObject.FileCLSIDs.Count > 0)
                        {
                            foreach (string sCLSID in this.FileObject.FileCLSIDs)
                            {
                                // CLSIDs of 10 characters or fewer are skipped. Example: a
                                // 5-character string is ignored, while a braced GUID of 38
                                // characters passes on to the three lookups.
                                if (sCLSID.Length <= 10) continue;

                                // add each that is present in the registry
                                if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + sCLSID))
                                {
                                    addResourceObjectRegistryKey(new ResourceObjectRegistryKey(Microsoft.Win32.Registry.ClassesRoot, @"CLSID\" + sCLSID), true);
                                }
                                // The same CLSID is also checked under LocalMachine, here and at a
                                // third fixed key. A key present in more than one place is added
                                // once per location, since the duplicate check compares hive and
                                // path.
                                if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Classes\" + sCLSID))
                                {
                                    addResourceObjectRegistryKey(
                                        new ResourceObjectRegistryKey(Microsoft.Win32.Registry.LocalMachine,
                                                                      @"SOFTWARE\Classes\" + sCLSID),
                                        true);
                                }
                                if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.LocalMachine, "UNREADABLE_5" + sCLSID))
                                {
                                    addResourceObjectRegistryKey(
                                        new ResourceObjectRegistryKey(Microsoft.Win32.Registry.LocalMachine,
                                                                      "UNREADABLE_5" + sCLSID),
                                        true);
                                }
                            }

                            if (this.FileObject.FileProgIDs != null && this.FileObject.FileProgIDs.Count > 0)
                            {
                                foreach (string sProgID in this.FileObject.FileProgIDs)
                                {
                                    // ProgIDs of two characters or fewer are skipped. Each longer
                                    // one is checked in three places, like the CLSIDs, and each
                                    // key found is added with its subtree.
                                    if (sProgID.Length <= 2) continue;

                                    if (
                                        RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.ClassesRoot, sProgID))
                                    {
                                        addResourceObjectRegistryKey(
                                            new ResourceObjectRegistryKey(Microsoft.Win32.Registry.ClassesRoot,
                                                                          sProgID), true);
                                    }
                                    if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.LocalMachine, @"Software\Classes\" + sProgID))
                                    {
                                        addResourceObjectRegistryKey(
                                            new ResourceObjectRegistryKey(Microsoft.Win32.Registry.LocalMachine,
                                                                          @"Software\Classes\" + sProgID), true);
                                    }
                                    if (RegistryUtils.RegistryKeyExists(Microsoft.Win32.Registry.LocalMachine, "UNREADABLE_6" + sProgID))
                                    {
                                        addResourceObjectRegistryKey(
                                            new ResourceObjectRegistryKey(Microsoft.Win32.Registry.LocalMachine,
                                                                          "UNREADABLE_6" + sProgID), true);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under the same method label as the per-object catch. Control then falls
                // through to return true.
                LogManager.logError("FileObjectResources",
                                    "loadFileObjectResources()",
                                    "error while loading resources",
                                    string.Empty,
                                    ex);
            }
            return true;
        }

        /// <summary>
        /// Count the number of resource objects.
        /// </summary>
        /// <returns>The resource objects.</returns>
        internal int countResourceObjects()
        {
            // Sums the four lists. Services, extensions, tasks and COM entries were already turned
            // into keys, values, files or directories, so they have no count of their own. A null
            // list adds nothing; example: 3 keys, 5 values, 0 directories and 12 files give 20.
            int iTotal = 0;

            try
            {
                if (ResourceObjectRegistryKeys != null)
                    iTotal += ResourceObjectRegistryKeys.Count;

                if (ResourceObjectRegistryValues != null)
                    iTotal += ResourceObjectRegistryValues.Count;

                if (ResourceObjectDirectoryPaths != null)
                    iTotal += ResourceObjectDirectoryPaths.Count;

                if (ResourceObjectFilePaths != null)
                    iTotal += ResourceObjectFilePaths.Count;
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResources",
                                    "countResourceObjects",
                                    "error while loading resources",
                                    string.Empty,
                                    ex);
            }

            return iTotal;
        }

        /// <summary>
        /// Loads from XM.
        /// </summary>
        /// <param name="xml">Xml.</param>
        internal void loadFromXML(string xml)
        {
        }

        /// <summary>
        /// Saves the object to XML.
        /// </summary>
        /// <param name="xml">Xml.</param>
        internal void saveToXML(string xml)
        {
        }

        #region "registry key resources"

        /// <summary>
        /// Determines if a resource object registry key entry exists.
        /// </summary>
        /// <returns><c>true</c> if exists resource object registry key the specified oResourceObjectRegistryKey; otherwise, <c>false</c>.</returns>
        /// <param name="oResourceObjectRegistryKey">O resource object registry key.</param>
        public bool existsResourceObjectRegistryKey(ResourceObjectRegistryKey oResourceObjectRegistryKey)
        {
            try
            {
                // A null argument or an empty list reports the key as absent.
                if (oResourceObjectRegistryKey == null) return false;
                if (ResourceObjectRegistryKeys == null) return false;
                if (ResourceObjectRegistryKeys.Count == 0) return false;
                // A match needs the same hive and the same key path by Equals. The first match
                // found ends the search.
                return ResourceObjectRegistryKeys.Find(r => r.RegistryHive.Equals(oResourceObjectRegistryKey.RegistryHive)
                                                            && r.RegKey.Equals(oResourceObjectRegistryKey.RegKey)) != null;

            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResource",
                                   "existsResourceObjectRegistryKey",
                                   "error while checking object",
                                   string.Empty,
                                   ex);
                // A failed comparison is logged and reported as absent, which lets
                // addResourceObjectRegistryKey append the key.
                return false;
            }
        }

        /// <summary>
        /// Adds a resource object registry key entry.
        /// </summary>
        /// <param name="oResourceObjectRegistryKey">O resource object registry key.</param>
        /// <param name="buildTree">If set to <c>true</c> build tree.</param>
        public void addResourceObjectRegistryKey(ResourceObjectRegistryKey oResourceObjectRegistryKey,
                                                 bool buildTree)
        {
            try
            {
                // Once the list holds more than 2000 keys, the call returns before tree building,
                // so the cap also ends the recursion. Because the test is strictly greater than
                // 2000, the list can reach 2001 entries.
                if (ResourceObjectRegistryKeys.Count > 2000) return;
                if (!existsResourceObjectRegistryKey(oResourceObjectRegistryKey))
                    ResourceObjectRegistryKeys.Add(oResourceObjectRegistryKey);
                // Tree building runs even when the key was already listed. Adding an existing key
                // with buildTree true therefore walks its subtree again, and the values and keys
                // it finds are refused as duplicates.
                if (buildTree) buildResourceObjectRegistryTree(oResourceObjectRegistryKey);
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResources",
                                    "addResourceObjectRegistryKey",
                                    "error while adding object",
                                    string.Empty,
                                    ex);
            }
        }

        /// <summary>
        /// Builds the resource object registry tree for a parent resource object registry entry.
        /// 1) enumerates the registry key tree
        /// 2) adds child registry keys to the current ResourceObjectRegistryKey list
        /// 3) adds child registry key values to the current ResourceObjectRegistryValue list
        /// </summary>
        /// <param name="oResourceObjectRegistryKey">O resource object registry key.</param>
        private void buildResourceObjectRegistryTree(ResourceObjectRegistryKey oResourceObjectRegistryKey)
        {
            try
            {
                // enumerate all the registry values
                string[] sRegValues = RegistryUtils.EnumRegistryValueNames(oResourceObjectRegistryKey.RegHive,
                    oResourceObjectRegistryKey.RegKey);
                // Values are added before subkeys. Each value keeps the parent's hive and key
                // path, and only the value name differs.
                foreach (var sRegValue in sRegValues)
                {
                    // Null names from the enumeration are skipped.
                    if (sRegValue != null)
                    {
                        addResourceObjectRegistryValue(
                            new ResourceObjectRegistryValue(oResourceObjectRegistryKey.RegHive,
                                oResourceObjectRegistryKey.RegKey, sRegValue));
                    }
                }

                // enumerate all the registry keys
                string[] sRegKeys = RegistryUtils.EnumRegistryKeyNames(oResourceObjectRegistryKey.RegHive,
                    oResourceObjectRegistryKey.RegKey);
                // Each subkey goes back through addResourceObjectRegistryKey with tree building
                // on, which gives a depth-first walk. Example: for key A with subkey B that holds
                // subkey C, the order is A's values, A\B, B's values, A\B\C, C's values.
                foreach (var sRegKey in sRegKeys)
                {
                    if (sRegKey != null)
                    {
                        // The child path is the parent path plus a backslash and the subkey name.
                        // Example: parent Software\X and subkey Y give Software\X\Y under the same
                        // hive.
                        ResourceObjectRegistryKey oChildRegKey = new ResourceObjectRegistryKey(
                            oResourceObjectRegistryKey.RegHive,
                            oResourceObjectRegistryKey.RegKey + "\\" + sRegKey);
                        addResourceObjectRegistryKey(oChildRegKey, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while enumerating ends the walk for this key only. Entries already
                // added stay, and the caller's loop goes on with the remaining sibling keys.
                LogManager.logError("FileObjectResources",
                                    "buildResourceObjectRegistryTree",
                                    "error while building tree",
                                    string.Empty,
                                    ex);
            }
        }

        /// <summary>
        /// Determines if resource object registry value exists.
        /// </summary>
        /// <returns><c>true</c> if exists resource object registry value the specified oResourceObjectRegistryValue; otherwise, <c>false</c>.</returns>
        /// <param name="oResourceObjectRegistryValue">O resource object registry value.</param>
        public bool existsResourceObjectRegistryValue(ResourceObjectRegistryValue oResourceObjectRegistryValue)
        {
            try
            {
                if (oResourceObjectRegistryValue == null) return false;
                if (ResourceObjectRegistryValues == null) return false;
                if (ResourceObjectRegistryValues.Count == 0) return false;
                // A value matches only when hive, key path and value name are all equal.
                return
                    ResourceObjectRegistryValues.Find(
                        r =>
                        r.RegistryHive.Equals(oResourceObjectRegistryValue.RegistryHive) &&
                        r.RegKey.Equals(oResourceObjectRegistryValue.RegKey) &&
                        r.RegValue.Equals(oResourceObjectRegistryValue.RegValue)) != null;

            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResource",
                                    "existsResourceObjectRegistryValue",
                                    "error while checking object",
                                    string.Empty,
                                    ex);
            }
            return false;
        }

        /// <summary>
        /// Adds a resource object registry value.
        /// </summary>
        /// <param name="oResourceObjectRegistryValue">O resource object registry value.</param>
        public void addResourceObjectRegistryValue(ResourceObjectRegistryValue oResourceObjectRegistryValue)
        {
            try
            {
                // Uses the same cap as the key list: once there are more than 2000 values, further
                // additions are dropped without logging.
                if (ResourceObjectRegistryValues.Count > 2000) return;
                if (!existsResourceObjectRegistryValue(oResourceObjectRegistryValue))
                    ResourceObjectRegistryValues.Add(oResourceObjectRegistryValue);
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResources",
                                    "addResourceObjectRegistryValue",
                                    "error while adding object",
                                    string.Empty,
                                    ex);
            }
        }
        #endregion

        #region "file path resources"

        /// <summary>
        /// Determines if a resource object file path entry exists.
        /// The file object's own path counts as existing.
        /// </summary>
        /// <returns><c>true</c> if exists resource object file path the specified oResourceObjectFilePath; otherwise, <c>false</c>.</returns>
        /// <param name="oResourceObjectFilePath">O resource object file path.</param>
        public bool existsResourceObjectFilePath(ResourceObjectFilePath oResourceObjectFilePath)
        {
            try
            {
                if (oResourceObjectFilePath == null) return false;
                if (ResourceObjectFilePaths == null) return false;
                // The examined file's own path counts as already present, so it is never listed
                // among its own resources. This check comes before the empty-list check, so the
                // file's own path is refused even when it is the first file offered.
                if (oResourceObjectFilePath.FilePath.Equals(this.FileObject.FilePath, StringComparison.OrdinalIgnoreCase)) return true;
                if (ResourceObjectFilePaths.Count == 0) return false;
                // Paths are compared ordinally without case, so C:\A\b.dll and c:\a\B.DLL count as
                // the same file. Strings are compared as given, so two different spellings of one
                // path count as different entries.
                return
                    ResourceObjectFilePaths.Find(
                        r => r.FilePath.Equals(oResourceObjectFilePath.FilePath, StringComparison.OrdinalIgnoreCase)) !=
                    null;
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResource",
                                    "existsResourceObjectFilePath",
                                    "error while checking object",
                                    string.Empty,
                                    ex);
            }
            return false;
        }

        /// <summary>
        /// Adds a resource object file path entry.
        /// </summary>
        /// <param name="oResourceObjectFilePath">O resource object file path.</param>
        public void addResourceObjectFilePath(ResourceObjectFilePath oResourceObjectFilePath)
        {
            try
            {
                // Once there are more than 2000 files, further files are dropped without logging.
                // This also bounds how much a large directory tree can add.
                if (ResourceObjectFilePaths.Count > 2000) return;
                if (!existsResourceObjectFilePath(oResourceObjectFilePath))
                    ResourceObjectFilePaths.Add(oResourceObjectFilePath);
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResources",
                                    "addResourceObjectFilePath",
                                    "error while adding object",
                                    string.Empty,
                                    ex);
            }
        }

        #endregion

        #region "directory path resources"

        /// <summary>
        /// Determines if a resource object directory path entry exists.
        /// </summary>
        /// <returns><c>true</c> if exists resource object directory path the specified oResourceObjectDirectoryPath; otherwise, <c>false</c>.</returns>
        /// <param name="oResourceObjectDirectoryPath">O resource object directory path.</param>
        public bool existsResourceObjectDirectoryPath(ResourceObjectDirectoryPath oResourceObjectDirectoryPath)
        {
            try
            {
                if (oResourceObjectDirectoryPath == null) return false;
                if (ResourceObjectDirectoryPaths == null) return false;
                if (ResourceObjectDirectoryPaths.Count == 0) return false;
                // Directories are compared like file paths, ordinally and without case, with no
                // trailing-separator or other normalization.
                return
                    ResourceObjectDirectoryPaths.Find(
                        r =>
                        r.DirectoryPath.Equals(oResourceObjectDirectoryPath.DirectoryPath,
                                               StringComparison.OrdinalIgnoreCase)) != null;

            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResource",
                                    "existsResourceObjectDirectoryPath",
                                    "error while checking object",
                                    string.Empty,
                                    ex);
            }
            return false;
        }

        /// <summary>
        /// Adds a resource object directory path entry.
        /// </summary>
        /// <param name="oResourceObjectDirectoryPath">O resource object directory path.</param>
        /// <param name="buildTree">If set to <c>true</c> build tree.</param>
        public void addResourceObjectDirectoryPath(ResourceObjectDirectoryPath oResourceObjectDirectoryPath,
                                                   bool buildTree)
        {
            try
            {
                // As with registry keys, the cap check returns before tree building, and a
                // directory already listed is still walked again when buildTree is true.
                if (ResourceObjectDirectoryPaths.Count > 2000) return;
                if (!existsResourceObjectDirectoryPath(oResourceObjectDirectoryPath))
                    ResourceObjectDirectoryPaths.Add(oResourceObjectDirectoryPath);
                if (buildTree) buildResourceObjectDirectoryTree(oResourceObjectDirectoryPath);
            }
            catch (Exception ex)
            {
                LogManager.logError("FileObjectResources",
                                    "addResourceObjectDirectoryPath",
                                    "error while adding object",
                                    string.Empty,
                                    ex);
            }
        }

        /// <summary>
        /// Builds the resource object directory tree.
        /// </summary>
        /// <param name="oResourceObjectDirectoryPath">O resource object directory path.</param>
        private void buildResourceObjectDirectoryTree(ResourceObjectDirectoryPath oResourceObjectDirectoryPath)
        {
            try
            {
                List<string> lFiles = new List<string>();
                // getAllFiles fills the list passed by ref. Every file is added without further
                // expansion, and once the file list holds more than 2000 entries the remaining
                // files are refused one by one.
                Reason.rsEngine.Utilities.FileSystemUtils.getAllFiles(oResourceObjectDirectoryPath.DirectoryPath,
                                                                      ref lFiles);
                foreach (var fFile in lFiles)
                {
                    addResourceObjectFilePath(new ResourceObjectFilePath(fFile));
                }
            }
            catch (Exception ex)
            {
                // A failure, for example from getAllFiles, is logged. Files added before it remain
                // in the list.
                LogManager.logError("FileObjectResources",
                                    "buildResourceObjectDirectoryTree",
                                    "error while building tree",
                                    string.Empty,
                                    ex);
            }
        }
        #endregion
    }
}
