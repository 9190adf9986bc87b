using System;
using System.Collections.Generic;
using System.IO;

namespace Reason.rsEngine
{
    /// <summary>
    /// Takes auto-start (ASEP) entries out of action through the quarantine, so they can be put
    /// back: their registry values, start-up files and folders, and Chrome extensions.
    /// </summary>
    public static class ASEPQuarantine
    {
        /// <summary>
        /// Quarantines what starts each entry; with quarantineFile, the file it starts as well.
        /// id names the request in the log. True when everything was quarantined.
        /// </summary>
        public static bool quarantineASEP(string id, string filePath, string asep, List<ASEPObject> aseps, bool quarantineFile)
        {
            bool done = true;
            foreach (ASEPObject item in aseps)
            {
                List<ScanManager.ScanDetectionObject> detections = new List<ScanManager.ScanDetectionObject>();
                foreach (ResourceObjectRegistryValue value in item.ResourceObjectRegistryValues)
                {
                    detections.Add(new ScanManager.ScanDetectionObject { ObjectType = ScanManager.ScanDetectionObject.ObjectTypes.Registry, DetectionObjectPath = value.RegistryHive.Name + "\\" + value.RegKey + "\\\\" + value.RegValue });
                }
                foreach (ResourceObjectFilePath file in item.ResourceObjectFilePaths)
                {
                    detections.Add(new ScanManager.ScanDetectionObject { ObjectType = ScanManager.ScanDetectionObject.ObjectTypes.File, DetectionObjectPath = file.FilePath });
                }
                foreach (ResourceObjectChromeExtension extension in item.ResourceObjectChromeExtensions)
                {
                    detections.Add(new ScanManager.ScanDetectionObject { ObjectType = ScanManager.ScanDetectionObject.ObjectTypes.Folder, DetectionObjectPath = Path.GetDirectoryName(Path.GetDirectoryName(extension.ManifestPath)) });
                }
                if (quarantineFile && File.Exists(item.FilePath) && !detections.Exists(d => d.DetectionObjectPath == item.FilePath))
                {
                    detections.Add(new ScanManager.ScanDetectionObject { ObjectType = ScanManager.ScanDetectionObject.ObjectTypes.File, DetectionObjectPath = item.FilePath });
                }
                foreach (ScanManager.ScanDetectionObject detection in detections)
                {
                    detection.DetectionName = item.DisplayName.Length > 0 ? item.DisplayName : asep;
                    try
                    {
                        ScanManager.Quarantine.quarantineObject(detection);
                    }
                    catch (Exception ex)
                    {
                        LogManager.logError("ASEPQuarantine", "ASEPQuarantine", "quarantineASEP", id + " " + detection.DetectionObjectPath, ex);
                        done = false;
                    }
                }
            }
            return done;
        }
    }
}
