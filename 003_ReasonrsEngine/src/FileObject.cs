/*
 * Builds an XML report about one file object and sends it, encrypted, when knowledge sharing is
 * enabled. getSendReportXML starts from the object's own XML and adds a localDetection element
 * when a local detection applies. Unless relationships are excluded, it may also add a
 * relationship element listing SHA-1 hashes of related files: scripts named by a Chrome manifest,
 * the manifest of the extension that lists a script, or neighbouring files in a folder that can be
 * quarantined. Each stage has its own try block, so a failure is logged and the XML built so far
 * is still returned.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.ScanManager;

namespace Reason.rsEngine {
    public sealed partial class FileObject {
        /// <summary>
        /// Returns an empty string when the manager is not initialized, and otherwise the
        /// serialized document, whether or not the enrichment stages succeeded. getFileObjectXML
        /// runs outside every try block, so an exception there reaches the caller. allASEPs is only
        /// passed on to getFileObjectXML.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static String getSendReportXML(FileObject fileObject,
                                                List<rsEngine.ASEPObject> allASEPs,
                                                Boolean excludeRelationships) {
            // An empty string, rather than an empty XML document, signals that the manager is not
            // ready, so callers must accept "" as a valid result.
            if (!Manager.isInitialized(true, "8F615A7F-8E85-11E4-9EA2-D029061AC941")) return "";
            String reportXML = "";
            XmlDocument xmlDoc = fileObject.getFileObjectXML(true,
                                                             allASEPs,
                                                             false);
            
            try {
                String localDetection = "";
                ScanObject.Risks risks = ScanObject.Risks.None;
                bool resultLocalDetection = fileObject.IsLocalDetection(false,
                                                    out localDetection,
                                                    out risks);
                if (resultLocalDetection)
                {
                    XmlNode localDetectionNode = xmlDoc.CreateElement("localDetection");
                    localDetectionNode.InnerText = localDetection;
                    // The element goes under the document element, after whatever children
                    // getFileObjectXML already produced.
                    xmlDoc.DocumentElement.AppendChild(localDetectionNode);
                }
            }
            catch (Exception ex) {
                LogManager.logError("A076E1CD-3431-4C09-A66E-D0290B68B203",
                                    "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                     "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                     "localDetection",
                                     ex);
            }

            // At most one of three branches runs, checked in this order: a file named exactly
            // manifest.json, then a .js file under an Extensions folder, then any file not judged
            // safe.
            try {
                if (excludeRelationships == false) {
                    // Equals is ordinal and case-sensitive, so a file named "Manifest.json" falls
                    // through to the later branches.
                    if (fileObject.FileName.Equals("manifest.json")) {
                        try {
                            WebBrowserUtils.Chrome.Manifest manifest = WebBrowserUtils.Chrome.loadManifest(fileObject.FilePath);
                            if (manifest != null) {
                                if (manifest.pathsBackgroundScripts.Count > 0 ||
                                    manifest.pathsContentScriptsJS.Count > 0 ||
                                    manifest.pathsWebAccessibleResourcesJS.Count > 0) 
                                {
                                    // The list keeps manifest order: background scripts, then
                                    // content scripts, then web-accessible scripts, then the
                                    // new-tab page if one is found.
                                    List<String> paths = new List<String>();

                                    if (manifest.pathsBackgroundScripts.Count > 0) {
                                        paths.AddRange(manifest.pathsBackgroundScripts);
                                    }

                                    if (manifest.pathsContentScriptsJS.Count > 0) {
                                        paths.AddRange(manifest.pathsContentScriptsJS);
                                    }

                                    if (manifest.pathsWebAccessibleResourcesJS.Count > 0) {
                                        paths.AddRange(manifest.pathsWebAccessibleResourcesJS);
                                    }

                                    if (manifest.newTabOverride.Length > 0 &&
                                        !manifest.newTabOverride.StartsWith("filesystem:")) {
                                        String newTabPathJS = (Path.GetDirectoryName(fileObject.FilePath)
                                                               + @"\"
                                                               + manifest.newTabOverride.Replace("chrome-extension://__MSG_@@extension_id__/", "")
                                                                                       .Replace(@"/", @"\")
                                                                                       .Trim()).Replace("\\\\", @"\");

                                        // Contains compares the exact text, so the page is skipped
                                        // as a duplicate only when it is spelled the same as an
                                        // entry already listed.
                                        if (File.Exists(newTabPathJS) &&
                                            !paths.Contains(newTabPathJS)) {
                                            paths.Add(newTabPathJS);
                                        }
                                    }

                                    // Paths whose files are missing are skipped one by one, so if
                                    // none exist an empty relationship element is still appended.
                                    if (paths.Count > 0) {
                                        XmlNode relationshipNode = xmlDoc.CreateElement("relationship");
                                        foreach (String path in paths) {
                                            if (File.Exists(path)) {
                                                XmlNode pathNode = xmlDoc.CreateElement("sha1");
                                                // Every existing file is hashed and added, with no
                                                // check on the length of the hash string, unlike the
                                                // other two branches.
                                                pathNode.InnerText = FileSystemUtils.fileSHA1(path);
                                                relationshipNode.AppendChild(pathNode);

                                                var typeAttributeAlt = xmlDoc.CreateAttribute("type");
                                                typeAttributeAlt.Value = "LOCAL";
                                                pathNode.Attributes.Append(typeAttributeAlt);
                                            }
                                        }
                                        xmlDoc.DocumentElement.AppendChild(relationshipNode);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) {
                            LogManager.logError("A0159F94-92E9-49FB-989E-5AC172E362A8",
                                                "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                                "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                                "_chromeManifest",
                                                 ex);
                        }
                    }
                    else if (fileObject.FileName.ToLower().EndsWith(".js") &&
                             fileObject.FilePath.Contains(@"\Extensions\")) {
                        try {
                            List<String> gcExtensions = ASEPs.getGoogleChromeExtensions();
                            if (gcExtensions != null &&
                                gcExtensions.Count > 0) {
                                String extensionPath = "";
                                // Each installed extension manifest is loaded in turn. The break
                                // below leaves only the inner loop, so when several manifests list
                                // this script, the last one checked is kept.
                                foreach (String manifestPath in gcExtensions) {
                                    WebBrowserUtils.Chrome.Manifest manifest = WebBrowserUtils.Chrome.loadManifest(manifestPath);
                                    if (manifest != null) {
                                        if (manifest.pathsBackgroundScripts.Count > 0 ||
                                            manifest.pathsContentScriptsJS.Count > 0 ||
                                            manifest.pathsWebAccessibleResourcesJS.Count > 0)
                                        {
                                            // Content and web-accessible scripts are merged into
                                            // the loaded manifest's background list, so a single
                                            // loop can search all three lists.
                                            if (manifest.pathsContentScriptsJS.Count > 0) {
                                                manifest.pathsBackgroundScripts.AddRange(manifest.pathsContentScriptsJS);
                                            }

                                            if (manifest.pathsWebAccessibleResourcesJS.Count > 0) {
                                                manifest.pathsBackgroundScripts.AddRange(manifest.pathsWebAccessibleResourcesJS);
                                            }

                                            foreach (String pathJS in manifest.pathsBackgroundScripts) {
                                                // A match needs the listed path to equal this file's
                                                // full path as text, ignoring case.
                                                if (pathJS.Equals(fileObject.FilePath, StringComparison.OrdinalIgnoreCase)) {
                                                    extensionPath = manifestPath;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                
                                if (extensionPath.Length > 0) {
                                    // The hash recorded is that of the matching manifest file, not
                                    // of the script being reported.
                                    String sha1 = FileSystemUtils.fileSHA1(extensionPath);
                                    // Only a hash string longer than ten characters is written, so
                                    // an empty or short result adds no relationship element.
                                    if (sha1.Length > 10) {
                                        XmlNode relationshipNode = xmlDoc.CreateElement("relationship");
                                        XmlNode sha1Node = xmlDoc.CreateElement("sha1");
                                        sha1Node.InnerText = sha1;
                                        relationshipNode.AppendChild(sha1Node);

                                        var typeAttribute = xmlDoc.CreateAttribute("type");
                                        typeAttribute.Value = "LOCAL";
                                        sha1Node.Attributes.Append(typeAttribute);

                                        var typeAttributeAlt = xmlDoc.CreateAttribute("asepType");
                                        // Besides the LOCAL type, this node carries an asepType
                                        // attribute naming the relationship, which the
                                        // manifest.json branch does not add.
                                        typeAttributeAlt.Value = "Google Chrome Extension";
                                        sha1Node.Attributes.Append(typeAttributeAlt);

                                        xmlDoc.DocumentElement.AppendChild(relationshipNode);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) {
                            LogManager.logError("A0UCH5M4-4OAG-93OD-784E-723RC47K83E6",
                                                "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                                 "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                                "_chromeManifest",
                                                 ex);
                        }
                    }
                    else if (!fileObject.IsSafe() &&
                        !fileObject.IsProbablySafe() &&
                        !fileObject.IsProbablyIgnorable()) {
                        // If the folder cannot be quarantined, nothing is added for this branch.
                        var quarantineAbility = Quarantine.canQuarantineDirectory(Path.GetDirectoryName(fileObject.FilePath));
                        if (quarantineAbility) {
                            // Setting allowImports to true means the neighbouring files are not
                            // collected. Each test lowers the case of the whole path, so the
                            // folder names match in any case.
                            bool allowImports = false;
                            if (fileObject.FilePath.ToLower().Contains(@"\developer\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\names\" + fileObject.FileName.ToLower())) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\gearhostpreview\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\temp\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\windows\servicing\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\program files\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\users\") &&
                                fileObject.FilePath.ToLower().Contains(@"\" + Environment.UserName.ToLower() + @"\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\appdata\") &&
                                fileObject.FilePath.ToLower().Contains(@"\" + Environment.UserName.ToLower() + @"\appdata\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\documents\") &&
                                fileObject.FilePath.ToLower().Contains(@"\" + Environment.UserName.ToLower() + @"\documents\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\pictures\") &&
                                fileObject.FilePath.ToLower().Contains(@"\" + Environment.UserName.ToLower() + @"\pictures\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\jdownloader\")) {
                                allowImports = true;
                            }
                            if (fileObject.FilePath.ToLower().Contains(@"\extensions\") &&
                                fileObject.FilePath.ToLower().Contains(@"\google\chrome\")) {
                                allowImports = true;
                            }

                            // Only paths that matched none of the folder tests above go on to
                            // collect hashes of the files beside them.
                            if (allowImports == false) {
                                List<String> paths = new List<string>();
                                // Only files directly in the folder are listed, never subfolders,
                                // and the reported file itself is among them.
                                String[] directoryFiles = Directory.GetFiles(Path.GetDirectoryName(fileObject.FilePath),
                                                                             "*.*",
                                                                             SearchOption.TopDirectoryOnly);
                                foreach (String path in directoryFiles) {
                                    // Files whose extension the scan manager would not scan are
                                    // not hashed.
                                    if (FileScanManager.shouldScanExtension(path, true)) {
                                        String sha1 = FileSystemUtils.fileSHA1(path);
                                        // The list holds hashes, not paths, and skips repeats, so
                                        // identical copies of one file appear once.
                                        if (sha1.Length > 10 && !paths.Contains(sha1)) {
                                            paths.Add(sha1);
                                        }
                                    }
                                    // The test uses the folder's total file count, not the number
                                    // handled so far. A folder of 51 files stops after its first
                                    // file, while a folder of 50 or fewer is read in full.
                                    if (directoryFiles.Count() > 50) {  // We don't want to analyze extensive directories for the sake of efficiency
                                        break;
                                    }
                                }
                                if (paths.Count > 0) {
                                    XmlNode relationshipNode = xmlDoc.CreateElement("relationship");
                                    foreach (String path in paths) {
                                        XmlNode pathNode = xmlDoc.CreateElement("sha1");
                                        pathNode.InnerText = path;
                                        relationshipNode.AppendChild(pathNode);

                                        var typeAttributeAlt = xmlDoc.CreateAttribute("type");
                                        // QUARANTINE marks neighbour hashes, while the two
                                        // manifest branches mark theirs LOCAL.
                                        typeAttributeAlt.Value = "QUARANTINE";
                                        pathNode.Attributes.Append(typeAttributeAlt);
                                    }
                                    xmlDoc.DocumentElement.AppendChild(relationshipNode);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Errors raised outside the inner try blocks, such as from canQuarantineDirectory
                // or Directory.GetFiles, end here. The relationship element is appended last, so a
                // half-built one never reaches the document.
                LogManager.logError("381972BE-1481-4919-9FBD-BB75EAA7FE9D",
                                    "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                    "8F615A7F-8E85-11E4-9EA2-D029061AC941",
                                    "getASEPRelationshipsXML",
                                     ex);
            }

            // OuterXml serializes the whole document, including any elements added above.
            reportXML = xmlDoc.OuterXml;

            return reportXML;
        }

        /// <summary>
        /// Returns an empty string when SHARE_KNOWLEDGE is off, when the manager is not
        /// initialized, or when building or sending fails. Otherwise it returns the reply of
        /// SendReportV2 as a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String sendReport() {
            String result = "";

            if (!Settings.getSettingBool("SHARE_KNOWLEDGE")) { return ""; }
            if (Manager.isInitialized(true, "27B860E5-E717-47E2-819D-9011DAEA5D2A") == false) { return ""; }

            try {
                // The report is built with no ASEP list and with relationships excluded, so it
                // holds only the object XML and an optional localDetection element. It is then
                // passed through GetCryptString and sent. A reply that is not a string makes the
                // cast throw, and that exception is caught and logged below.
                result = (String)SendReportV2(GetCryptString(getSendReportXML(this, null, true), true));
            }
            catch (Exception ex) {
                LogManager.logError("310AFE86-5610-43D3-A0B3-BC37B60F6885",
                                    "27B860E5-E717-47E2-819D-9011DAEA5D2A",
                                    "27B860E5-E717-47E2-819D-9011DAEA5D2A",
                                    "sendReportXML",
                                    ex);
            }
            // result is still empty here when any step inside the try failed.
            return result;
        }
    }
}
