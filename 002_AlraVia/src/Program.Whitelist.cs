/*
 * Decides which scan detections to drop as whitelisted and then processes what is left.
 * IsWhitelisted tests one file path in stages: file hash, cached signer name, manifest name or ID,
 * path patterns from the list, and finally a fixed set of path endings and fragments. It returns
 * true at the first stage that matches. RemoveWhitelistedDetections runs these checks, plus two
 * other predicates, over every file detection in a ScanResults. It matches browser detections by
 * URL and relabels the ones it keeps. ProcessLastScanResults fetches a result set, filters it, and
 * hands it on. DecodeString, ReadJsonValue and GetStoredValue are helpers that catch their own
 * errors, log them, and return a fallback string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Reason.rsEngine;
using Reason.rsEngine.ScanManager;
using Reason.rsEngine.Utilities;
using Reason.rsEngine.Utilities.JSONUtils;
using Reason.rsEngine.Utilities.WebBrowserUtils;
using AlraVia.Managers;

namespace AlraVia
{
    static partial class Program
    {
        /// <summary>
        /// Returns true when the path at objectPath matches the whitelist by any stage, and false
        /// when nothing matches. Each stage has its own try/catch, so a failure in one stage (an
        /// unreadable file, a null path whose ToLower throws) just moves on to the next. Input is
        /// lower-cased before List.Contains, which is case-sensitive, so whitelist entries only
        /// match if they are stored in lower case. The whitelist may be null: the list-based stages
        /// skip themselves, but the final fixed checks still run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static bool IsWhitelisted(object objectPath, List<string> whitelist, bool ignoreTrialRestriction)
        {
            try
            {
                // Starts empty so that, if hashing throws, the lookup below is simply skipped.
                string fileHash = "";
                try
                {
                    fileHash = FileSystemUtils.fileSHA1((string)objectPath);

                    // The hash is lower-cased before lookup, so a stored hash "AB12…" only matches
                    // if it was saved as "ab12…".
                    if (whitelist != null && whitelist.Contains(fileHash.ToLower()))
                    {
                        // Under this combined condition (hng0YPVmYe true, no override from the
                        // caller, Epj7qfwOyj Active, license mode RemovalTrial) a hash match
                        // returns false at once. No later stage is tried, so the file is reported
                        // as not whitelisted. Passing ignoreTrialRestriction = true turns this
                        // check off.
                        if (ConfigurationManager.hng0YPVmYe() && !ignoreTrialRestriction && Epj7qfwOyj() == SubscriptionManager.SubscriptionStatuses.Active && ConfigurationManager.DT69MMijhF() == ConfigurationManager.LicenseModes.RemovalTrial) { return false; }
                        return true;
                    }
                }
                catch
                {

                }

                string signerName = "";
                string manifestName;
                string manifestId;

                try
                {
                    // DetectionObjectSigners caches signer names by lower-cased path, so each
                    // file's signature is read only once across calls. Paths that differ only in
                    // case share one entry.
                    if (DetectionObjectSigners.ContainsKey(((string)objectPath).ToLower()))
                    {
                        signerName = DetectionObjectSigners[((string)objectPath).ToLower()];
                    }
                    else
                    {
                        // An empty result is cached as well, so unsigned files are not checked
                        // again on later calls.
                        signerName = FileSystemUtils.getSignerName((string)objectPath);
                        // Only the insert is guarded by _DetectionObjectSignersLock, which is
                        // shared with other writers of this dictionary.
                        lock (_DetectionObjectSignersLock)
                        {
                            DetectionObjectSigners.Add(((string)objectPath).ToLower(), signerName);
                        }
                    }

                    // The length check stops an unsigned file (empty signer) from matching an
                    // empty string that may be in the whitelist.
                    if (signerName.Length > 0 && whitelist != null && whitelist.Contains(signerName.ToLower()))
                    {
                        // Same trial condition as the hash stage: a signer match under it ends the
                        // method with false.
                        if (ConfigurationManager.hng0YPVmYe() && !ignoreTrialRestriction && Epj7qfwOyj() == SubscriptionManager.SubscriptionStatuses.Active && ConfigurationManager.DT69MMijhF() == ConfigurationManager.LicenseModes.RemovalTrial) { return false; }
                        return true;
                    }
                }
                catch
                {

                }

                try
                {
                    // The manifest stage runs only for paths with one specific ending, and only
                    // when the whitelist has entries. Unlike the hash and signer stages, it does
                    // not apply the trial condition.
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(1444)) && whitelist != null && whitelist.Count > 0)
                    {
                        manifestName = Chrome.getManifestName((string)objectPath);

                        // Names of zero or one character are ignored so that an empty or
                        // one-letter name cannot match a short entry.
                        if (manifestName.Length > 1 && whitelist.Contains(manifestName.ToLower()))
                        {
                            return true;
                        }

                        manifestId = Chrome.getManifestID((string)objectPath);

                        // IDs of ten characters or fewer are treated as unusable, so both the
                        // direct and the prefixed ID lookups are skipped for them.
                        if (manifestId.Length > 10)
                        {
                            if (whitelist.Contains(manifestId.ToLower()))
                            {
                                return true;
                            }

                            foreach (string entry in whitelist)
                            {
                                // Entries with this prefix carry an ID wrapped in extra text. The
                                // entry is lower-cased and both marker strings are removed before
                                // the comparison. For example, an entry made of prefix + ID +
                                // marker equals manifestId once both are removed. The StartsWith
                                // test is on the entry as stored, so its case must match exactly.
                                if (entry.StartsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154828)) && entry.ToLower().Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154828), "").Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(134062), "").Equals(manifestId.ToLower()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    // Path-pattern stage: entries that start with the marker also stripped in the
                    // manifest stage are used as substrings of the path.
                    if (whitelist != null && whitelist.Count > 0)
                    {
                        foreach (string pattern in whitelist)
                        {
                            // The pattern, marker included, is searched for anywhere in the
                            // lower-cased path, so the marker has to appear in the path as well.
                            // Contains with an empty remainder would match any path that contains
                            // the marker.
                            if (pattern.StartsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(134062)) && ((string)objectPath).ToLower().Contains(pattern.ToLower()))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The fixed checks below do not read the whitelist, so they whitelist matching
                    // paths even when the list is null or empty. They also ignore the trial
                    // condition. This first group matches on how the lower-cased path ends.
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154856)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154912)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(154974)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155036)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155096)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155156)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155196)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155228)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155260)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155294)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155320)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155352)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155382)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155412)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155440)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155470)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155504)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155534)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155566)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155604)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().EndsWith(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155634)))
                    {
                        return true;
                    }
                    // From here on the checks match a fixed fragment anywhere in the lower-cased
                    // path, not just at its end.
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155660)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155754)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155848)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(155942)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156036)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156130)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156224)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156318)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156412)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156506)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156600)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156694)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156788)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156882)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(156976)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157070)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157164)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157258)))
                    {
                        return true;
                    }
                    if (((string)objectPath).ToLower().Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157352)))
                    {
                        return true;
                    }
                }
                catch
                {

                }
            }
            catch
            {

            }
            // Reached when no stage matched or every stage threw.
            return false;
        }

        /// <summary>
        /// Decodes encoded two characters at a time, and each pair adds one piece to the output. If
        /// the first character is 'z', the value is 178 minus the second. If it is '0', the second
        /// character is appended as it is. If it is any other non-digit, the value is first minus
        /// second. If it is a digit d, the value is 156 + 25·d minus the second; for d = 2 and a
        /// second character with code 100, that is 156 + 50 − 100 = 106.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private static string DecodeString(object encoded)
        {
            char currentChar;
            char nextChar;
            int digit;
            bool isDigit;

            int index;
            string decoded = "";
            try
            {
                // The index steps by 2 because each output piece uses one pair of input
                // characters.
                for (index = 0; index < K0ONyWsfYUnx21dc8bJ7(encoded); index += 2)
                {
                    currentChar = KtdSujsVQP9MBILnV3Xo(encoded, index);
                    nextChar = KtdSujsVQP9MBILnV3Xo(encoded, index + 1);

                    // The 'z' test runs before the digit parse, and '0' is handled on its own
                    // before the parse as well. So a leading '0' never reaches the digit formula,
                    // which would otherwise give 156 − second.
                    if (currentChar == 'z')
                    {
                        decoded = (string)Xk6SbMsO2JBirmTS0mUX(decoded, dopX6dsKxkaxZ11QSlwN(178 - nextChar));

                        continue;
                    }
                    if (currentChar == '0')
                    {
                        decoded = (string)HI1hSgsVzQDBDFpHnUAD(decoded, nextChar);

                        continue;
                    }
                    digit = 0;
                    // TryParse on the one-character string picks the digit formula only for
                    // characters that parse as an integer.
                    isDigit = int.TryParse((string)Gy7NXMsKsWKYuse2xYbB((object)currentChar), out digit);

                    if (!isDigit)
                    {
                        decoded = (string)Xk6SbMsO2JBirmTS0mUX(decoded, dopX6dsKxkaxZ11QSlwN(currentChar - nextChar));

                        continue;
                    }

                    decoded = (string)Xk6SbMsO2JBirmTS0mUX(decoded, dopX6dsKxkaxZ11QSlwN(156 + 25 * digit - nextChar));
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a read past the end of the input, is logged, and the text
                // built so far is still returned below.
                hQt5hOsfrWwlGMQIimFm(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157446), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }
            return decoded;
        }

        /// <summary>
        /// Reads text from source through EM7gBvsKf7AdCr1TF0V3 and turns it into a JSONNode. It
        /// then returns the string value stored under one fixed key. On any failure it logs and
        /// returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private static string ReadJsonValue(object source)
        {
            JSONNode jsonNode = null;

            try
            {
                string content = (string)EM7gBvsKf7AdCr1TF0V3(source);

                jsonNode = (JSONNode)c9OlACsKOPnJEaYCnQ9e(content);

                // The key lookup and the string conversion go through helpers, so the result
                // depends on how they handle a missing key.
                return (string)hA6QoqsKVon2Z1T94ZWA(Lb2RTbsKiFpNqkkNHX5k(jsonNode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157472)));
            }
            catch (Exception ex)
            {
                hQt5hOsfrWwlGMQIimFm(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157484), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }

            return "";
        }

        /// <summary>
        /// Loads a stored string through two helpers. It returns the value after one more transform
        /// only when the loaded string is non-empty. Otherwise, or on error, it returns an empty
        /// string. Its error log uses the same message argument as ReadJsonValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static string GetStoredValue()
        {
            try
            {
                string storedData = (string)NQIsVFsVj4egtCbodfJo(MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132792)));

                // Empty stored data is not transformed and falls through to the empty return.
                if (K0ONyWsfYUnx21dc8bJ7(storedData) > 0)
                {
                    return (string)uAki4fsKKoI5ZhbtJ28y(storedData);
                }
            }
            catch (Exception ex)
            {
                hQt5hOsfrWwlGMQIimFm(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157484), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }
            return "";
        }

        /// <summary>
        /// Filters whitelisted entries out of results.ScanDetectionObjects in place and returns how
        /// many were removed. Matches are collected first and removed after the loop, because
        /// removing during the indexed loop would shift later items down and skip them. Errors on
        /// one detection are swallowed so the rest are still checked. Returns 0 when
        /// djnbGgsKyiVRCF8QYhIu is false or the list is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static int RemoveWhitelistedDetections(ref ScanResults results)
        {
            int removedCount = 0;
            try
            {
                // When this gate is false nothing is filtered and the results are left unchanged.
                if (!djnbGgsKyiVRCF8QYhIu())
                {
                    return removedCount;
                }

                if (results.ScanDetectionObjects != null && DAOGw4sK29OLc0QeTuos(results.ScanDetectionObjects) > 0)
                {

                    // The whitelist is fetched once and shared by every detection in the loop.
                    List<string> whitelist = GlobalLists.getGlobalLists(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(35866));
                    List<ScanDetectionObject> whitelistedObjects = new List<ScanDetectionObject>();

                    for (int i = 0; i < DAOGw4sK29OLc0QeTuos(results.ScanDetectionObjects); i++)
                    {
                        try
                        {
                            if (results.ScanDetectionObjects[i].ObjectType == ScanDetectionObject.ObjectTypes.File)
                            {
                                // File detections are kept aside if any of the three predicates
                                // matches. The trial restriction is not ignored here (false is
                                // passed).
                                if (W4uwFXsOByrqNfVV6dKc(results.ScanDetectionObjects[i].DetectionObjectPath, false) || twmf7rsOq48oaejYElOD(results.ScanDetectionObjects[i].DetectionObjectPath, false) || IsWhitelisted(results.ScanDetectionObjects[i].DetectionObjectPath, whitelist, false))
                                {
                                    whitelistedObjects.Add(results.ScanDetectionObjects[i]);
                                }
                                else
                                {
                                    try
                                    {
                                        // File detections that stay, and whose risk is Positive or
                                        // Foundation, may get their name rewritten when
                                        // DVbpchsV3lTHRM8nqj5J matches it against a fixed string.
                                        if ((results.ScanDetectionObjects[i].Risk == ScanObject.Risks.Positive || results.ScanDetectionObjects[i].Risk == ScanObject.Risks.Foundation) && DVbpchsV3lTHRM8nqj5J(results.ScanDetectionObjects[i].DetectionName, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4808)))
                                        {
                                            results.ScanDetectionObjects[i].DetectionName = (string)MhTrKWsO6qWxrqfm3MhH(results.ScanDetectionObjects[i].DetectionName, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4808), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4820));
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else if (results.ScanDetectionObjects[i].ObjectType == ScanDetectionObject.ObjectTypes.Browser)
                            {
                                ScanDetectionObject.DetectionBrowserObject browserObject = null;

                                try
                                {
                                    // If the conversion fails, browserObject stays null and the
                                    // detection is still handled by the relabelling below.
                                    browserObject = (ScanDetectionObject.DetectionBrowserObject)jUd1uWsKWAvUu7nNavsB(results.ScanDetectionObjects[i]);
                                }
                                catch
                                {

                                }

                                // URL checks run only when there is a browser object with a
                                // non-empty URL. Without one, the detection cannot be whitelisted
                                // here.
                                if (browserObject != null && K0ONyWsfYUnx21dc8bJ7(browserObject.URL) > 0)
                                {

                                    // A browser detection is whitelisted if the URL passes
                                    // fKu0Y4sVdbMagGQmxQFc, or if either of two values derived
                                    // through pUyTQDsVRFHLBTTrdhRy is in the whitelist. The
                                    // continue skips the relabelling for it.
                                    if (fKu0Y4sVdbMagGQmxQFc(browserObject.URL) || whitelist.Contains((string)pUyTQDsVRFHLBTTrdhRy(browserObject.URL)) || whitelist.Contains((string)pUyTQDsVRFHLBTTrdhRy(VubK9UsKHaEGvg3sUixw(browserObject))))
                                    {
                                        whitelistedObjects.Add(results.ScanDetectionObjects[i]);

                                        continue;
                                    }
                                }
                                // Every browser detection not whitelisted above is forced to
                                // Positive risk, whatever it was before.
                                results.ScanDetectionObjects[i].Risk = ScanObject.Risks.Positive;

                                if (browserObject != null)
                                {
                                    // The name is rebuilt from five parts: three fixed strings
                                    // around two values taken from browserObject.
                                    results.ScanDetectionObjects[i].DetectionName = (string)V8iAwmsKNR8RV3BimMiA(new string[] { X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157506), (string)MQYrKMsKA3nWj7aaWVV9(browserObject), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157526), (string)SlKyqEsKEjy8CryypGei(browserObject), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(1492) });
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Removal happens only after the loop, so list indices stay stable while
                    // scanning.
                    if (DAOGw4sK29OLc0QeTuos(whitelistedObjects) > 0)
                    {
                        foreach (ScanDetectionObject detectionObject in whitelistedObjects)
                        {
                            try
                            {
                                results.ScanDetectionObjects.Remove(detectionObject);
                                // The count rises only when Remove does not throw, so the return
                                // value counts removals that went through.
                                removedCount++;
                            }
                            catch
                            {
                            }
                        }
                    }
                }

            }
            catch
            {

            }

            return removedCount;
        }

        /// <summary>
        /// Fetches a ScanResults through hZLrsIsKv2I7GDfarwUV and filters out whitelisted
        /// detections. It then passes the results to j8yb7ysKmvWv9611H7mU and returns that call's
        /// result. It returns 0 when no results come back or an error is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static int ProcessLastScanResults()
        {
            int processedCount = 0;

            try
            {
                ScanResults scanResults = (ScanResults)hZLrsIsKv2I7GDfarwUV(false, false);

                if (scanResults != null)
                {
                    // The filter must run before the results are handed on, so whitelisted items
                    // are never processed. Its removal count is not used.
                    RemoveWhitelistedDetections(ref scanResults);
                    processedCount = j8yb7ysKmvWv9611H7mU(scanResults);
                }
            }

            catch (Exception ex)
            {
                hQt5hOsfrWwlGMQIimFm(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157548), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }
            return processedCount;
        }
    }
}
