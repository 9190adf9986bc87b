/*
 * Gathers diagnostic findings from policy restrictions, prefetch risk objects, registry launch
 * values and known file-system paths. Every finding goes through addDataToReport together with the
 * caller's StringBuilder and result dictionary, pairing a display line with a ScanResult that
 * records where the item lives and its PathType. The two header-writing scans share one counter
 * across their sections, so "No items found." is printed only when every section came up empty.
 * Each scan wraps its work in one try block: any exception is logged through LogManager.debugLog,
 * and lines already added stay in the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    partial class DiagnosticScan
    {
        /// <summary>
        /// Reports each restricted file, directory, publisher or hash entry from the general and
        /// AppLocker policy lists, and returns how many lines it added.
        /// </summary>
        static int ScanPolicyRestrictions(bool option, ref StringBuilder sb, ref Dictionary<string, DiagnosticScan.ScanResult> dictResults)
        {
            // Counts reported entries. On an exception the catch falls through, so the count
            // returned covers only the entries added before the failure.
            int totalCount = 0;

            try
            {
                // Holds the Data strings already reported, across all object types, so a value is
                // listed once. List.Contains compares case-sensitively, so "C:\A.exe" and
                // "c:\a.exe" would both be reported.
                List<String> lstChecked = new List<string>();
                
                List<PolicyUtils.PolicyObject> lstObjects = PolicyUtils.getPolictyObjects();
                lstObjects.AddRange(PolicyUtils.getAppLockerPolictyObjects());

                if (lstObjects != null && lstObjects.Count > 0)
                {
                    // OrderBy sorts by the ObjectType enum value, which groups the report by type.
                    // Because the sort is stable, entries of one type keep their list order, and
                    // the first one wins the duplicate check.
                    foreach (PolicyUtils.PolicyObject objPolicy in lstObjects.OrderBy(p => p.ObjectType))
                    {
                        // Only restricted objects are reported
                        if (objPolicy.Restricted == false)
                            continue;

                        #region Files // Folders
                        // Entries that are not restricted, have empty Data, repeat earlier Data or
                        // are of another type match no branch and are skipped. The registry
                        // location is the hive text, key and value name joined by backslashes,
                        // e.g. hive H, key K, name N gives "H\K\N".
                        if (objPolicy.ObjectType == PolicyUtils.PolicyObject.ObjectTypes.File && objPolicy.Data.Length > 0 && lstChecked.Contains(objPolicy.Data) == false)
                        {
                            addDataToReport("Restricted Object: " + ScrubUtils.scrubSubjectName(objPolicy.Data), new ScanResult(RegistryUtils.getHiveText(objPolicy.RegHive) + @"\" + objPolicy.RegKey + @"\" + objPolicy.Name, ScanResult.PathTypes.PolicyRestriction), ref sb, ref dictResults);
                            lstChecked.Add(objPolicy.Data);
                            totalCount++;
                        }
                        else if (objPolicy.ObjectType == PolicyUtils.PolicyObject.ObjectTypes.Directory && objPolicy.Data.Length > 0 && lstChecked.Contains(objPolicy.Data) == false)
                        {
                            // Directories are reported exactly like files, with the same label and
                            // the same scrubbing of the path.
                            addDataToReport("Restricted Object: " + ScrubUtils.scrubSubjectName(objPolicy.Data), new ScanResult(RegistryUtils.getHiveText(objPolicy.RegHive) + @"\" + objPolicy.RegKey + @"\" + objPolicy.Name, ScanResult.PathTypes.PolicyRestriction), ref sb, ref dictResults);
                            lstChecked.Add(objPolicy.Data);
                            totalCount++;
                        }
                        #endregion

                        #region Publishers
                        // Publishers
                        else if (objPolicy.ObjectType == PolicyUtils.PolicyObject.ObjectTypes.Publisher && objPolicy.Data.Length > 0 && lstChecked.Contains(objPolicy.Data) == false)
                        {
                            // Publisher names get their own label and are shown without
                            // scrubSubjectName.
                            addDataToReport("Restricted Publisher: " + objPolicy.Data, new ScanResult(RegistryUtils.getHiveText(objPolicy.RegHive) + @"\" + objPolicy.RegKey + @"\" + objPolicy.Name, ScanResult.PathTypes.PolicyRestriction), ref sb, ref dictResults);
                            lstChecked.Add(objPolicy.Data);
                            totalCount++;
                        }
                        #endregion

                        #region Hashes
                        // Hash
                        else if (objPolicy.ObjectType == PolicyUtils.PolicyObject.ObjectTypes.Hash && objPolicy.Data.Length > 0 && lstChecked.Contains(objPolicy.Data) == false)
                        {
                            // Hash values reuse the "Restricted Object" label and are not
                            // scrubbed.
                            addDataToReport("Restricted Object: " + objPolicy.Data, new ScanResult(RegistryUtils.getHiveText(objPolicy.RegHive) + @"\" + objPolicy.RegKey + @"\" + objPolicy.Name, ScanResult.PathTypes.PolicyRestriction), ref sb, ref dictResults);
                            lstChecked.Add(objPolicy.Data);
                            totalCount++;
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ee)
            {
                LogManager.debugLog("Diagnostic", "scanApplocker", "", "", ee);
            }


            return totalCount;
        }

        /// <summary>
        /// Returns nothing. Its results exist only as lines and entries added to sb and
        /// dictResults.
        /// </summary>
        static void ScanRegistryKeys(bool option, ref StringBuilder sb, ref Dictionary<string, DiagnosticScan.ScanResult> dictResults)
        {
            string tmpValue = "", tmpValueName = "";
            string[] tmpValueNames;
            List<RegistryKey> lstKeys;
            List<String> lstSubKeys;
            // Shared by the risk-object and registry sections.
            int scanCount = 0;
            
            try
            {
                // Writes a blank line, the section title and another blank line before any
                // findings.
                addDataToReport("", null, ref sb, ref dictResults);
                addDataToReport("Prefetch Objects", null, ref sb, ref dictResults);
                addDataToReport("", null, ref sb, ref dictResults);

                #region Scan Risk_Objects

                List<ObjectScanManager.RiskObject> lstRiskObjects = ObjectScanManager.loadRiskObjects(false);
                if (lstRiskObjects.Count > 0)
                {
                    foreach (ObjectScanManager.RiskObject riskObj in lstRiskObjects)
                    {
                        if (riskObj.Exists == true)
                        {
                            // With DetectionName "D" and Tag1 "T" the line reads "Deceitful
                            // Object: D [T] [...]". An empty Tag1 drops the bracket, giving
                            // "Deceitful Object: D [...]". The ScanResult carries the risk
                            // object's ID rather than a path.
                            addDataToReport("Deceitful Object: " + riskObj.DetectionName + (riskObj.Tag1.Length > 0 ? " [" + riskObj.Tag1 + "]" : "") + " [...]", new ScanResult(riskObj.ID, ScanResult.PathTypes.RiskObject), ref sb, ref dictResults);
                            scanCount++;
                        }
                    }
                }
                #endregion

                #region Scan registry
                // Scans the registry for values that launch system programs
                lstKeys = new List<RegistryKey>() { Registry.CurrentUser, Registry.LocalMachine };
                // Each of these six subkeys is read under both hives in lstKeys, giving twelve
                // lookups.
                lstSubKeys = new List<String>() { @"SYSTEM\CurrentControlSet\Control\Session Manager", 
                                                  @"Software\Microsoft\Windows\CurrentVersion\App Paths", 
                                                  @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", 
                                                  @"Software\Microsoft\Windows\CurrentVersion\Run", 
                                                  @"Software\Microsoft\Windows NT\CurrentVersion\Image File Execution Options", 
                                                  @"Software\Microsoft\Windows NT\CurrentVersion\Windows" };
                foreach (RegistryKey key in lstKeys)
                {
                    foreach (string subKeyName in lstSubKeys)
                    {
                        // A null result here makes the loop below throw. The catch then ends the
                        // entire section, including the "No items found." line.
                        string[] lstValues = (string[])RegistryUtils.getSubKeyValues(key, subKeyName);
                        foreach (string currValue in lstValues)
                        {
                            tmpValueName = currValue;
                            // The "as string" cast turns any value that is not a plain string into
                            // null, so those values are skipped.
                            tmpValue = RegistryUtils.getValueForKeyData(key, subKeyName, tmpValueName) as string;
                            if (tmpValue == null)
                                continue;
                            // Data is lowercased first, so "C:\Windows\EXPLORER.EXE" matches
                            // "explorer.exe". Plain substring tests also match longer names that
                            // contain these words.
                            if (tmpValue.ToLower().Contains(@"rundll32") || tmpValue.ToLower().Contains(@"Rundll32")
                                || tmpValue.ToLower().Contains(@"explorer.exe")
                                || tmpValue.ToLower().Contains(@"cmd.exe")
                                || tmpValue.ToLower().Contains(@"lsass.exe")
                                || tmpValue.ToLower().Contains(@"services.exe"))
                            {
                                // Nine pieces make a line of the form "Deceitful Object
                                // [hive\subkey\name] - data [...]".
                                tmpValueNames = new string[9];
                                tmpValueNames[0] = "Deceitful Object [";
                                tmpValueNames[1] = RegistryUtils.getHiveText(key);
                                tmpValueNames[2] = @"\";
                                tmpValueNames[3] = subKeyName;
                                tmpValueNames[4] = @"\";
                                tmpValueNames[5] = tmpValueName;
                                tmpValueNames[6] = "] - ";
                                // Data longer than 500 characters is cut and marked with "...",
                                // which keeps a single huge value from bloating the report.
                                tmpValueNames[7] = ScrubUtils.truncateString(tmpValue, 500, "...");
                                tmpValueNames[8] = @" [...]";

                                // The ScanResult path repeats the bracketed registry location
                                // without the data.
                                addDataToReport(StringUtils.combineStrings(tmpValueNames), new ScanResult(RegistryUtils.getHiveText(key) + @"\" + subKeyName + @"\" + tmpValueName, ScanResult.PathTypes.RegistryValue, ""), ref sb, ref dictResults);
                                scanCount++;
                            }
                        }
                    }
                }
                #endregion

                // Zero here means neither risk objects nor registry values produced a line.
                if (scanCount == 0)
                {
                    addDataToReport("No items found.", null, ref sb, ref dictResults);
                }
            }
            catch (Exception ee)
            {
                LogManager.debugLog("Diagnostic", "scanRiskObjects", "", "", ee);
            }
        }

        /// <summary>
        /// Reports signature paths and special folders that exist on this machine.
        /// </summary>
        static void ScanFileSystemPaths(bool option, ref StringBuilder sb, ref Dictionary<string, DiagnosticScan.ScanResult> dictResults)
        {
            try
            {
                // Counts hits from both dictionaries, so the empty message appears only if neither
                // produced a line.
                int rate = 0;

                // Scan files & folders
                addDataToReport("", null, ref sb, ref dictResults);
                addDataToReport("Deceitful Object File Path Scan", null, ref sb, ref dictResults);
                addDataToReport("", null, ref sb, ref dictResults);
                // Only the keys, which are paths, are used here. The name and risk in each value
                // are not read.
                Dictionary<string, KeyValuePair<string, ScanObject.Risks>> allPaths = SignatureManager.getSignaturesPaths();
                if (allPaths != null && allPaths.Count > 0)
                {
                    foreach (KeyValuePair<string, KeyValuePair<string, ScanObject.Risks>> objPath in allPaths)
                    {
                        // Filter out paths that do not exist on the current system
                        if (objPath.Key.EndsWith(@"\") == true)
                        {
                            if (DirectoryUtils.doesDirectoryExist(objPath.Key) == true)
                            {
                                addDataToReport("Deceitful Object: " + ScrubUtils.scrubSubjectName(objPath.Key) + " [...]", new ScanResult(objPath.Key, ScanResult.PathTypes.FolderPath), ref sb, ref dictResults);
                                rate++;
                            }
                        }
                        else if (objPath.Key.EndsWith(@"\\") == false)
                        {
                            // Existing files are reported with PathType FilePath. Missing ones are
                            // dropped silently.
                            if (FileUtils.doesFileExist(objPath.Key) == true)
                            {
                                addDataToReport("Deceitful Object: " + ScrubUtils.scrubSubjectName(objPath.Key) + " [...]", new ScanResult(objPath.Key, ScanResult.PathTypes.FilePath), ref sb, ref dictResults);
                                rate++;
                            }
                        }
                    }
                }

                // Special paths are checked only as directories, whatever their form.
                Dictionary<string, string> knownPaths = FileScanManager.getSpecialPaths();
                if (knownPaths != null && knownPaths.Count > 0)
                {
                    foreach (KeyValuePair<string, string> knownPath in knownPaths)
                    {
                        // Filter out paths that do not exist on the system
                        if (DirectoryUtils.doesDirectoryExist(knownPath.Key) == true)
                        {
                            // Each existing special folder is reported the same way as a signature
                            // folder.
                            addDataToReport("Deceitful Object: " + ScrubUtils.scrubSubjectName(knownPath.Key) + " [...]", new ScanResult(knownPath.Key, ScanResult.PathTypes.FolderPath), ref sb, ref dictResults);
                            rate++;
                        }
                    }
                }

                if (rate == 0)
                {
                    addDataToReport("No items found.", null, ref sb, ref dictResults);
                }
            }
            catch (Exception ee)
            {
                // A failure in the second dictionary keeps the signature hits already added, but
                // skips the empty-result message.
                LogManager.debugLog("Diagnostic", "scanFilesForKnownMalware", "", "", ee);
            }
        }
    }
}
