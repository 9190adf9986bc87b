using System.Collections.Generic;

namespace AlraVia
{
    /// <summary>
    /// What the background managers (RTP supplement, Unchecky) call on Program under their own
    /// names, pointed at the members that hold it, and the detection count that Home reads.
    /// </summary>
    static partial class Program
    {
        internal static bool isPathExcluded(object path, bool file) { return IsExcluded((string)path, file); }

        internal static bool isTrustedFile(object path, bool file) { return IsTrusted((string)path, file); }

        internal static bool isPathInGlobalList(object path, List<string> list, bool file) { return IsInList((string)path, list, file); }

        internal static bool dxN7b6y34D() { return IsMainThread; }

        /// <summary>The detections that raised an alert so far (AddToCounter's count).</summary>
        internal static int ThreatCount { get { return ParseInt(0, ReadSetting(EncodedStrings.Get(19392))); } }
    }
}
