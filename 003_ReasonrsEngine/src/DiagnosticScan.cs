/*
 * Counts suspicious system settings in three independent checks: the default web proxy, hosts file
 * lines that match no allow-list entry, and Accuracy and AppMouse values under the device class
 * registry keys. Each finding is passed to AppendResult together with the caller's StringBuilder
 * and detections dictionary, and most findings add one to the returned count. Each check has its
 * own try/catch, so an exception in one is only written to debug output and the later checks still
 * run.
 */
using System;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace Reason.rsEngine
{
    partial class DiagnosticScan
    {
        /// <summary>
        /// With inlining disabled, MethodBase.GetCurrentMethod in the catch blocks resolves to this
        /// method, so the debug messages name it correctly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int RunDetectionScan(bool checkBrowserProxySettings, ref StringBuilder sb, ref Dictionary<string, ScanResult> detections)
        {
            // Running total of counted findings; the registry check can add two for a single key,
            // one for Accuracy and one for AppMouse.
            int trojanDetected = 0;

            try
            {
                // Check Internet Settings Proxy
                try
                {
                    // The proxy check runs only when the caller asks for it and
                    // TestSys32Restrictions accepts the state's registry access; otherwise it is
                    // skipped without adding anything.
                    if (checkBrowserProxySettings && anetutils.TestSys32Restrictions(State.SystemRegistryAccess))
                    {
                        var proxySettings = WebProxy.GetDefaultProxy();
                        if (proxySettings != null)
                        {
                            var internetSettingsEntry = new ScanResult("", ScanResult.PathTypes.ProxyInternetSettings);
                            AppendResult("Main => Check Internet Settings Proxy", internetSettingsEntry, ref sb, ref detections);

                            var settings = $"Proxy Host=[{proxySettings.Address.Host.ToString()}] Port=[{proxySettings.Address.Port.ToString()}]{(proxySettings.BypassProxyOnLocal ? " (LocalHost Bypassed)" : "")}";
                            var proxySettingsEntry = new ScanResult("", ScanResult.PathTypes.ProxyInternetSettings);
                            AppendResult(settings, proxySettingsEntry, ref sb, ref detections);

                            // The proxy address URI, as text, is treated as a file path and handed
                            // to the file scanner.
                            var value = proxySettings.Address.ToString();
                            if (value.Length > 0)
                            {
                                var detectedPath = "";

                                var fileValue = new FileObject(value);
                                fileValue.ScanObject = new ScanObject(fileValue.Extension);
                                // The suffix becomes the detection name if the scan flags one,
                                // otherwise the Processed text; if the scan returns false but the
                                // value is a binary file it is also Processed; in any other case
                                // it stays empty.
                                if (AVManager.ScanFile(fileValue, true))
                                {
                                    detectedPath = (fileValue.ScanObject.DetectionName.Length > 0) ? $"Detection [{fileValue.ScanObject.DetectionName}]" : Localization.Engine.Processed;
                                }
                                else if (Utilities.TestIfBinaryFile(value, false))
                                {
                                    detectedPath = Localization.Engine.Processed;
                                }

                                var isTamperedEntry = new ScanResult(fileValue.FilePath, ScanResult.PathTypes.FilePath);
                                AppendResult($"Internet Settings Proxy is {((fileValue.Size.Length > 0) ? $"Size [{fileValue.Size}] " : "")}{fileValue.FilePath}{detectedPath}", isTamperedEntry, ref sb, ref detections);

                                // Counted whenever the address text is non-empty, whatever the
                                // scan result was.
                                trojanDetected++;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"[{Name} - {MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name} Error => {ex.Message}");
                }

                // Check Hosts
                try
                {
                    var hosts = State.GetHostsFile();
                    if (Utilities.IsFileAvailable(hosts))
                    {
                        string[] hostLines = File.ReadAllLines(hosts);
                        bool isTrustedHost = false;
                        int[] trustedHostStringIds =
                        {
                            140212, 140272, 140354, 140396, 140434, 140482, 140520, 140566, 140628, 140682,
                            140744, 140776, 140808, 140852, 140894, 140934, 140976, 141028, 141078, 141124,
                            141160, 141194, 141234, 141274, 141320, 141358, 141392, 141426, 141462, 141504,
                            141534, 141564, 141594, 141652, 141692
                        };

                        for (int x = 0; x < hostLines.Length; x++)
                        {
                            var hostLine = hostLines[x].Trim();
                            // Skips comment lines, lines without the looked-up marker string, and
                            // lines of five characters or fewer after trimming.
                            if (hostLine.StartsWith("#") || !hostLine.Contains(StringLookup.Strings.Get(8182)) || hostLine.Length <= 5)
                            {
                                continue;
                            }

                            // Reset for each line so that an allow-list match on an earlier line
                            // does not carry over.
                            isTrustedHost = false;
                            // Matching uses the lowercased but untrimmed line, and Contains is
                            // case-sensitive, so an allow-list string with capital letters would
                            // never match.
                            var lowerHostLine = hostLines[x].ToLower();
                            for (int t = 0; t < trustedHostStringIds.Length; t++)
                            {
                                // Any single allow-list string found in the line marks it as
                                // trusted; the loop still checks the remaining IDs.
                                if (lowerHostLine.Contains(StringLookup.Strings.Get(trustedHostStringIds[t])))
                                {
                                    isTrustedHost = true;
                                }
                            }

                            if (!isTrustedHost)
                            {
                                // The raw line, leading and trailing whitespace included, is what
                                // gets reported and stored.
                                var hostValue = hostLines[x];
                                var hostEntry = new ScanResult(hostValue, ScanResult.PathTypes.Host);
                                AppendResult($"Detected {hostValue}", hostEntry, ref sb, ref detections);

                                trojanDetected++;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"[{Name} - {MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name} Error => {ex.Message}");
                }

                // Check Accuracy & AppMouse values under the device class keys
                try
                {
                    // The Class root itself goes first, with a trailing backslash, followed by
                    // each of its immediate subkeys.
                    var hidSubkey = new List<string>();
                    hidSubkey.Add(@"SYSTEM\CurrentControlSet\Control\Class\");

                    var hidSubkeys = ForceX360TechRemediation.RegistryOps.RegistryOperationOverride.GetSubKeyNames(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Class");
                    foreach (var hitSubkey in hidSubkeys)
                    {
                        hidSubkey.Add($@"SYSTEM\CurrentControlSet\Control\Class\{hitSubkey}");
                    }

                    for (int x = 0; x < hidSubkey.Count; x++)
                    {
                        // The display name replaces the Class prefix with a looked-up string; for
                        // the root entry the whole path becomes just that string.
                        var keyName = hidSubkey[x].Replace(@"SYSTEM\CurrentControlSet\Control\Class\", StringLookup.Strings.Get(142182));

                        // A value that converts to an empty string or that IsUnknown rejects is
                        // not reported.
                        var accuracy = ForceX360TechRemediation.RegistryOps.RegistryOperationOverride.GetValue(Registry.LocalMachine, hidSubkey[x], "Accuracy").ToString();
                        if (accuracy.Length > 0 && !Utilities.IsUnknown(accuracy))
                        {
                            // The stored path has the form "HKEY_LOCAL_MACHINE\<subkey>:
                            // Accuracy", giving the hive, key and value name.
                            var accuracyEntry = new ScanResult($@"{Registry.LocalMachine.Name}\{hidSubkey[x]}: Accuracy", ScanResult.PathTypes.RegistryValue);
                            AppendResult($"Detected {keyName}{StringLookup.Strings.Get(142196)}{accuracy}", accuracyEntry, ref sb, ref detections);
                            trojanDetected++;
                        }

                        // AppMouse is checked and counted separately from Accuracy on the same
                        // key.
                        var appMouse = ForceX360TechRemediation.RegistryOps.RegistryOperationOverride.GetValue(Registry.LocalMachine, hidSubkey[x], "AppMouse").ToString();
                        if (appMouse.Length > 0 && !Utilities.IsUnknown(appMouse))
                        {
                            var appMouseEntry = new ScanResult($@"{Registry.LocalMachine.Name}\{hidSubkey[x]}: AppMouse", ScanResult.PathTypes.RegistryValue);
                            AppendResult($"Detected {keyName}{StringLookup.Strings.Get(142196)}{appMouse}", appMouseEntry, ref sb, ref detections);
                            trojanDetected++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"[{Name} - {MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name} Error => {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                // Only catches failures outside the three inner try blocks, which handle their own
                // exceptions.
                Debug.WriteLine($"[{Name} - {MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name} Error => {ex.Message}");
            }

            // A failed check contributes nothing, but findings from the checks that succeeded are
            // still counted.
            return trojanDetected;
        }
    }
}
