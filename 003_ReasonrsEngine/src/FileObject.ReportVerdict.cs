/*
 * Produces the XML verdict string for one file, built from the SHA1, the local scan rules and a
 * server reply. Files whose SHA1 is already in a process-wide list, or that the local rules skip,
 * are answered without any network call. Otherwise an encrypted report is sent, and the reply's
 * status is rewritten into a local status value and verdict attribute. The status can also queue a
 * rescan 30 minutes out, start a background upload through FileSubmitter, or recache the file's
 * content. Three out flags tell the caller whether the file was skipped, needs rescanning or was
 * queued for upload.
 */
using Reason.rsEngine.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Reason.rsEngine;

namespace Reason.rsEngine
{
    public sealed partial class FileObject
    {
        #region -Main Methods-

            /// <summary>
            /// NoInlining keeps this method as its own stack frame, so the JIT never merges it into
            /// a caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string sendReport(bool submitContent, out bool skipped, List<ASEPObject> allASEPs, out bool rescanFile, out bool sentFile)
            {
                // Out parameters must be assigned before any return, including the
                // uninitialized-manager return just below, so all three start false.
                skipped = false;
                rescanFile = false;
                sentFile = false;
                // Set by the status branches or by a File send request in the reply, and read once
                // to decide whether to queue an upload.
                bool willSendReportFile = false;
                // When the manager is not initialized the caller gets an empty string with all
                // flags false, unlike every other path, which returns some XML.
                if (!Manager.isInitialized(true, StringLookup.Strings.Get(2754))) return "";
                // Default verdict wrapped around the SHA1; it is returned as is when the list
                // check finds no ScanObject, or when a skipped file is neither exempt nor
                // doNotRescan.
                string XML = StringLookup.Strings.Get(148484) + SHA1 + StringLookup.Strings.Get(148524);

                try
                {
                    #region - Global List Check -

                    // SHA1 values are added to this list after a report is sent, so a repeat
                    // request for the same hash is answered locally.
                    if (GlobalLists.existsItem(StringLookup.Strings.Get(148626), SHA1))
                    {
                        if (this.ScanObject != null)
                        {
                            // Any one of the three checks selects the alternative wrapper;
                            // otherwise the ScanObject's own XML is used.
                            if (IsSafe() || IsProbablySafe() || IsProbablyIgnorable())
                                XML = StringLookup.Strings.Get(148484) + SHA1 + StringLookup.Strings.Get(148644);

                            else
                                XML = this.ScanObject.XML();
                        }

                        skipped = true;
                        // ScanObject.XML() may return an empty string, so the default wrapper is
                        // used instead and this path never returns empty.
                        return XML.Length > 0 ? XML : StringLookup.Strings.Get(148484) + SHA1 + StringLookup.Strings.Get(148524);
                    }

                    #endregion

                    bool isExempt = false;
                    bool doNotRescan = false;

                    // The buffer is read once and handed to shouldScan, which also fills isExempt
                    // and doNotRescan; both are used again in the recache block.
                    byte[] fileBuffer = FileSystemUtils.getFileBuffer(this.FilePath, 200);
                    // A file is skipped if shouldScan declines it, or if its path starts with the
                    // looked-up prefix and has a script extension; the second case keeps whatever
                    // flags shouldScan set.
                    if (!FileScanManager.shouldScan(this, false, out isExempt, out doNotRescan, true, false, fileBuffer))
                        skipped = true;

                    else if (FilePath.StartsWith(StringLookup.Strings.Get(120710)) && FileSystemUtils.isScriptExtension(FilePath))
                        skipped = true;

                    if (skipped)
                    {
                        // isExempt wins over doNotRescan when both are true.
                        if (isExempt)
                            XML = StringLookup.Strings.Get(148484) + SHA1 + StringLookup.Strings.Get(148644);

                        else if (doNotRescan)
                            XML = StringLookup.Strings.Get(148484) + SHA1 + StringLookup.Strings.Get(148752);


                        return XML;
                    }

                    // The report XML from getSendReportXML is encrypted with StringCrypt.e before
                    // sending, and the reply replaces XML.
                    XML = APIManager.sendReportV2(StringCrypt.e(getSendReportXML(this, allASEPs, false), true));
                    // The hash is listed once sendReportV2 returns, even with an empty reply, so
                    // later calls take the early list path instead of resending.
                    GlobalLists.addItem(StringLookup.Strings.Get(148626), SHA1);

                    #region -Analyze Report-

                        // An empty reply skips all parsing and only sets rescanFile, at the final
                        // else.
                        if (XML.Length > 0)
                        {
                            XmlDocument xDoc = new XmlDocument();
                            xDoc.LoadXml(XML);

                            int scanStatus = 0;
                            // A status that does not parse leaves scanStatus at 0.
                            int.TryParse(xDoc.DocumentElement.SelectSingleNode(StringLookup.Strings.Get(148858)).InnerText, out scanStatus);
                            FileScanManager.ScanResultStatuses status = (FileScanManager.ScanResultStatuses)scanStatus;
                            // Example: an Undefined_DoNotRescan reply gets status 0, a verdict
                            // chosen by IsProbablySafe() and a rescan queued 30 minutes ahead, but
                            // rescanFile stays false.
                            if (status == FileScanManager.ScanResultStatuses.Undefined_DoNotRescan)
                            {
                                xDoc.DocumentElement.SelectSingleNode(StringLookup.Strings.Get(148858)).InnerText = (0).ToString();
                                xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText = IsProbablySafe() ? StringLookup.Strings.Get(148900) : StringLookup.Strings.Get(138866);
                                FileScanManager.addToRescanQueue(FilePath, SHA1, DateTime.Now.AddMinutes(30));
                            }
                            else if (status == FileScanManager.ScanResultStatuses.Undefined_SendFile)
                            {
                                xDoc.DocumentElement.SelectSingleNode(StringLookup.Strings.Get(148858)).InnerText = (0).ToString();
                                // This branch picks the verdict by IsProbablySafe(), while the
                                // Rescan_SendFile branch below picks it by IsSafe().
                                xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText = IsProbablySafe() ? StringLookup.Strings.Get(148912) : StringLookup.Strings.Get(7006);
                                willSendReportFile = true;
                            }
                            else if (status == FileScanManager.ScanResultStatuses.Rescan_SendFile)
                            {
                                xDoc.DocumentElement.SelectSingleNode(StringLookup.Strings.Get(148858)).InnerText = (0).ToString();
                                xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText = IsSafe() ? StringLookup.Strings.Get(148912) : StringLookup.Strings.Get(7006);
                                rescanFile = true;
                                willSendReportFile = true;
                            }
                            else if (status == FileScanManager.ScanResultStatuses.Clean)
                            {
                                // Clean writes status 2 and touches the verdict attribute only
                                // when the reply has one.
                                xDoc.DocumentElement.SelectSingleNode(StringLookup.Strings.Get(148858)).InnerText = (2).ToString();
                                if (xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)] != null)
                                {
                                    xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText = IsProbablySafe() ? StringLookup.Strings.Get(148900) : StringLookup.Strings.Get(148924);
                                }
                            }
                            else if (status == FileScanManager.ScanResultStatuses.Rescan)
                            {
                                // Rescan leaves the status node as the server sent it and only
                                // overrides the verdict.
                                rescanFile = true;
                                xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText = StringLookup.Strings.Get(7006);
                            }

                            #region -Remote Files Support-

                                // The send-request attribute is optional; only the File value
                                // forces an upload, and other values leave willSendReportFile as
                                // the status branch set it.
                                FileScanManager.ScanSendRequests sendRequest = FileScanManager.ScanSendRequests.None;
                                if (xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148932)] != null)
                                {
                                    int requestValue = 0;
                                    int.TryParse(xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148932)].InnerText, out requestValue);
                                    sendRequest = (FileScanManager.ScanSendRequests)requestValue;

                                    if (sendRequest == FileScanManager.ScanSendRequests.File)
                                        willSendReportFile = true;
                                }

                                if (willSendReportFile)
                                {
                                    try
                                    {
                                        #region - Global List Check -

                                        // If either the hash or the lowercased path is already in
                                        // this second list, no upload is queued and sentFile stays
                                        // false.
                                        if (!GlobalLists.existsItem(StringLookup.Strings.Get(7122), SHA1) && !GlobalLists.existsItem(StringLookup.Strings.Get(7122), FilePath.ToLower()))
                                        {
                                            FileObject.FileSubmitter tobj = new FileObject.FileSubmitter() { File = this };
                                            tobj.Priority = false;

                                            // Any exception while judging priority is swallowed,
                                            // leaving Priority as it stood when the exception
                                            // occurred.
                                            try
                                            {
                                                // Upload gets priority when the file belongs to a
                                                // running process (PID > 0) or when any ASEP entry
                                                // has the same path, ignoring case.
                                                if (this.PID > 0)
                                                {
                                                    tobj.Priority = true;
                                                }
                                                else if (allASEPs != null && allASEPs.Count > 0)
                                                {
                                                    if (allASEPs.FindAll(delegate (ASEPObject a) { return EqualsWithComparison(a.FilePath, FilePath, StringComparison.OrdinalIgnoreCase); }).Count > 0)
                                                    {
                                                        tobj.Priority = true;
                                                    }
                                                }
                                            }
                                            catch { }

                                            // The upload runs on the thread pool and is not
                                            // awaited, so sentFile means queued, not finished.
                                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(tobj.Run));

                                            // This overwrites the verdict that any status branch
                                            // wrote above.
                                            xDoc.DocumentElement.Attributes[StringLookup.Strings.Get(148874)].InnerText =
                                            IsProbablySafe() ? StringLookup.Strings.Get(148912) : StringLookup.Strings.Get(7006);

                                            sentFile = true;

                                            rescanFile = true;// because is slow remote scan
                                            // Same 30-minute delay as the Undefined_DoNotRescan
                                            // branch.
                                            FileScanManager.addToRescanQueue(FilePath, SHA1, DateTime.Now.AddMinutes(30));
                                        }

                                        #endregion
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // Upload errors are only logged; the edited verdict is
                                        // still serialized and returned.
                                        LogManager.logError(
                                            StringLookup.Strings.Get(574),
                                            StringLookup.Strings.Get(145738),
                                            StringLookup.Strings.Get(2754),
                                            StringLookup.Strings.Get(148944),
                                            ex);
                                    }
                                }
                            #endregion

                            #region -ReCache-
                            try
                            {
                                // Recaching happens only when the caller asks for content
                                // submission.
                                if (submitContent)
                                {
                                    // These substring checks run on the raw reply text, not on the
                                    // edited xDoc.
                                    bool isPUP = XML.Contains(StringLookup.Strings.Get(148956)) || XML.Contains(StringLookup.Strings.Get(148978));
                                    bool isCSRREP = XML.Contains(StringLookup.Strings.Get(149000)) || XML.Contains(StringLookup.Strings.Get(149024)) || XML.Contains(StringLookup.Strings.Get(149024));
                                    // Recaching runs only when none of the seven conditions is
                                    // true: not exempt, not doNotRescan, not PUP, not CSRREP, and
                                    // none of the three local checks.
                                    if (!isExempt && !doNotRescan && !isPUP && !isCSRREP && !IsSafe() && !IsProbablySafe() && !IsProbablyIgnorable())
                                    {
                                        int recacheRes = 0;
                                        // The !sentFile guard applies only to the first name
                                        // comparison; any of the other name or suffix matches
                                        // uploads content even after a file upload was queued.
                                        if ((!sentFile && FileName.Equals(StringLookup.Strings.Get(7382), StringComparison.OrdinalIgnoreCase))
                                            || (FileName.Equals(StringLookup.Strings.Get(121530), StringComparison.OrdinalIgnoreCase)
                                            || FileName.EndsWith(StringLookup.Strings.Get(149050), StringComparison.OrdinalIgnoreCase)
                                            || FileName.EndsWith(StringLookup.Strings.Get(149062), StringComparison.OrdinalIgnoreCase)
                                            || FileName.EndsWith(StringLookup.Strings.Get(149074), StringComparison.OrdinalIgnoreCase)
                                            || FileName.EndsWith(StringLookup.Strings.Get(147866), StringComparison.OrdinalIgnoreCase)
                                            || FileName.EndsWith(StringLookup.Strings.Get(149086), StringComparison.OrdinalIgnoreCase)
                                            || (FilePath.ToLower().Contains(StringLookup.Strings.Get(149098)) && FileName.ToLower().EndsWith(StringLookup.Strings.Get(149132))))
                                        )
                                        {
                                            string content = FileSystemUtils.readFile(FilePath);
                                            // Content of five characters or fewer is not sent, so
                                            // recacheRes stays 0.
                                            if (content.Length > 5)
                                                recacheRes = APIManager.sendContent(SHA1, content);

                                        }
                                        else if (!sentFile && FilePE)
                                        {
                                            // Both PE branches run the same helper from the engine
                                            // directory and differ only in the leading argument
                                            // string, chosen by whether an upload was queued. A
                                            // true result maps to recacheRes 1.
                                            string path = Path.Combine(Manager.CurrentDirectory, StringLookup.Strings.Get(7212));
                                            if (File.Exists(path))
                                            {
                                                recacheRes =
                                                ProcessesUtils.executeProcessElevated(
                                                    path,
                                                    StringLookup.Strings.Get(149144) + FilePath + StringLookup.Strings.Get(7298) + Manager.Product,
                                                    System.Diagnostics.ProcessWindowStyle.Hidden) ? 1 : 0;
                                            }
                                            else if (Manager.DebugMode)
                                                LogManager.logDebugEvent(StringLookup.Strings.Get(574), StringLookup.Strings.Get(149182));
                                        }
                                        else if (FilePE)
                                        {
                                            string path = Path.Combine(Manager.CurrentDirectory, StringLookup.Strings.Get(7212));
                                            if (File.Exists(path))
                                            {
                                                recacheRes =
                                                ProcessesUtils.executeProcessElevated(
                                                    path,
                                                    StringLookup.Strings.Get(149262) + FilePath + StringLookup.Strings.Get(7298) + Manager.Product,
                                                    System.Diagnostics.ProcessWindowStyle.Hidden) ? 1 : 0;
                                            }
                                            else if (Manager.DebugMode)
                                                LogManager.logDebugEvent(StringLookup.Strings.Get(574), StringLookup.Strings.Get(149182));
                                        }

                                        // A successful recache forces a rescan, but only if the
                                        // reply was longer than five characters.
                                        if (recacheRes > 0 && XML.Length > 5)
                                            rescanFile = true;
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Recache errors are only logged and do not prevent the edited
                                // document from being serialized.
                                LogManager.logError(
                                    StringLookup.Strings.Get(574),
                                    StringLookup.Strings.Get(145738),
                                    StringLookup.Strings.Get(2754),
                                    StringLookup.Strings.Get(149296),
                                    ex);
                            }
                            #endregion

                            // The caller receives the edited document, not the raw server reply.
                            XML = xDoc.OuterXml;
                        }

                        else rescanFile = true;

                    #endregion
                }
                catch (System.Exception ex)
                {
                    // After this catch, XML holds whatever was last assigned (a default wrapper or
                    // the raw reply), and the out flags keep the values set so far.
                    LogManager.logError(
                        StringLookup.Strings.Get(574),
                        StringLookup.Strings.Get(145738),
                        StringLookup.Strings.Get(2754),
                        StringLookup.Strings.Get(1138),
                        ex);
                }

                return XML;
            }

        #endregion
    }
}
