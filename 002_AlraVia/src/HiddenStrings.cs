// The string-table lookups of the program's files under their other spellings, each a forwarding
// line to the one table (Reason.rsEngine.StringLookup.Strings), which returns a placeholder made
// from the id alone.
namespace X4vckRISblwYfhcLu1
{
    internal static class yMs8kGHnxK8u8PsnAJ
    {
        internal static string VaIJlV3URr(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
    }
}

namespace AlraVia
{
    internal static class EncodedStrings
    {
        internal static string Get(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
    }

    internal sealed class StringDecoder
    {
        internal static readonly StringDecoder Instance = new StringDecoder();

        internal string Get(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
    }

    internal static class rsLicence
    {
        internal static string Temp_3 { get { return Reason.rsEngine.StringLookup.Strings.Get(3); } }
        internal static string Temp_6 { get { return Reason.rsEngine.StringLookup.Strings.Get(6); } }
        internal static string Temp_7 { get { return Reason.rsEngine.StringLookup.Strings.Get(7); } }
        internal static string Temp_8 { get { return Reason.rsEngine.StringLookup.Strings.Get(8); } }
        internal static string Temp_13 { get { return Reason.rsEngine.StringLookup.Strings.Get(13); } }
        internal static string Temp_30 { get { return Reason.rsEngine.StringLookup.Strings.Get(30); } }
        internal static string Temp_31 { get { return Reason.rsEngine.StringLookup.Strings.Get(31); } }
        internal static string Temp_47 { get { return Reason.rsEngine.StringLookup.Strings.Get(47); } }
        internal static string Temp_62 { get { return Reason.rsEngine.StringLookup.Strings.Get(62); } }
        internal static string Temp_75 { get { return Reason.rsEngine.StringLookup.Strings.Get(75); } }
        internal static string Temp_92 { get { return Reason.rsEngine.StringLookup.Strings.Get(92); } }
        internal static string Temp_132 { get { return Reason.rsEngine.StringLookup.Strings.Get(132); } }
        internal static string Temp_400 { get { return Reason.rsEngine.StringLookup.Strings.Get(400); } }
        internal static string Temp_537 { get { return Reason.rsEngine.StringLookup.Strings.Get(537); } }
        internal static string Temp_971 { get { return Reason.rsEngine.StringLookup.Strings.Get(971); } }
        internal static string Temp_1014 { get { return Reason.rsEngine.StringLookup.Strings.Get(1014); } }
        internal static string Temp_1033 { get { return Reason.rsEngine.StringLookup.Strings.Get(1033); } }
        internal static string Temp_1237 { get { return Reason.rsEngine.StringLookup.Strings.Get(1237); } }
        internal static string Temp_1390 { get { return Reason.rsEngine.StringLookup.Strings.Get(1390); } }
        internal static string Temp_2247 { get { return Reason.rsEngine.StringLookup.Strings.Get(2247); } }
        internal static string Temp_2407 { get { return Reason.rsEngine.StringLookup.Strings.Get(2407); } }
    }
}
