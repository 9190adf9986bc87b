using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>A registry key a file's footprint holds.</summary>
    public class ResourceObjectRegistryKey
    {
        public RegistryKey RegHive;
        public string RegKey = "";
        public RegistryKey RegistryHive { get { return RegHive; } }

        public ResourceObjectRegistryKey() { }
        public ResourceObjectRegistryKey(RegistryKey regHive, string regKey) { RegHive = regHive; RegKey = regKey ?? ""; }
    }

    public class ResourceObjectRegistryValue
    {
        public RegistryKey RegistryHive;
        public string RegKey = "";
        public string RegValue = "";

        public ResourceObjectRegistryValue() { }
        public ResourceObjectRegistryValue(RegistryKey registryHive, string regKey, string regValue) { RegistryHive = registryHive; RegKey = regKey ?? ""; RegValue = regValue ?? ""; }
    }

    public class ResourceObjectFilePath
    {
        public string FilePath = "";
        public ResourceObjectFilePath() { }
        public ResourceObjectFilePath(string filePath) { FilePath = filePath ?? ""; }
    }

    public class ResourceObjectDirectoryPath
    {
        public string DirectoryPath = "";
        public ResourceObjectDirectoryPath() { }
        public ResourceObjectDirectoryPath(string directoryPath) { DirectoryPath = directoryPath ?? ""; }
    }

    public class ResourceObjectService
    {
        public string ServiceName = "";
    }

    public class ResourceObjectMozillaExtension
    {
        public string ID = "";
        public string InstallPath = "";
    }

    public class ResourceObjectChromeExtension
    {
        public string ID = "";
        public string ManifestPath = "";
    }

    public class ResourceObjectTaskScheduler
    {
        public string TaskPath = "";
        public string TaskName = "";
    }

    /// <summary>An auto-start entry: the file it starts and what belongs to it.</summary>
    public class ASEPObject
    {
        public string FilePath = "";
        public string Source = "";
        /// <summary>The auto-start type (one of the names ASEPUtils lists per browser) and the entry's name.</summary>
        public string ASEP = "";
        public string DisplayName = "";
        /// <summary>What the type records beside the file (a name, a command, a location) and its class.</summary>
        public string Data1 = "";
        public string Data2 = "";
        public string Data3 = "";
        public string CLSID = "";
        public string CLSIDName = "";
        public FileObject FileObject;
        public List<ResourceObjectDirectoryPath> ResourceObjectDirectoryPaths = new List<ResourceObjectDirectoryPath>();
        public List<ResourceObjectFilePath> ResourceObjectFilePaths = new List<ResourceObjectFilePath>();
        public List<ResourceObjectRegistryKey> ResourceObjectRegistryKeys = new List<ResourceObjectRegistryKey>();
        public List<ResourceObjectRegistryValue> ResourceObjectRegistryValues = new List<ResourceObjectRegistryValue>();
        public List<ResourceObjectService> ResourceObjectServices = new List<ResourceObjectService>();
        public List<ResourceObjectMozillaExtension> ResourceObjectMozillaExtensions = new List<ResourceObjectMozillaExtension>();
        public List<ResourceObjectChromeExtension> ResourceObjectChromeExtensions = new List<ResourceObjectChromeExtension>();
        public List<ResourceObjectTaskScheduler> ResourceObjectTaskSchedulers = new List<ResourceObjectTaskScheduler>();
    }

    /// <summary>
    /// The auto-start points (ASEPs) of this machine: the Run keys and the Startup folders, and
    /// the Chrome extensions.
    /// </summary>
    public static class ASEPs
    {
        private static readonly string[] runKeys = { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run" };

        /// <summary>Every auto-start entry with the file it starts.</summary>
        public static List<ASEPObject> getASEPs()
        {
            List<ASEPObject> aseps = new List<ASEPObject>();
            foreach (RegistryKey hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string runKey in runKeys)
                {
                    foreach (string valueName in RegistryUtils.EnumRegistryValueNames(hive, runKey))
                    {
                        string path, arguments;
                        FileSystemUtils.resolveFilePathArguments(RegistryUtils.GetRegistryValue(hive, runKey, valueName), out path, out arguments);
                        if (string.IsNullOrEmpty(path)) continue;
                        ASEPObject asep = new ASEPObject { FilePath = path, Source = hive.Name + "\\" + runKey };
                        asep.ResourceObjectRegistryValues.Add(new ResourceObjectRegistryValue(hive, runKey, valueName));
                        aseps.Add(asep);
                    }
                }
            }
            foreach (string startup in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Startup), Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("Microsoft", "Windows", "Start Menu", "Programs", "Startup")) }.Distinct())
            {
                try
                {
                    if (startup.Length == 0 || !Directory.Exists(startup)) continue;
                    foreach (string file in Directory.GetFiles(startup))
                    {
                        ASEPObject asep = new ASEPObject { FilePath = file, Source = startup };
                        asep.ResourceObjectFilePaths.Add(new ResourceObjectFilePath(file));
                        aseps.Add(asep);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.logError("ASEPs", "ASEPs", "getASEPs", startup, ex);
                }
            }
            foreach (string manifest in getGoogleChromeExtensions())
            {
                ASEPObject asep = new ASEPObject { FilePath = manifest, Source = "Google Chrome Extension", ASEP = StringLookup.Strings.Get(18436), DisplayName = WebBrowserUtils.Chrome.getManifestName(manifest) };
                asep.ResourceObjectChromeExtensions.Add(new ResourceObjectChromeExtension { ID = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(manifest))), ManifestPath = manifest });
                aseps.Add(asep);
            }
            return aseps;
        }

        public static List<string> getASEPFilePaths()
        {
            return getASEPs().Select(a => a.FilePath).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The manifest.json of each installed Chrome extension version.</summary>
        public static List<string> getGoogleChromeExtensions()
        {
            List<string> manifests = new List<string>();
            try
            {
                string extensions = Path.Combine(WebBrowserUtils.Chrome.pathGoogleChromeUserData(), Path.Combine("Default", "Extensions"));
                if (Directory.Exists(extensions))
                {
                    foreach (string extension in Directory.GetDirectories(extensions))
                    {
                        foreach (string version in Directory.GetDirectories(extension))
                        {
                            string manifest = Path.Combine(version, "manifest.json");
                            if (File.Exists(manifest)) manifests.Add(manifest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("ASEPs", "ASEPs", "getGoogleChromeExtensions", "", ex);
            }
            return manifests;
        }

        /// <summary>Adds the auto-start entries that start a file with this MD5.</summary>
        public static void getASEPMatchingResourceObjects(string md5, ref List<ASEPObject> aseps)
        {
            if (aseps == null) aseps = new List<ASEPObject>();
            foreach (ASEPObject asep in getASEPs())
            {
                if (File.Exists(asep.FilePath) && string.Equals(new FileObject(asep.FilePath).MD5, md5, StringComparison.OrdinalIgnoreCase)) aseps.Add(asep);
            }
        }

        /// <summary>
        /// Adds the auto-start entries of the type (any type when asep is empty) that start a file
        /// with this MD5 (any file when md5 is empty).
        /// </summary>
        public static void getASEPMatchingResourceObjects(string md5, string asep, ref List<ASEPObject> aseps)
        {
            if (aseps == null) aseps = new List<ASEPObject>();
            foreach (ASEPObject item in getASEPs())
            {
                if (asep.Length > 0 && item.ASEP != asep) continue;
                if (md5.Length > 0 && !(File.Exists(item.FilePath) && string.Equals(new FileObject(item.FilePath).MD5, md5, StringComparison.OrdinalIgnoreCase))) continue;
                aseps.Add(item);
            }
        }

        /// <summary>Adds, for each installed program whose folder holds the file, an entry with its uninstall key and folder.</summary>
        public static void getProgramUninstallers(string filePath, ref List<ASEPObject> aseps, bool includeFolder)
        {
            if (aseps == null) aseps = new List<ASEPObject>();
            foreach (ProgramsManager.Program program in ProgramsManager.getInstalledPrograms())
            {
                if (program.InstallLocation.Length < 4 || !filePath.StartsWith(program.InstallLocation, StringComparison.OrdinalIgnoreCase)) continue;
                ASEPObject asep = new ASEPObject { FilePath = program.UninstallFilePath, Source = program.DisplayName };
                RegistryKey hive = program.RegHive.StartsWith("HKEY_CURRENT_USER") ? Registry.CurrentUser : Registry.LocalMachine;
                asep.ResourceObjectRegistryKeys.Add(new ResourceObjectRegistryKey(hive, program.RegRootKey + "\\" + program.RegKey));
                if (includeFolder) asep.ResourceObjectDirectoryPaths.Add(new ResourceObjectDirectoryPath(program.InstallLocation));
                aseps.Add(asep);
            }
        }
    }
}
