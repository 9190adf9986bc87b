/*
 * Removes browser search-provider entries whose names or URLs match a given text, then clears
 * several registry values. deleteSearchProvider reads up to two JSON preference files under the
 * local application data folder. It drops matching default-provider objects and extension URL
 * overrides, and writes a file back only when something in it was removed. Afterward it deletes
 * three values and resets a DWord to zero under two base keys, through deleteRegistryValue and
 * RepairRegistryValue. Each removal and each repair is reported to EventLogManager, while failures
 * go to LogManager and are not rethrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        internal sealed partial class Chrome
        {
            /// <summary>
            /// Returns true only if at least one JSON node was removed from a preferences file; the
            /// registry changes made at the end do not affect the result. The whole body sits
            /// inside one try, so callers get a logged failure instead of an exception.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool deleteSearchProvider(string match)
            {
                bool result = false;

                try
                {
                    // A null or empty match exits before any file or registry work, so the
                    // match.Length == 0 tests further down can never be true.
                    if (String.IsNullOrEmpty(match))
                        return false;

                    // Two candidate file paths, both under the local application data folder; each
                    // is handled on its own, and a path whose file does not exist is skipped.
                    List<string> profilePaths = new List<string>();
                    profilePaths.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + StringLookup.Strings.D75ygOBQH(120564));
                    profilePaths.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + StringLookup.Strings.D75ygOBQH(120604));

                    foreach (string profilePath in profilePaths)
                    {
                        try
                        {
                            if (System.IO.File.Exists(profilePath))
                            {
                                string preferences = FileSystemUtils.readFile(profilePath);

                                // An empty file is left untouched; the text is parsed only when
                                // there is content.
                                if (preferences.Length > 0)
                                {
                                    bool fileUpdated = false;
                                    // The parsed root is the single tree that all three removal
                                    // passes edit, and that same tree is serialized at the end, so
                                    // their changes add up before one write.
                                    JSONUtils.JSONNode root = (JSONUtils.JSONNode)JSONUtils.getRoot(preferences);
                                    // Each key level is checked for null before indexing further,
                                    // and this pass only runs when the provider value is a
                                    // non-empty string.
                                    if (root != null &&
                                        root[StringLookup.Strings.D75ygOBQH(421404)] != null &&
                                        root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421454)] != null &&
                                        ((string)(root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421454)] as JSONUtils.JSONNode).Get()).Length > 0)
                                    {
                                        string defaultProvider = ((string)(root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421454)] as JSONUtils.JSONNode).Get()).ToLower();
                                        // The second name falls back from one key to another and
                                        // finally to an empty string, so it is never null when the
                                        // match test reads its Length.
                                        string defaultProviderUIOne = (string)(root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421478)] != null
                                            ? (root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421478)] as JSONUtils.JSONNode).Get()
                                            : (root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421504)] != null
                                                ? (root[StringLookup.Strings.D75ygOBQH(421404)][StringLookup.Strings.D75ygOBQH(421504)] as JSONUtils.JSONNode).Get() : ""));

                                        // Matching is case-insensitive and runs both ways: match
                                        // "foo" hits a provider value "myfoo", and match "foobar"
                                        // hits a provider value "foo". Either the provider value
                                        // or the fallback name can trigger it.
                                        if (match.Length == 0 || (defaultProvider.Length > 0 && !String.IsNullOrEmpty(defaultProvider) && (defaultProvider.ToLower().Contains(match.ToLower()) || match.ToLower().Contains(defaultProvider.ToLower()))) || (defaultProviderUIOne.Length > 0 && !String.IsNullOrEmpty(defaultProviderUIOne) && (defaultProviderUIOne.ToLower().Contains(match.ToLower()) || match.ToLower().Contains(defaultProviderUIOne.ToLower()))))
                                        {
                                            // The whole parent object is removed from the root,
                                            // not just the provider value, so every sibling
                                            // setting under that key goes with it.
                                            root.RemoveNode(StringLookup.Strings.D75ygOBQH(421404));

                                            fileUpdated = true;
                                            // This removal, the nested removal and the override
                                            // removal below all set the return value.
                                            result = true;
                                            // The log entry carries the lowercased provider value
                                            // as it was found before removal.
                                            EventLogManager.EventLogEntryCreateActionCompleted(new EventLogManager.EventLog(StringLookup.Strings.D75ygOBQH(256128), defaultProvider, StringLookup.Strings.D75ygOBQH(6586), StringLookup.Strings.D75ygOBQH(255024), 0, 0, 0, 0, 0, 0, 0, ""));
                                        }
                                    }

                                    // The second pass checks a value nested two keys under the
                                    // root; like the first pass it needs a non-empty string there.
                                    if (root != null &&
                                        root[StringLookup.Strings.D75ygOBQH(420338)] != null &&
                                        root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)] != null &&
                                        root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)][StringLookup.Strings.D75ygOBQH(3610)] != null &&
                                        ((string)(root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)][StringLookup.Strings.D75ygOBQH(3610)] as JSONUtils.JSONNode).Get()).Length > 0)
                                    {
                                        // Unlike the first pass, this value is not lowercased
                                        // before logging; the comparison below lowers both sides
                                        // itself.
                                        string defaultProvider = (string)(root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)][StringLookup.Strings.D75ygOBQH(3610)] as JSONUtils.JSONNode).Get();
                                        string defaultProviderUIOne = (string)(root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)][StringLookup.Strings.D75ygOBQH(421504)] != null
                                            ? (root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)][StringLookup.Strings.D75ygOBQH(421504)] as JSONUtils.JSONNode).Get() : "");

                                        // Same two-way test as the first pass; for example, match
                                        // "foo" against value "FOO" matches because both are equal
                                        // after lowering.
                                        if (match.Length == 0 || (defaultProvider.Length > 0 && !String.IsNullOrEmpty(defaultProvider) && (defaultProvider.ToLower().Contains(match.ToLower()) || match.ToLower().Contains(defaultProvider.ToLower()))) || (defaultProviderUIOne.Length > 0 && !String.IsNullOrEmpty(defaultProviderUIOne) && (defaultProviderUIOne.ToLower().Contains(match.ToLower()) || match.ToLower().Contains(defaultProviderUIOne.ToLower()))))
                                        {
                                            (root[StringLookup.Strings.D75ygOBQH(420338)] as JSONUtils.JSONNode).RemoveNode(StringLookup.Strings.D75ygOBQH(420398));

                                            // This removal marks the file for saving, is logged
                                            // and sets the return value.
                                            fileUpdated = true;
                                            result = true;
                                            EventLogManager.EventLogEntryCreateActionCompleted(new EventLogManager.EventLog(StringLookup.Strings.D75ygOBQH(256128), defaultProvider, StringLookup.Strings.D75ygOBQH(6586), StringLookup.Strings.D75ygOBQH(255024), 0, 0, 0, 0, 0, 0, 0, ""));
                                        }
                                    }

                                    // Extension URL overrides are scanned only when the match has
                                    // three or more characters, so a one- or two-letter match
                                    // cannot remove overrides through the two-way substring test.
                                    if (match.Length > 2)
                                    {
                                        try
                                        {
                                            if (root != null &&
                                                root[StringLookup.Strings.D75ygOBQH(120630)] != null &&
                                                root[StringLookup.Strings.D75ygOBQH(120630)][StringLookup.Strings.D75ygOBQH(120654)] != null)
                                            {
                                                // Each child of the nested collection is examined in
                                                // turn; a removal acts on the child's own subtree,
                                                // not on the collection being walked.
                                                foreach (JSONUtils.JSONNode child in (root[StringLookup.Strings.D75ygOBQH(120630)][StringLookup.Strings.D75ygOBQH(120654)] as JSONUtils.JSONNode).Childs)
                                                {
                                                    // All four nested keys must exist; a child missing
                                                    // any of them is passed over without error.
                                                    if (child[StringLookup.Strings.D75ygOBQH(419970)] != null &&
                                                        child[StringLookup.Strings.D75ygOBQH(419970)][StringLookup.Strings.D75ygOBQH(419990)] != null &&
                                                        child[StringLookup.Strings.D75ygOBQH(419970)][StringLookup.Strings.D75ygOBQH(419990)][StringLookup.Strings.D75ygOBQH(421618)] != null &&
                                                        child[StringLookup.Strings.D75ygOBQH(419970)][StringLookup.Strings.D75ygOBQH(419990)][StringLookup.Strings.D75ygOBQH(421618)][StringLookup.Strings.D75ygOBQH(421454)] != null)
                                                    {
                                                        string urlOverride = (string)(child[StringLookup.Strings.D75ygOBQH(419970)][StringLookup.Strings.D75ygOBQH(419990)][StringLookup.Strings.D75ygOBQH(421618)][StringLookup.Strings.D75ygOBQH(421454)] as JSONUtils.JSONNode).Get();
                                                        // Override values of four characters or fewer are
                                                        // ignored; for example, a value of length 4 never
                                                        // reaches the comparison.
                                                        if (urlOverride.Length > 4 && !String.IsNullOrEmpty(urlOverride))
                                                        {
                                                            // Same two-way, case-insensitive containment as the
                                                            // provider passes: match "foo.test" and override
                                                            // "FOO" match because the match contains the lowered
                                                            // override.
                                                            if (urlOverride.ToLower().Contains(match.ToLower()) || match.ToLower().Contains(urlOverride.ToLower()))
                                                            {
                                                                // A failure removing one override is swallowed here
                                                                // so the loop moves on to the next child; since the
                                                                // flags are set after the removal, such a failure
                                                                // sets neither fileUpdated nor result.
                                                                try
                                                                {
                                                                    (child[StringLookup.Strings.D75ygOBQH(419970)] as JSONUtils.JSONNode).RemoveNode(StringLookup.Strings.D75ygOBQH(419990));

                                                                    fileUpdated = true;
                                                                    result = true;
                                                                    EventLogManager.EventLogEntryCreateActionCompleted(new EventLogManager.EventLog(StringLookup.Strings.D75ygOBQH(256128), urlOverride, StringLookup.Strings.D75ygOBQH(6586), StringLookup.Strings.D75ygOBQH(255024), 0, 0, 0, 0, 0, 0, 0, ""));
                                                                }
                                                                catch
                                                                { }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // Any other failure during the override scan is
                                            // logged, and the file can still be saved with the
                                            // provider removals made earlier.
                                            LogManager.logError(StringLookup.Strings.D75ygOBQH(574), StringLookup.Strings.D75ygOBQH(420074), StringLookup.Strings.D75ygOBQH(422420), StringLookup.Strings.D75ygOBQH(120686), e);
                                        }
                                    }

                                    // The file is rewritten only when at least one pass removed
                                    // something, so a file with no match is never written.
                                    if (fileUpdated)
                                    {
                                        // The edited tree is written back to the same path it was
                                        // read from.
                                        FileSystemUtils.writeFile(profilePath, root.ToString(), false);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one file is logged and the loop goes on with the next
                            // path.
                            LogManager.logError(StringLookup.Strings.D75ygOBQH(574), StringLookup.Strings.D75ygOBQH(420074), StringLookup.Strings.D75ygOBQH(422420), StringLookup.Strings.D75ygOBQH(120604), e);
                        }
                    }
                    // These registry steps run on every call with a non-empty match, whether or
                    // not any file matched, and their outcome is not folded into the return value.
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420122), StringLookup.Strings.D75ygOBQH(421746));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420122), StringLookup.Strings.D75ygOBQH(421876));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420122), StringLookup.Strings.D75ygOBQH(421810));
                    // After the three deletions under each base path, this value is reset to a
                    // DWord of zero, but only when RepairRegistryValue finds a non-empty string
                    // stored there.
                    RepairRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420122), StringLookup.Strings.D75ygOBQH(422464), 0, RegistryValueKind.DWord);
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421746));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421876));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421810));
                    RepairRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.LocalMachine, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(422464), 0, RegistryValueKind.DWord);
                    // The same three deletions and the DWord reset are repeated under CurrentUser,
                    // but only for the second base path.
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.CurrentUser, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421746));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.CurrentUser, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421876));
                    deleteRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.CurrentUser, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(421810));
                    RepairRegistryValue(StringLookup.Strings.D75ygOBQH(255024), Registry.CurrentUser, StringLookup.Strings.D75ygOBQH(420248), StringLookup.Strings.D75ygOBQH(422464), 0, RegistryValueKind.DWord);
                }
                catch (Exception e)
                {
                    // Logged without rethrowing; result keeps whatever the file passes set before
                    // the failure.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(574), StringLookup.Strings.D75ygOBQH(420074), StringLookup.Strings.D75ygOBQH(422420), StringLookup.Strings.D75ygOBQH(422524), e);
                }

                return result;
            }

            /// <summary>
            /// Reads one registry value and, if it holds a non-empty string, overwrites it with
            /// defaultValue of the given kind, logging the old content with eventString as the
            /// event text. Returns true once that overwrite has run without throwing. The
            /// parameters arrive as object and are cast inside, so a wrong type ends in the catch
            /// with a false result.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static bool RepairRegistryValue(object eventString, object rootKey, object basePath, object value, object defaultValue, RegistryValueKind valueKind)
            {
                bool result = false;

                try
                {
                    // If getContent returns a non-string object, this cast throws, the catch logs
                    // it and the method returns false without writing.
                    string replaceString = (string)RegistryUtils.getContent((RegistryKey)rootKey, (string)basePath, (string)value);
                    // A null or empty read leaves the registry unchanged and returns false.
                    if (!String.IsNullOrEmpty(replaceString))
                    {
                        if (replaceString.Length > 0)
                        {
                            // Writes defaultValue with the given kind to the same key path and
                            // value name that were read.
                            RegistryUtils.setContent((RegistryKey)rootKey, (string)basePath, (string)value, defaultValue, valueKind);

                            result = true;
                            // The old string content is logged, so the entry records what was
                            // replaced rather than the new value.
                            EventLogManager.EventLogEntryCreateActionCompleted(new EventLogManager.EventLog(StringLookup.Strings.D75ygOBQH(256128), replaceString, StringLookup.Strings.D75ygOBQH(6586), (string)eventString, 0, 0, 0, 0, 0, 0, 0, ""));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logged without rethrowing; result stays false if the failure came before it
                    // was set.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(574), StringLookup.Strings.D75ygOBQH(420074), StringLookup.Strings.D75ygOBQH(414664), StringLookup.Strings.D75ygOBQH(1138), e);
                }

                return result;
            }
        }
    }
}
