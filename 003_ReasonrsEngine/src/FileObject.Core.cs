using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>One file the scan looks at: its path, checksums, signer and verdict.</summary>
    public sealed partial class FileObject
    {
        public string FilePath = "";
        public string FileName = "";
        public string SHA1 = "";
        public string FileSourceURL = "";
        public ScanObject ScanObject;
        public int PID;

        private string md5;
        private bool? filePE, wfpProtected;
        private string signerName, publisher;

        public FileObject(string filePath) : this(filePath, null) { }

        /// <summary>sha1 is the file's checksum when the caller has it already.</summary>
        public FileObject(string filePath, string sha1)
        {
            FilePath = filePath ?? "";
            FileName = Path.GetFileName(FilePath);
            SHA1 = string.IsNullOrEmpty(sha1) ? FileSystemUtils.fileSHA1(FilePath) : sha1.ToLowerInvariant();
        }

        /// <summary>The checksum a verdict is kept under.</summary>
        public string ExpirationCheckSum { get { return SHA1; } }

        public string MD5
        {
            get
            {
                if (md5 == null)
                {
                    try
                    {
                        using (FileStream stream = File.OpenRead(FilePath))
                        using (System.Security.Cryptography.MD5 hash = System.Security.Cryptography.MD5.Create())
                        {
                            md5 = BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                        }
                    }
                    catch { md5 = ""; }
                }
                return md5;
            }
        }

        public long Size { get { return FileScanManager.getFileSizeFromPath(FilePath); } }
        public bool FilePE { get { if (filePE == null) filePE = new PEHeader(FilePath).IsPE; return filePE.Value; } }
        public bool FileCLRAssembly { get { try { System.Reflection.AssemblyName.GetAssemblyName(FilePath); return true; } catch { return false; } } }
        public List<string> FileCLSIDs = new List<string>();
        public List<string> FileProgIDs = new List<string>();
        public bool FileCOMRegistered { get { return FileCLSIDs.Count > 0; } }
        public string FileSignerName { get { return signerName ?? (signerName = FileSystemUtils.getSignerName(FilePath) ?? ""); } }
        public string FilePublisher { get { return publisher ?? (publisher = FileSystemUtils.getFilePublisher(FilePath) ?? ""); } }

        [DllImport("sfc.dll")]
        private static extern bool SfcIsFileProtected(IntPtr rpcHandle, [MarshalAs(UnmanagedType.LPWStr)] string path);

        /// <summary>A file Windows itself protects; false where that protection does not exist.</summary>
        public bool WFPProtected
        {
            get
            {
                if (wfpProtected == null)
                {
                    try { wfpProtected = SfcIsFileProtected(IntPtr.Zero, FilePath); }
                    catch { wfpProtected = false; }
                }
                return wfpProtected.Value;
            }
        }

        /// <summary>Known good: protected by Windows, on the whitelist, or cached as safe.</summary>
        public bool IsSafe()
        {
            return WFPProtected
                || GlobalLists.existsItem(GlobalLists.WhiteList, SHA1)
                || (ScanObject != null && ScanObject.CachedOnDisk && ScanObject.ScanDetermination == ScanDetermination.ScannedAsSafe);
        }

        /// <summary>Signed by someone.</summary>
        public bool IsProbablySafe()
        {
            return FileSignerName.Length > 0;
        }

        /// <summary>Neither a program nor a script.</summary>
        public bool IsProbablyIgnorable()
        {
            return !FileScanManager.shouldScanExtension(FilePath, true) && !FilePE;
        }

        /// <summary>Whether a path signature names this file, with the signature's name and risk.</summary>
        internal bool IsLocalDetection(bool checkCloud, out string detectionName, out ScanObject.Risks risk)
        {
            return SignatureManager.getSignatureForPath(FilePath, out detectionName, out risk);
        }

        /// <summary>Setup programs: installer packages and programs named as installers.</summary>
        public static bool isInstaller(string path)
        {
            string name = Path.GetFileName(path ?? "").ToLowerInvariant();
            return name.EndsWith(".msi") || ((name.EndsWith(".exe")) && (name.Contains("setup") || name.Contains("install")));
        }

        /// <summary>The file's facts as the report document sent to the cloud.</summary>
        internal XmlDocument getFileObjectXML(bool includeDetails, List<ASEPObject> allASEPs, bool includeResources)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("fileObject");
            xmlDoc.AppendChild(root);
            Action<string, string> add = (name, value) =>
            {
                XmlElement node = xmlDoc.CreateElement(name);
                node.InnerText = value ?? "";
                root.AppendChild(node);
            };
            add("sha1", SHA1);
            add("path", FilePath);
            add("name", FileName);
            add("size", Size.ToString());
            if (includeDetails)
            {
                add("md5", MD5);
                add("pe", FilePE.ToString());
                add("signer", FileSignerName);
                add("sourceURL", FileSourceURL);
                add("pid", PID.ToString());
            }
            if (allASEPs != null && allASEPs.Exists(a => EqualsWithComparison(a.FilePath, FilePath, StringComparison.OrdinalIgnoreCase)))
            {
                add("asep", "1");
            }
            if (includeResources)
            {
                add("resources", new FileObjectResources(this, allASEPs).countResourceObjects().ToString());
            }
            return xmlDoc;
        }

        internal static object SendReportV2(object report) { return APIManager.sendReportV2((string)report); }
        internal static object GetCryptString(string text, bool flag) { return StringCrypt.e(text, flag); }
        internal static bool EqualsWithComparison(object first, object second, StringComparison comparison) { return string.Equals((string)first, (string)second, comparison); }

        /// <summary>Uploads one file to the cloud off the scan's thread.</summary>
        internal class FileSubmitter
        {
            public FileObject File;
            public bool Priority;

            public void Run(object state)
            {
                try
                {
                    if (APIManager.submitFileV2(File.FilePath, "scan", Priority))
                    {
                        GlobalLists.addItem(StringLookup.Strings.Get(7122), File.SHA1);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.logError("FileObject", "FileSubmitter", "Run", File.FilePath, ex);
                }
            }
        }
    }
}
