/*
 * Parses a browser extension manifest by plain string searching, not a JSON parser, and fills the
 * Manifest's fields from the text. The constructor reads the file once and keeps the raw text in
 * Content. It then removes line breaks and runs one section per field. Each section finds a key
 * pattern, cuts the text up to the next quote or closing bracket, and checks the result. Path
 * results are joined to the manifest's folder, and most are kept only when the file exists.
 * Sections from background scripts onward sit in their own try blocks, and IsLoaded is set at the
 * end from what was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        internal sealed partial class Chrome
        {
            internal sealed partial class Manifest
            {
                /// <summary>
                /// This constructor is the only place that fills the fields. A missing file or one
                /// of 20 characters or fewer sets nothing, so callers should check IsLoaded before
                /// relying on any value. An exception in the Name, Description, Version, icon or
                /// webURL sections reaches the outer catch, which skips every later section.
                /// </summary>
                public Manifest(string manifestpath)
                {
                    try
                    {
                        if (manifestpath.FileExists())
                        {
                            // File.ReadAllText returns the whole file as one string, so the size
                            // limit and every search below work on the full text at once.
                            var json = System.IO.File.ReadAllText(manifestpath);
                            // This tests the length of the file contents, so a near-empty file is
                            // skipped.
                            if (json.Length > 20)
                            {
                                // Content keeps the text as read, line breaks included, while
                                // every later search runs on the copy with line breaks removed.
                                Content = json;

                                #region Name

                                // With line breaks removed, a key and a value on separate lines
                                // become one run of text. Indentation spaces stay, so such a pair
                                // matches only if its remaining spacing fits one of the tried
                                // patterns.
                                json = json.Replace("\n", "").Replace("\r", "");
                                string val = string.Empty;
                                // pos1 marks where the matched key pattern starts and pos2 the
                                // closing quote or bracket. Every section reuses both variables,
                                // so each must set them afresh before reading them.
                                int pos1 = 0, pos2 = 0;

                                val = StringLookup.Strings.Get(422660);
                                // The text is lowercased only to find the key. The value is cut
                                // from json itself at the same index, so it keeps its original
                                // casing.
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                // The second looked-up pattern is tried only when the first is
                                // absent anywhere in the text.
                                if (pos1 < 0) { val = StringLookup.Strings.Get(422682); pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                // The test is greater than zero, so a match at index 0 counts as
                                // not found; a key always follows the manifest's opening brace, so
                                // a real match is never at 0.
                                if (pos1 > 0)
                                {
                                    // The value runs from just past the matched pattern to the
                                    // next quote character, so a value holding an escaped quote is
                                    // cut short there.
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        // Values of three characters or fewer are rejected, and so
                                        // are Chrome's __MSG_ localization placeholders; in either
                                        // case Name keeps whatever it held before.
                                        if (s.Length > 3 && !s.Contains("__MSG_"))
                                        {
                                            Name = s;
                                        }
                                        if (!string.IsNullOrEmpty(s) && s.StartsWith("\"") && s.EndsWith("\""))
                                        {
                                            s = manifestpath.FileParent().FileCombine(s.Replace("\"", "").Replace("_locales/en/", ""), s.Replace("\"", ""));
                                            if (s.Length == 0 || s.Contains("messages.json"))
                                                s = manifestpath.FileParent().FileCombine(s.Replace("\"", "").Replace("_locales/en/", ""), s.Replace("\"", "").Replace("_locales/en_US/", ""));
                                            if (s.Length > 0 && !s.Contains("messages.json")) { Name = s; }
                                        }
                                    }
                                }
                                #endregion

                                #region Description

                                // The literal pattern ends with the value's opening quote, so only
                                // a string value is matched. The fallback allows exactly one space
                                // after the colon.
                                val = "description\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "description\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        // Same rule as for the name: more than three characters
                                        // and no __MSG_ placeholder, otherwise Description is left
                                        // as it was.
                                        if (s.Length > 3 && !s.Contains("__MSG_"))
                                        {
                                            Description = s;
                                        }
                                        if (!string.IsNullOrEmpty(s) && s.StartsWith("\"") && s.EndsWith("\""))
                                        {
                                            s = manifestpath.FileParent().FileCombine(s.Replace("\"", "").Replace("_locales/en/", ""), s.Replace("\"", ""));
                                            if (s.Length == 0 || s.Contains("messages.json"))
                                                s = manifestpath.FileParent().FileCombine(s.Replace("\"", "").Replace("_locales/en/", ""), s.Replace("\"", "").Replace("_locales/en_US/", ""));
                                            if (s.Length > 0 && !s.Contains("messages.json")) { Description = s; }
                                        }
                                    }
                                }
                                #endregion

                                #region Version

                                // The pattern has no leading quote, so the first key ending in
                                // "version" that has a string value is the one read.
                                val = "version\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "version\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    // Example: in ..."version":"1.2.3",... the 10-character
                                    // pattern puts the value start 10 past pos1, and pos2 is the
                                    // quote after the 3, giving 1.2.3.
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        // Empty versions and placeholders are rejected and Version
                                        // keeps its default.
                                        if (s.Length > 0 && !s.Contains("__MSG_"))
                                        {
                                            Version = s;
                                        }
                                    }
                                }
                                #endregion

                                #region pathIcon16

                                // "16" must be the first key directly after the icons brace. A
                                // manifest that lists another size first yields no 16-pixel path.
                                val = "icons\":{\"16\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "icons\": {\"16\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        // Only values ending in .png, in any letter case, are
                                        // taken, so any other image type leaves pathIcon16 unset.
                                        if (s.ToLower().EndsWith(".png"))
                                        {
                                            // Doubled backslashes are collapsed first. The
                                            // relative path is then joined to
                                            // manifestpath.FilePath() with a backslash, and each
                                            // occurrence of the looked-up string is replaced by a
                                            // backslash.
                                            var f = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                            f = (manifestpath.FilePath() + @"\" + f).Replace(StringLookup.Strings.Get(120710), @"\");
                                            // The path is kept only if that file exists on disk at
                                            // the time the manifest is parsed.
                                            if (f.FileExists()) { pathIcon16 = f; }
                                        }
                                    }
                                }
                                #endregion

                                #region pathIcon48

                                // Matches the first "48" key with a string value, in any position.
                                val = "\"48\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "\"48\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        if (s.ToLower().EndsWith(".png"))
                                        {
                                            var f = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                            f = (manifestpath.FilePath() + @"\" + f).Replace(StringLookup.Strings.Get(120710), @"\");
                                            // As with the 16-pixel icon, a missing file leaves
                                            // pathIcon48 unset rather than holding a path that
                                            // does not resolve.
                                            if (f.FileExists()) { pathIcon48 = f; }
                                        }
                                    }
                                }
                                #endregion

                                #region pathIcon128

                                // Matches the first "128" key with a string value, in any position.
                                val = "\"128\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "\"128\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        if (s.ToLower().EndsWith(".png"))
                                        {
                                            var f = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                            f = (manifestpath.FilePath() + @"\" + f).Replace(StringLookup.Strings.Get(120710), @"\");
                                            if (f.FileExists()) { pathIcon128 = f; }
                                        }
                                    }
                                }
                                #endregion

                                #region webURL

                                val = "homepage_url\":\"";
                                pos1 = json.ToLower().IndexOf(val.ToLower());
                                if (pos1 < 0) { val = "homepage_url\": \""; pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                if (pos1 > 0)
                                {
                                    pos2 = json.IndexOf("\"", pos1 + val.Length);
                                    if (pos2 > pos1)
                                    {
                                        var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                        if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                        if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                        // A value with no "http" in it, in any case, leaves webURL
                                        // unset. Any value containing it anywhere is accepted
                                        // without further parsing.
                                        if (s.ToLower().Contains("http") && !s.Trim().Contains("\r"))
                                        {
                                            // Stored with quotes removed, doubled backslashes
                                            // collapsed and outer spaces trimmed.
                                            webURL = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                        }
                                    }
                                }
                                #endregion

                                #region pathsBackgroundScripts

                                // This section and each later one has its own try with an empty
                                // catch. An exception here drops only the background scripts, and
                                // parsing continues with the next section.
                                try
                                {
                                    // This is an exact-case match with no space or one space
                                    // after the colon.
                                    pos1 = json.IndexOf("\"background\":{");
                                    if (pos1 < 0) pos1 = json.IndexOf("\"background\": {");
                                    if (pos1 > 0)
                                    {
                                        // The search starts 14 characters on, which is the length
                                        // of the compact "background" pattern. The next marker must
                                        // then appear within 200 characters of the block start.
                                        pos2 = json.IndexOf(StringLookup.Strings.Get(423050), pos1 + 14);
                                        // A gap of 200 or more characters between the background
                                        // key and the looked-up marker is treated as no script
                                        // list at all.
                                        if ((pos2 > pos1) && (pos2 - pos1 < 200))
                                        {
                                            // The next looked-up marker, searched from three
                                            // characters past pos2, sets pos1. The list is read
                                            // from the character after it up to the next closing
                                            // bracket, so only one bracketed list is read and a
                                            // bracket inside a path ends it early.
                                            pos1 = json.IndexOf(StringLookup.Strings.Get(127374), pos2 + 3);
                                            if (pos1 > pos2)
                                            {
                                                pos2 = json.IndexOf("]", pos1 + 1);
                                                if (pos2 > pos1)
                                                {
                                                    // Example: a slice of "bg.js", "lib/a.js" splits on
                                                    // the comma into two entries. Each has its quotes
                                                    // removed and is trimmed, then joined to the
                                                    // manifest folder with a backslash.
                                                    var bgp = json.Substring(pos1 + 1, pos2 - (pos1 + 1));
                                                    string t = string.Empty;
                                                    // Both branches resolve paths the same way; the
                                                    // comma test only picks between one entry and many.
                                                    // The single-entry branch adds without a duplicate
                                                    // check.
                                                    if (bgp.Contains(","))
                                                    {
                                                        var arrayLocs = bgp.Split(',');
                                                        for (int i = 0; i < arrayLocs.Length; i++)
                                                        {
                                                            var s = arrayLocs[i];
                                                            if (s == null) continue;
                                                            t = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                            t = (manifestpath.FilePath() + @"\" + t).Replace(StringLookup.Strings.Get(120710), @"\");
                                                            // Entries whose file is missing are skipped, and so
                                                            // are entries already in the list, so the loop adds
                                                            // each existing path once, in the order listed.
                                                            if (!t.FileExists())
                                                                continue;

                                                            if (pathsBackgroundScripts.Contains(t))
                                                                continue;

                                                            pathsBackgroundScripts.Add(t);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        t = bgp.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                        t = (manifestpath.FilePath() + @"\" + t).Replace(StringLookup.Strings.Get(120710), @"\");
                                                        if (t.FileExists())
                                                            pathsBackgroundScripts.Add(t);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion

                                #region pathsContentScriptsJS
                                try
                                {
                                    // The key is matched in exact case with its leading quote. The
                                    // pattern ends at the colon, so any spacing after the colon is
                                    // allowed.
                                    pos1 = json.IndexOf("\"content_scripts\":");
                                    if (pos1 > 0)
                                    {
                                        // The search starts 18 characters on, the length of the
                                        // key pattern just matched. Unlike the background section,
                                        // no distance limit applies to the looked-up marker.
                                        pos2 = json.IndexOf(StringLookup.Strings.Get(423114), pos1 + 18);
                                        if (pos2 > pos1)
                                        {
                                            pos1 = json.IndexOf(StringLookup.Strings.Get(127374), pos2 + 3);
                                            if (pos1 > pos2)
                                            {
                                                // Only the first bracketed list after the marker is
                                                // read, so later entries in content_scripts are not
                                                // visited.
                                                pos2 = json.IndexOf("]", pos1 + 1);
                                                if (pos2 > pos1)
                                                {
                                                    // The slice is resolved exactly like the background
                                                    // scripts: split on commas, quotes removed, joined
                                                    // to the manifest folder, then existence and
                                                    // duplicate checks.
                                                    var ar = json.Substring(pos1 + 1, pos2 - (pos1 + 1));
                                                    if (ar.Contains(","))
                                                    {
                                                        var id = ar.Split(',');
                                                        for (int i = 0; i < id.Length; i++)
                                                        {
                                                            var y = id[i];
                                                            if (y == null) continue;
                                                            var s = y.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                            s = (manifestpath.FilePath() + @"\" + s).Replace(StringLookup.Strings.Get(120710), @"\");
                                                            if (!s.FileExists())
                                                                continue;

                                                            if (pathsContentScriptsJS.Contains(s))
                                                                continue;

                                                            pathsContentScriptsJS.Add(s);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A single entry is added if its file exists, with
                                                        // no duplicate check.
                                                        var s = ar.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                        s = (manifestpath.FilePath() + @"\" + s).Replace(StringLookup.Strings.Get(120710), @"\");
                                                        if (s.FileExists())
                                                            pathsContentScriptsJS.Add(s);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion

                                #region pathsWebAccessibleResourcesJS
                                try
                                {
                                    // The key is matched without its leading quote. The marker
                                    // search below starts three characters past the key's start,
                                    // which is still inside the key text.
                                    pos1 = json.IndexOf("web_accessible_resources\":");
                                    if (pos1 > 0)
                                    {
                                        // pos1 > 0 is the only test here, so the first looked-up
                                        // marker anywhere after the key is used, even beyond this
                                        // key's own value.
                                        pos1 = json.IndexOf(StringLookup.Strings.Get(127374), pos1 + 3);
                                        if (pos1 > 0)
                                        {
                                            pos2 = json.IndexOf("]", pos1 + 1);
                                            if (pos2 > pos1)
                                            {
                                                var ar = json.Substring(pos1 + 1, pos2 - (pos1 + 1));
                                                if (ar.Contains(","))
                                                {
                                                    var id = ar.Split(',');
                                                    for (int i = 0; i < id.Length; i++)
                                                    {
                                                        var y = id[i];
                                                        if (y == null) continue;
                                                        // Quotes are trimmed from both ends before the
                                                        // suffix test, so the suffix is compared against the
                                                        // bare entry.
                                                        var cc = y.Trim();
                                                        if (cc.StartsWith("\"")) { cc = cc.Remove(0, 1).Trim(); }
                                                        if (cc.EndsWith("\"")) { cc = cc.Remove(cc.Length - 1, 1).Trim(); }
                                                        // An entry is kept only when its lowercased text
                                                        // ends with a looked-up suffix. Unlike the script
                                                        // lists, entries are not checked on disk, so this
                                                        // list can hold paths that do not exist.
                                                        if (!cc.ToLower().EndsWith(StringLookup.Strings.Get(147866)))
                                                            continue;

                                                        var s = cc.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                        s = (manifestpath.FilePath() + @"\" + s).Replace(StringLookup.Strings.Get(120710), @"\");
                                                        if (pathsWebAccessibleResourcesJS.Contains(s))
                                                            continue;

                                                        pathsWebAccessibleResourcesJS.Add(s);
                                                    }
                                                }
                                                else
                                                {
                                                    // The single-entry branch applies the same quote
                                                    // trimming, suffix test and duplicate check as the
                                                    // loop.
                                                    var cc = ar.Trim();
                                                    if (cc.StartsWith("\"")) { cc = cc.Remove(0, 1).Trim(); }
                                                    if (cc.EndsWith("\"")) { cc = cc.Remove(cc.Length - 1, 1).Trim(); }
                                                    if (cc.ToLower().EndsWith(StringLookup.Strings.Get(147866)))
                                                    {
                                                        var s = cc.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                                        s = (manifestpath.FilePath() + @"\" + s).Replace(StringLookup.Strings.Get(120710), @"\");
                                                        if (!pathsWebAccessibleResourcesJS.Contains(s))
                                                            pathsWebAccessibleResourcesJS.Add(s);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion

                                #region Permissions

                                try
                                {
                                    // The pattern includes the leading quote, so keys merely
                                    // ending in "permissions" are not matched.
                                    pos1 = json.IndexOf("\"permissions\":");
                                    if (pos1 > 0)
                                    {
                                        // As with the accessible resources, the list starts at the
                                        // first looked-up marker after the key, and the next
                                        // closing bracket ends it.
                                        pos1 = json.IndexOf(StringLookup.Strings.Get(127374), pos1 + 3);
                                        if (pos1 > 0)
                                        {
                                            pos2 = json.IndexOf("]", pos1 + 1);
                                            if (pos2 > pos1)
                                            {
                                                // Example: a slice of "tabs", "storage" yields the
                                                // entries tabs and storage. Permissions are kept as
                                                // text and never resolved to paths.
                                                var ar = json.Substring(pos1 + 1, pos2 - (pos1 + 1));
                                                if (ar.Contains(","))
                                                {
                                                    var id = ar.Split(',');
                                                    for (int i = 0; i < id.Length; i++)
                                                    {
                                                        var y = id[i];
                                                        if (y == null) continue;
                                                        y = y.Trim();
                                                        if (y.StartsWith("\"")) { y = y.Remove(0, 1).Trim(); }
                                                        if (y.EndsWith("\"")) { y = y.Remove(y.Length - 1, 1).Trim(); }
                                                        // Each entry is trimmed and unquoted before this
                                                        // duplicate check, so "tabs" and tabs count as the
                                                        // same permission.
                                                        if (Permissions.Contains(y))
                                                            continue;

                                                        Permissions.Add(y);
                                                    }
                                                }
                                                else
                                                {
                                                    // An empty array adds no permission.
                                                    var y = ar.Trim();
                                                    if (y.StartsWith("\"")) { y = y.Remove(0, 1).Trim(); }
                                                    if (y.EndsWith("\"")) { y = y.Remove(y.Length - 1, 1).Trim(); }
                                                    if (y.Length > 0 && !Permissions.Contains(y))
                                                        Permissions.Add(y);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                #endregion

                                #region searchURL
                                try
                                {
                                    // A looked-up key pattern is tried first, with a looked-up
                                    // fallback. The value runs to the next quote and is stored
                                    // with no check on its form, replacing any earlier value.
                                    val = StringLookup.Strings.Get(423218);
                                    pos1 = json.ToLower().IndexOf(val.ToLower());
                                    if (pos1 < 0) { val = StringLookup.Strings.Get(423252); pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                    if (pos1 > 0)
                                    {
                                        pos2 = json.IndexOf("\"", pos1 + val.Length);
                                        if (pos2 > pos1)
                                        {
                                            var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                            if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                            if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                            searchURL = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion

                                #region newTabOverride
                                try
                                {
                                    // The whole section runs only when a looked-up marker occurs
                                    // at an index above zero; otherwise newTabOverride is left as
                                    // it was.
                                    if (json.IndexOf(StringLookup.Strings.Get(420588)) > 0)
                                    {
                                        val = StringLookup.Strings.Get(423284);
                                        pos1 = json.ToLower().IndexOf(val.ToLower());
                                        if (pos1 < 0) { val = StringLookup.Strings.Get(423310); pos1 = json.ToLower().IndexOf(val.ToLower()); }
                                        if (pos1 > 0)
                                        {
                                            pos2 = json.IndexOf("\"", pos1 + val.Length);
                                            if (pos2 > pos1)
                                            {
                                                var s = json.Substring(pos1 + val.Length, pos2 - (pos1 + val.Length)).Trim();
                                                if (s.StartsWith("\"")) { s = s.Remove(0, 1); }
                                                if (s.EndsWith("\"")) { s = s.Remove(s.Length - 1, 1); }
                                                // As with searchURL, the value is stored after quote
                                                // removal and backslash collapsing, with no check on
                                                // its form.
                                                newTabOverride = s.Replace("\"", "").Replace(@"\\", @"\").Trim();
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion

                                // IsLoaded needs a name longer than one character, a non-empty
                                // pathBackgroundPage, or at least one content or background
                                // script. Icons, version, permissions and URLs alone do not set
                                // it. pathBackgroundPage is not assigned in this constructor, so
                                // only the value it already holds counts.
                                if (Name.Length > 1 || pathBackgroundPage.Length > 0 || pathsContentScriptsJS.Count > 0 || pathsBackgroundScripts.Count > 0) IsLoaded = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception that escapes the sections above, such as a failed file
                        // read, is logged through SaveError with a looked-up label and not
                        // rethrown. The object is still built, holding whatever was set before the
                        // failure.
                        e.SaveError(StringLookup.Strings.Get(422642));
                    }
                }
            }
        }
    }
}
