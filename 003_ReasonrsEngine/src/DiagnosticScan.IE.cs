/*
 * Writes the browser part of a diagnostic text report for Internet Explorer, Firefox, Chrome and
 * Edge. Each browser's section runs only when its is-current check passes. A section writes a
 * header, runs scanASEPResources over a fixed list of resource keys, and lists search providers,
 * home pages and other settings. URLs are checked with SignatureManager.getRisk_Provider, and the
 * section ends by scanning files tied to the browser's processes. Every line goes through
 * addNewLine with the shared StringBuilder and scanLinksCache passed by ref, paired with a
 * ScanResult or null. Each browser has its own try/catch, so an exception in one section is logged
 * and the next browser is still scanned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Microsoft.Win32;

using Reason.rsEngine.Utilities;
using Reason.rsEngine.Utilities.WebBrowserUtils;

using Strings = Reason.rsEngine.StringLookup.Strings;

namespace Reason.rsEngine
{
    partial class DiagnosticScan
    {
        /// <summary>
        /// Appends all browser findings to tbxReport. areNormalized only changes the heading text
        /// here and is passed on to scanASEPResources and scanPIDsFromFilePath. Lines given a
        /// ScanResult hand it to addNewLine together with scanLinksCache, and lines given null hand
        /// over no result object.
        /// </summary>
        private static void ScanBrowsers(bool areNormalized, ref StringBuilder tbxReport, ref Dictionary<string, ScanResult> scanLinksCache)
        {
            // The outer try catches what the per-browser blocks do not, such as a failure while
            // writing the heading lines. It logs with the same first three keys as the inner
            // catches but a different last key.
            try
            {
                // A blank line separates this section from whatever the report already holds.
                addNewLine("", null, ref tbxReport, ref scanLinksCache);
                // The heading joins three lookup strings. The middle one is included only when
                // areNormalized is true; otherwise an empty string takes its place.
                addNewLine(String.Concat(Strings.Get(127916), (areNormalized ? Strings.Get(126542) : ""), Strings.Get(126568)), null, ref tbxReport, ref scanLinksCache);

                #region Internet Explorer

                // An exception anywhere in the Internet Explorer part jumps to its catch, and the
                // Firefox part still runs afterwards.
                try
                {
                    // When isIE_Current returns false the whole IE part writes nothing, not even
                    // its header or blank lines.
                    if (isIE_Current())
                    {
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);
                        // The header puts the path returned by
                        // InternetExplorer.getPath_iiExplore_IE between two lookup strings, and
                        // blank lines pad it above and below.
                        addNewLine(String.Concat(Strings.Get(127980), InternetExplorer.getPath_iiExplore_IE(), Strings.Get(128044)), null, ref tbxReport, ref scanLinksCache);
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);

                        // Ten resource keys are handed to scanASEPResources in this order.
                        scanASEPResources(new List<string>() { Strings.Get(16928), Strings.Get(16996), Strings.Get(16968), Strings.Get(17028), Strings.Get(16944), Strings.Get(17092), Strings.Get(17062), Strings.Get(19438), Strings.Get(17954), Strings.Get(19416) }, areNormalized, ref tbxReport, ref scanLinksCache);
                        // Forces a full garbage collection after the resource scan and before the
                        // search scopes are listed. This is the only GC.Collect call in the
                        // method.
                        GC.Collect();

                        // The Count check guards the loop, so an empty list adds no lines; a null
                        // list would throw and end up in the IE catch.
                        List<InternetExplorer.SearchScope> lsSearchScope = InternetExplorer.getSearchScopes();
                        if (lsSearchScope.Count > 0)
                            foreach (InternetExplorer.SearchScope ss in lsSearchScope)
                            {
                                // Eight parts are joined: a label, the display name, a label, the
                                // ID, a label, the URL, a marker shown only when the scope is the
                                // default, and a marker shown only when a risk is found.
                                // String.Concat treats any null element as empty.
                                string[] concatStr = new string[8];

                                concatStr[0] = Strings.Get(128072);
                                concatStr[1] = ss.DisplayName;
                                concatStr[2] = Strings.Get(128104);
                                concatStr[3] = ss.ID;
                                concatStr[4] = Strings.Get(128114);
                                concatStr[5] = ss.URL;
                                concatStr[6] = (ss.IsDefault ? Strings.Get(128122) : "");

                                string risk = "", riskProvider = "", riskName = "";
                                // Only the returned risk level matters here; the provider and name
                                // out values are not used. Any result other than Blank sets the
                                // risk marker.
                                ScanObject.Risks r_Max = SignatureManager.getRisk_Provider(ss.URL, out riskProvider, out riskName);
                                if (r_Max != ScanObject.Risks.Blank)
                                    risk = Strings.Get(127584);

                                concatStr[7] = risk;

                                // The line's ScanResult is keyed by the scope ID with the FilePath
                                // path type.
                                addNewLine(String.Concat(concatStr), new ScanResult(ss.ID, ScanResult.PathTypes.FilePath), ref tbxReport, ref scanLinksCache);
                            }

                        // Home Page - URL Entries
                        Dictionary<string, string> IEHomePages = InternetExplorer.getHomePageURLs_withPaths();

                        // Each dictionary entry yields one line, with the key shown before the
                        // value. The value is the URL that is risk-checked and stored with the
                        // IEHomePage type.
                        foreach (KeyValuePair<string, string> kvp in IEHomePages)
                        {
                            // Five parts: a label, the key, a separator string, the URL, and the
                            // optional risk marker.
                            string[] concatStr = new string[5];

                            concatStr[0] = Strings.Get(128146);
                            concatStr[1] = kvp.Key;
                            concatStr[2] = Strings.Get(12762);
                            concatStr[3] = kvp.Value;

                            string risk = "", riskProvider = "", riskName = "";
                            ScanObject.Risks r_Max = SignatureManager.getRisk_Provider(kvp.Value, out riskProvider, out riskName);
                            if (r_Max != ScanObject.Risks.Blank)
                                risk = Strings.Get(127584);

                            concatStr[4] = risk;

                            addNewLine(String.Concat(concatStr), new ScanResult(kvp.Value, ScanResult.PathTypes.IEHomePage), ref tbxReport, ref scanLinksCache);
                        }

                        // From here on, each check reads one value name under the same key in HKCU
                        // and compares it with one lookup string using object.Equals. A missing
                        // value comes back as something not equal to that string, so it adds
                        // nothing. Each match adds its own fixed line and a RegistryValue
                        // ScanResult whose third argument is 0.
                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(128286)), Strings.Get(7006)))
                            addNewLine(Strings.Get(128306), new ScanResult(Strings.Get(128526), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(128676)), Strings.Get(7006)))
                            addNewLine(Strings.Get(128706), new ScanResult(Strings.Get(128936), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(129096)), Strings.Get(7006)))
                            addNewLine(Strings.Get(129110), new ScanResult(Strings.Get(129324), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(129468)), Strings.Get(7006)))
                            addNewLine(Strings.Get(129486), new ScanResult(Strings.Get(129704), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(129852)), Strings.Get(7006)))
                            addNewLine(Strings.Get(129872), new ScanResult(Strings.Get(130092), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(130242)), Strings.Get(7006)))
                            addNewLine(Strings.Get(130264), new ScanResult(Strings.Get(130486), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(130638)), Strings.Get(7006)))
                            addNewLine(Strings.Get(130676), new ScanResult(Strings.Get(130914), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(131082)), Strings.Get(7006)))
                            addNewLine(Strings.Get(131108), new ScanResult(Strings.Get(131334), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(131490)), Strings.Get(7006)))
                            addNewLine(Strings.Get(131522), new ScanResult(Strings.Get(131754), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(131916)), Strings.Get(7006)))
                            addNewLine(Strings.Get(131940), new ScanResult(Strings.Get(132164), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(132318)), Strings.Get(7006)))
                            addNewLine(Strings.Get(132342), new ScanResult(Strings.Get(132566), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(132720)), Strings.Get(7006)))
                            addNewLine(Strings.Get(132746), new ScanResult(Strings.Get(132972), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.CurrentUser, Strings.Get(128164), Strings.Get(133128)), Strings.Get(7006)))
                            addNewLine(Strings.Get(133154), new ScanResult(Strings.Get(133380), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        // The same value names are checked again under HKLM, each with its own
                        // report line. A setting present in both hives therefore appears twice,
                        // once per hive.
                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(128286)), Strings.Get(7006)))
                            addNewLine(Strings.Get(133536), new ScanResult(Strings.Get(133756), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(128676)), Strings.Get(7006)))
                            addNewLine(Strings.Get(133906), new ScanResult(Strings.Get(134136), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(129096)), Strings.Get(7006)))
                            addNewLine(Strings.Get(134296), new ScanResult(Strings.Get(134510), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(129468)), Strings.Get(7006)))
                            addNewLine(Strings.Get(134654), new ScanResult(Strings.Get(134872), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(129852)), Strings.Get(7006)))
                            addNewLine(Strings.Get(135020), new ScanResult(Strings.Get(135240), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(130242)), Strings.Get(7006)))
                            addNewLine(Strings.Get(135390), new ScanResult(Strings.Get(135612), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(130638)), Strings.Get(7006)))
                            addNewLine(Strings.Get(135764), new ScanResult(Strings.Get(136002), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(131082)), Strings.Get(7006)))
                            addNewLine(Strings.Get(136170), new ScanResult(Strings.Get(136396), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(131490)), Strings.Get(7006)))
                            addNewLine(Strings.Get(136552), new ScanResult(Strings.Get(133756), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(131916)), Strings.Get(7006)))
                            addNewLine(Strings.Get(136784), new ScanResult(Strings.Get(137008), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(132318)), Strings.Get(7006)))
                            addNewLine(Strings.Get(137170), new ScanResult(Strings.Get(137394), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(132720)), Strings.Get(7006)))
                            addNewLine(Strings.Get(137548), new ScanResult(Strings.Get(137774), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        if (object.Equals(getRegistryValue(Registry.LocalMachine, Strings.Get(128164), Strings.Get(133128)), Strings.Get(7006)))
                            addNewLine(Strings.Get(137930), new ScanResult(Strings.Get(138156), ScanResult.PathTypes.RegistryValue, 0), ref tbxReport, ref scanLinksCache);

                        // Scan the IE process PID opened files list
                        DiagnosticScan.scanPIDsFromFilePath(ProcessesUtils.getPIDsFromFilePath(InternetExplorer.getPath_iiExplore_IE()), areNormalized, ref tbxReport, ref scanLinksCache);
                    }
                }
                catch (Exception ex) { logException(Strings.Get(574), Strings.Get(127620), Strings.Get(138312), Strings.Get(6516), ex); }

                #endregion

                #region Mozilla Firefox

                // Failures in the Firefox part are caught here so that the Chrome and Edge parts
                // still run.
                try
                {
                    // The Firefox part is skipped entirely unless isMozilla_Firefox_Current
                    // returns true.
                    if (isMozilla_Firefox_Current())
                    {
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);
                        // Unlike the IE header, this header shows the value from
                        // Firefox.getVersion rather than a path.
                        addNewLine(String.Concat(Strings.Get(138340), Firefox.getVersion(), Strings.Get(128044)), null, ref tbxReport, ref scanLinksCache);
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);

                        // Three resource keys go to scanASEPResources for Firefox.
                        scanASEPResources(new List<string>() { Strings.Get(18558), Strings.Get(18596), Strings.Get(18526) }, areNormalized, ref tbxReport, ref scanLinksCache);

                        // Search plugins are listed one line each. The Count check means an empty
                        // list produces nothing.
                        List<Firefox.SearchPlugin> lsSearchScope = Firefox.getSearchPlugins();
                        if (lsSearchScope.Count > 0)
                            foreach (Firefox.SearchPlugin sp in lsSearchScope)
                            {
                                // A plugin with both Template and SearchForm empty has no URL to
                                // show or check, so it is skipped.
                                if (sp.Template.Length <= 0 && sp.SearchForm.Length <= 0)
                                    continue;

                                // The risk variables are declared per plugin, so a marker from one
                                // plugin never carries over to the next.
                                ScanObject.Risks r;
                                string sProvider = "", sProviderName = "", risk = String.Empty;

                                // Template is checked first, and SearchForm is consulted only when
                                // Template gives Blank. The marker is set if either URL matches.
                                // For example, if Template returns Blank and SearchForm matches,
                                // the marker is still added.
                                r = SignatureManager.getRisk_Provider(sp.Template, out sProvider, out sProviderName);
                                if (r == ScanObject.Risks.Blank)
                                    r = SignatureManager.getRisk_Provider(sp.SearchForm, out sProvider, out sProviderName);

                                if (r != ScanObject.Risks.Blank)
                                    risk = Strings.Get(127584);

                                // Eight parts: a label, the short name, a label, the plugin file
                                // path, a label, the URL, an optional default marker and the
                                // optional risk marker.
                                string[] concatStr = new string[8];

                                concatStr[0] = Strings.Get(138400);
                                concatStr[1] = sp.ShortName;
                                concatStr[2] = Strings.Get(128104);
                                concatStr[3] = sp.FilePath;
                                concatStr[4] = Strings.Get(128114);
                                // The URL shown prefers Template whenever it is non-empty and
                                // falls back to SearchForm. The URL displayed can differ from the
                                // one that produced the risk marker.
                                concatStr[5] = (sp.Template.Length > 0 ? sp.Template : sp.SearchForm);
                                concatStr[6] = (sp.IsDefault ? Strings.Get(128122) : "");
                                concatStr[7] = risk;

                                // The ScanResult points at the plugin's file path, not at its URL.
                                addNewLine(String.Concat(concatStr), new ScanResult(sp.FilePath, ScanResult.PathTypes.FilePath), ref tbxReport, ref scanLinksCache);
                            }

                        // The result of GetHomePageURL is cast to string. A value that is empty or
                        // only whitespace after Trim adds no line.
                        string hp_ini = (string)Firefox.GetHomePageURL();
                        if (hp_ini.Trim().Length > 0)
                        {
                            // concatStr1 stays empty unless the home page URL matches a risk, and
                            // then holds the marker appended after the URL.
                            string concatStr1 = "", rProvider = "", riskName = "";
                            ScanObject.Risks r = SignatureManager.getRisk_Provider(hp_ini, out rProvider, out riskName);

                            if (r != ScanObject.Risks.Blank)
                                concatStr1 = Strings.Get(127584);
                            // The home page line uses a lookup label that the Chrome and Edge home
                            // page lines also use, and stores the URL with the FFHomePage type.
                            addNewLine(String.Concat(Strings.Get(138434), hp_ini, concatStr1),
                                new ScanResult(hp_ini, ScanResult.PathTypes.FFHomePage), ref tbxReport, ref scanLinksCache);
                        }

                        // The preferences file path is built from Firefox.getPath_firefox and a
                        // lookup string. The File.Exists check keeps the reads below from running
                        // when the file is absent.
                        string prefjs = Path.Combine(Firefox.getPath_firefox(), Strings.Get(138458));

                        if (File.Exists(prefjs))
                        {
                            // The path is made absolute before being passed to each
                            // searchInfoInFile call below.
                            string fPath = Path.GetFullPath(prefjs);
                            // searchInfoInFile returns the value found for the requested setting.
                            // The Length check comes before Contains, so an empty result skips all
                            // proxy output.
                            string proxy_type = searchInfoInFile(fPath, Strings.Get(138478));
                            if (proxy_type.Length > 0 && proxy_type.Contains(Strings.Get(7708)))
                            {
                                // Only this value leads to the detailed host and port lines. The
                                // else-if branches below each write a single fixed line with a
                                // null ScanResult, and a value matching none of them writes
                                // nothing.
                                if (object.Equals(proxy_type, Strings.Get(7006)))
                                {
                                    string httpProxy = searchInfoInFile(fPath, Strings.Get(138518));
                                    // If TryParse fails the port stays 0. It is then printed as 0,
                                    // and the owning-file lookup below is skipped.
                                    int proxy_port = 0;
                                    int.TryParse(searchInfoInFile(fPath, Strings.Get(138558)), out proxy_port);
                                    string sslProxy = searchInfoInFile(fPath, Strings.Get(138608));
                                    int proxy_sslport = 0;
                                    int.TryParse(searchInfoInFile(fPath, Strings.Get(138646)), out proxy_sslport);

                                    // A proxy heading line is written first, followed by the HTTP
                                    // host and port line; both carry the ProxyFirefox type.
                                    addNewLine(Strings.Get(138694), new ScanResult("", ScanResult.PathTypes.ProxyFirefox), ref tbxReport, ref scanLinksCache);
                                    addNewLine(String.Concat(Strings.Get(138764), httpProxy, Strings.Get(107972), proxy_port.ToString()),
                                        new ScanResult(Strings.Get(138796), ScanResult.PathTypes.ProxyFirefox), ref tbxReport, ref scanLinksCache);

                                    // getFilePathFromPort maps a port to the file of the process
                                    // using it. An empty string means no match was found, and no
                                    // line is added.
                                    if (proxy_port > 0)
                                    {
                                        string ProxyFile = getFilePathFromPort(proxy_port);
                                        if (ProxyFile.Length > 0)
                                        {
                                            string netstat_detec = "";
                                            // The FileObject gets its ScanObject before scanFile
                                            // is called, because the detection name is read from
                                            // fo.ScanObject afterwards.
                                            FileObject fo = new FileObject(ProxyFile);
                                            fo.ScanObject = new ScanObject(fo.FilePath_Legacy);
                                            // When scanFile returns true, the detection name is
                                            // wrapped in markers if it is non-empty, and a generic
                                            // marker is used otherwise. If scanFile returns false,
                                            // isFileSuspicious decides whether the generic marker
                                            // is used. If neither applies, no marker is added.
                                            if (scanFile(fo, true))
                                                netstat_detec = (fo.ScanObject.DetectionName.Length > 0 ? String.Concat(Strings.Get(127818), fo.ScanObject.DetectionName, Strings.Get(127830)) : Strings.Get(127782));
                                            else if (isFileSuspicious(ProxyFile, false))
                                                netstat_detec = Strings.Get(127782);

                                            // The company name appears only when it is non-empty,
                                            // followed by just the file name. The ScanResult keeps
                                            // the full path so the entry still points at the exact
                                            // file.
                                            addNewLine(String.Concat(Strings.Get(138808), (fo.Company.Length > 0 ? String.Concat(Strings.Get(127862), fo.Company, Strings.Get(12762)) : ""), Path.GetFileName(fo.FilePath), netstat_detec),
                                                new ScanResult(fo.FilePath, ScanResult.PathTypes.FilePath), ref tbxReport, ref scanLinksCache);
                                        }
                                    }

                                    // The SSL host and port line is always written, even when the
                                    // SSL setting was empty and the port parsed as 0.
                                    addNewLine(String.Concat(Strings.Get(138826), sslProxy, Strings.Get(107972), proxy_sslport.ToString()),
                                        new ScanResult(Strings.Get(138856), ScanResult.PathTypes.ProxyFirefox), ref tbxReport, ref scanLinksCache);

                                    // The second lookup is skipped when the SSL port equals the
                                    // HTTP port, so the same process file is not reported twice.
                                    // For example, with both ports set to 8080, only one
                                    // owning-file line appears.
                                    if (proxy_sslport > 0 && proxy_sslport != proxy_port)
                                    {
                                        string ProxyFile = getFilePathFromPort(proxy_sslport);
                                        if (ProxyFile.Length > 0)
                                        {
                                            string netstat_detec = "";
                                            FileObject fo = new FileObject(ProxyFile);
                                            fo.ScanObject = new ScanObject(fo.FilePath_Legacy);
                                            if (scanFile(fo, true))
                                                netstat_detec = (fo.ScanObject.DetectionName.Length > 0 ? String.Concat(Strings.Get(127818), fo.ScanObject.DetectionName, Strings.Get(127830)) : Strings.Get(127782));
                                            else if (isFileSuspicious(ProxyFile, false))
                                                netstat_detec = Strings.Get(127782);

                                            addNewLine(String.Concat(Strings.Get(138826), (fo.Company.Length > 0 ? String.Concat(Strings.Get(127862), fo.Company, Strings.Get(12762)) : ""), Path.GetFileName(fo.FilePath), netstat_detec),
                                                new ScanResult(fo.FilePath, ScanResult.PathTypes.FilePath), ref tbxReport, ref scanLinksCache);
                                        }
                                    }
                                }
                                else if (object.Equals(proxy_type, Strings.Get(138866)))
                                    addNewLine(Strings.Get(138872), null, ref tbxReport, ref scanLinksCache);
                                else if (object.Equals(proxy_type, Strings.Get(138950)))
                                    addNewLine(Strings.Get(138956), null, ref tbxReport, ref scanLinksCache);
                                else if (object.Equals(proxy_type, Strings.Get(139026)))
                                    addNewLine(Strings.Get(139032), null, ref tbxReport, ref scanLinksCache);
                            }
                        }

                        // Scan the Firefox process PID opened files list
                        DiagnosticScan.scanPIDsFromFilePath(ProcessesUtils.getPIDsFromFilePath(Firefox.getPath_firefox()), areNormalized, ref tbxReport, ref scanLinksCache);
                    }
                }
                catch (Exception ex) { logException(Strings.Get(574), Strings.Get(127620), Strings.Get(138312), Strings.Get(6568), ex); }

                #endregion

                #region Google Chrome

                // Failures in the Chrome part are caught here so that the Edge part still runs.
                try
                {
                    // The Chrome part is skipped unless isGoogle_Chrome_Current returns true. Its
                    // header shows the path from Chrome.getPath_chrome.
                    if (isGoogle_Chrome_Current())
                    {
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);
                        addNewLine(String.Concat(Strings.Get(139100), Chrome.getPath_chrome(), Strings.Get(128044)), null, ref tbxReport, ref scanLinksCache);
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);

                        // Two resource keys go to scanASEPResources. The first key is used again
                        // below to collect extension manifest entries.
                        scanASEPResources(new List<string>() { Strings.Get(18436), Strings.Get(18484) }, areNormalized, ref tbxReport, ref scanLinksCache);

                        List<Chrome.SearchProvider> lsSearchScope = Chrome.getSearchProviders();
                        // There is no Count check here; an empty list simply leaves the loop
                        // without writing anything.
                        foreach (Chrome.SearchProvider sp in lsSearchScope)
                        {
                            // Providers whose search URL is empty or only whitespace are skipped.
                            if (sp.SearchURL.Trim().Length <= 0)
                                continue;

                            string risk = "", sProvider = "", sProviderName = "";
                            SignatureManager.getRisk_Provider(sp.SearchURL, out sProvider, out sProviderName);

                            // Eight parts: a label, the name, a label, the URL, a policy marker,
                            // an extension marker, the source wrapped in two lookup strings when
                            // it is non-empty, and the trailing risk text.
                            string[] concatStr = new string[8];

                            concatStr[0] = Strings.Get(139156);
                            concatStr[1] = sp.Name;
                            concatStr[2] = Strings.Get(128114);
                            concatStr[3] = sp.SearchURL;
                            concatStr[4] = (sp.IsPolicy ? Strings.Get(139194) : "");
                            concatStr[5] = (sp.IsExtension ? Strings.Get(139216) : "");
                            concatStr[6] = (sp.Source.Length > 0 ? String.Concat(Strings.Get(139244), sp.Source, Strings.Get(104222)) : "");
                            concatStr[7] = risk;

                            // The ScanResult is keyed by the provider name with the ChromeSearch
                            // type, not by the URL.
                            addNewLine(String.Concat(concatStr), new ScanResult(sp.Name, ScanResult.PathTypes.ChromeSearch), ref tbxReport, ref scanLinksCache);
                        }

                        // Each home page URL gets its own line and is stored with the
                        // ChromeHomepage type. Entries that are blank after Trim are skipped.
                        List<string> chromehomes = Chrome.getHomePageURLs();
                        if (chromehomes.Count > 0)
                        {
                            foreach (string url in chromehomes)
                            {
                                if (url.Trim().Length <= 0)
                                    continue;
                                string risk = "", rProvider = "", riskName = "";
                                SignatureManager.getRisk_Provider(url, out rProvider, out riskName);
                                addNewLine(String.Concat(Strings.Get(138434), url, risk),
                                    new ScanResult(url, ScanResult.PathTypes.ChromeHomepage), ref tbxReport, ref scanLinksCache);
                            }
                        }

                        // New tab entries are skipped only when the URL has zero length. Unlike
                        // the search and home page checks there is no Trim, so a URL of only
                        // spaces is still listed.
                        List<Chrome.NewTab> NewTabs = Chrome.getNewTabs();
                        foreach (Chrome.NewTab ct in NewTabs)
                        {
                            if (ct.URL.Length <= 0)
                                continue;
                            string risk = "", rProvider = "", riskName = "";
                            SignatureManager.getRisk_Provider(ct.URL, out rProvider, out riskName);

                            // Five parts: a label, the URL, an extension marker, the bracketed
                            // source when it is non-empty, and the risk text.
                            string[] concatStr = new string[5];
                            concatStr[0] = Strings.Get(139252);
                            concatStr[1] = ct.URL;
                            concatStr[2] = (ct.IsExtension ? Strings.Get(139216) : "");
                            concatStr[3] = (ct.Source.Length > 0 ? String.Concat(Strings.Get(139244), ct.Source, Strings.Get(104222)) : "");
                            concatStr[4] = risk;
                            addNewLine(String.Concat(concatStr), new ScanResult(ct.URL, ScanResult.PathTypes.ChromeNewTab), ref tbxReport, ref scanLinksCache);
                        }

                        // The list is filled through a ref argument, using the first Chrome
                        // resource key and an empty first argument. The null check that follows
                        // covers the callee replacing the list with null.
                        List<ASEPObject> maniftests = new List<ASEPObject>();
                        ASEPs.getASEPMatchingResourceObjects(String.Empty, Strings.Get(18436), ref maniftests);
                        if (maniftests != null && maniftests.Count > 0)
                        {
                            // Manifests are sorted into two lists: one for those defining a search
                            // URL and one for those overriding the new tab page. A manifest can
                            // land in both.
                            List<Chrome.Manifest> maini = new List<Chrome.Manifest>();
                            List<Chrome.Manifest> mains_newTab = new List<Chrome.Manifest>();

                            foreach (ASEPObject man in maniftests)
                            {
                                Chrome.Manifest main;

                                // Entries whose file no longer exists are skipped before parsing.
                                // A manifest that comes back null or not loaded is also skipped.
                                if (!File.Exists(man.FilePath))
                                    continue;

                                main = Chrome.getManifestObjInfo(man.FilePath);
                                if (main == null || !main.IsLoaded)
                                    continue;

                                // The tests use Length > 1 rather than > 0, so a one-character
                                // value counts as absent. For example, a search URL of "/" is
                                // ignored.
                                if (main.searchURL.Length > 1)
                                    maini.Add(main);

                                if (main.newTabOverride.Length > 1)
                                    mains_newTab.Add(main);
                            }

                            // Output starts only after every manifest has been read, so all
                            // extension search lines come before all new tab override lines.
                            if (maini.Count > 0)
                            {
                                foreach (Chrome.Manifest main in maini)
                                {
                                    string risk = "", rProvider = "", riskName = "";
                                    // Each extension search URL goes through the same risk lookup
                                    // as the other Chrome URLs before its line is built.
                                    SignatureManager.getRisk_Provider(main.searchURL, out rProvider, out riskName);

                                    // Five parts: a label, the extension name, a label, the search
                                    // URL and the risk text. The ScanResult stores the search URL
                                    // with the ChromeExtension type.
                                    string[] concatStr = new string[5];

                                    concatStr[0] = Strings.Get(139272);
                                    concatStr[1] = main.Name;
                                    concatStr[2] = Strings.Get(128114);
                                    concatStr[3] = main.searchURL;
                                    concatStr[4] = risk;

                                    addNewLine(String.Concat(concatStr), new ScanResult(main.searchURL, ScanResult.PathTypes.ChromeExtension), ref tbxReport, ref scanLinksCache);
                                }
                            }

                            if (mains_newTab.Count > 0)
                            {
                                foreach (Chrome.Manifest main in mains_newTab)
                                {
                                    // The new tab line shows the extension name and its override
                                    // URL.
                                    addNewLine(String.Concat(Strings.Get(139312), main.Name, Strings.Get(128114), main.newTabOverride), new ScanResult(main.searchURL, ScanResult.PathTypes.ChromeExtension), ref tbxReport, ref scanLinksCache);
                                }
                            }
                        }

                        // Lists every value under one HKLM key and skips null value names. Each
                        // remaining value is read as a string, and non-empty data produces a line
                        // with the data first and the value name second. The ScanResult path is a
                        // lookup prefix joined with the value name, and its third argument is an
                        // empty string.
                        foreach (string valueName in getRegistryValueNames(Registry.LocalMachine, Strings.Get(139352)))
                        {
                            if (valueName == null)
                                continue;
                            // The (string) cast throws for a value that is not a string. That ends
                            // the Chrome part through its catch, and the process-file scan below
                            // is not reached.
                            string lpstr_Info = (string)getRegistryValue(Registry.LocalMachine, Strings.Get(139352), valueName);
                            if (lpstr_Info.Length > 0)
                                addNewLine(String.Concat(Strings.Get(139470), lpstr_Info, Strings.Get(128114), valueName),
                                    new ScanResult(String.Concat(Strings.Get(139530), valueName), ScanResult.PathTypes.RegistryValue, ""), ref tbxReport, ref scanLinksCache);
                        }

                        // A second HKLM key is handled the same way and uses the same line label
                        // and ScanResult prefix as the first.
                        foreach (string valueName in getRegistryValueNames(Registry.LocalMachine, Strings.Get(139642)))
                        {
                            if (valueName == null)
                                continue;
                            string lpstr_Info = (string)getRegistryValue(Registry.LocalMachine, Strings.Get(139642), valueName);
                            if (lpstr_Info.Length > 0)
                                addNewLine(String.Concat(Strings.Get(139470), lpstr_Info, Strings.Get(128114), valueName),
                                    new ScanResult(String.Concat(Strings.Get(139530), valueName), ScanResult.PathTypes.RegistryValue, ""), ref tbxReport, ref scanLinksCache);
                        }

                        // Scan the Chrome process PID opened files list
                        DiagnosticScan.scanPIDsFromFilePath(ProcessesUtils.getPIDsFromFilePath(Chrome.getPath_chrome()), areNormalized, ref tbxReport, ref scanLinksCache);
                    }
                }
                catch (Exception ex) { logException(Strings.Get(574), Strings.Get(127620), Strings.Get(138312), Strings.Get(6586), ex); }

                #endregion

                #region Microsoft Edge

                // Failures in the Edge part are caught here and logged with their own last key.
                try
                {
                    // The Edge part runs only when isMicrosoft_Edge_Current returns true. Unlike
                    // the other browsers, it calls scanASEPResources for no resource keys.
                    if (isMicrosoft_Edge_Current())
                    {
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);
                        addNewLine(String.Concat(Strings.Get(139784), MicrosoftEdge.getPath_Edge(), Strings.Get(128044)), null, ref tbxReport, ref scanLinksCache);
                        addNewLine("", null, ref tbxReport, ref scanLinksCache);

                        // Null scopes and scopes whose URL is blank after Trim are skipped. There
                        // is no Count check, so an empty list writes nothing.
                        List<MicrosoftEdge.SearchScope> lsSearchScope = MicrosoftEdge.getSearchScopes();
                        foreach (MicrosoftEdge.SearchScope ss in lsSearchScope)
                        {
                            if (ss == null)
                                continue;
                            if (ss.URL.Trim().Length <= 0)
                                continue;

                            string risk = "", riskProvider = "", riskName = "";
                            SignatureManager.getRisk_Provider(ss.URL, out riskProvider, out riskName);

                            // Six parts: a label, the name or ID, a label, the URL, an optional
                            // default marker and the risk text.
                            string[] concatStr = new string[6];

                            concatStr[0] = Strings.Get(128072);
                            // When Name is empty the ID is shown instead, and the same fallback
                            // value keys the EdgeSearch ScanResult.
                            concatStr[1] = (ss.Name.Length > 0 ? ss.Name : ss.ID);
                            concatStr[2] = Strings.Get(128114);
                            concatStr[3] = ss.URL;
                            concatStr[4] = (ss.IsDefault ? Strings.Get(128122) : "");
                            concatStr[5] = risk;

                            addNewLine(String.Concat(concatStr), new ScanResult((ss.Name.Length > 0 ? ss.Name : ss.ID), ScanResult.PathTypes.EdgeSearch), ref tbxReport, ref scanLinksCache);
                        }

                        // Each non-blank home page from MicrosoftEdge.getHomePageURLs gets its own
                        // line with the EdgeHomepage type.
                        List<string> homediff = MicrosoftEdge.getHomePageURLs();
                        if (homediff.Count > 0)
                        {
                            foreach (string homepage in homediff)
                            {
                                if (homepage.Trim().Length <= 0)
                                    continue;
                                string risk = "", rProvider = "", riskName = "";
                                SignatureManager.getRisk_Provider(homepage, out rProvider, out riskName);
                                addNewLine(String.Concat(Strings.Get(138434), homepage, risk),
                                    new ScanResult(homepage, ScanResult.PathTypes.EdgeHomepage), ref tbxReport, ref scanLinksCache);
                            }
                        }

                        // A separate URL is read from HKCU. An empty result writes nothing, and a
                        // non-empty one is labelled with its own lookup string but stored with the
                        // same EdgeHomepage type.
                        string edge_hp = MicrosoftEdge.getURLFrom_registryHKCU();
                        if (edge_hp.Length > 0)
                        {
                            string risk = "", rProvider = "", riskName = "";
                            SignatureManager.getRisk_Provider(edge_hp, out rProvider, out riskName);
                            addNewLine(String.Concat(Strings.Get(139842), edge_hp, risk),
                                new ScanResult(edge_hp, ScanResult.PathTypes.EdgeHomepage), ref tbxReport, ref scanLinksCache);
                        }

                        // Scan the Edge process PID opened files list
                        DiagnosticScan.scanPIDsFromFilePath(ProcessesUtils.getPIDsFromFilePath(MicrosoftEdge.getPath_Edge()), areNormalized, ref tbxReport, ref scanLinksCache);
                    }
                }
                catch (Exception ex) { logException(Strings.Get(574), Strings.Get(127620), Strings.Get(138312), Strings.Get(6602), ex); }

                #endregion
            }
            catch (Exception ex) { logException(Strings.Get(574), Strings.Get(127620), Strings.Get(138312), Strings.Get(1138), ex); }
        }
    }
}
