using System.Globalization;

namespace Reason.rsEngine.StringLookup
{
    /// <summary>
    /// The string table of the hidden-string lookups. The program reads many of its strings
    /// (file names, registry paths, JSON keys, messages) from a table by number; that table is
    /// not part of this repository. Every lookup, under each of its names, comes here and gets
    /// a placeholder made from the number alone: the number as text, so distinct numbers stay
    /// distinct. It never returns the real text and decodes nothing.
    /// </summary>
    public static class Strings
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        public static string D75ygOBQH(int id)
        {
            return Get(id);
        }

        /// <summary>Lookups by name (the _lines._N, _class._N and CrypticStrings.* tables): the name as text.</summary>
        public static string Get(string id)
        {
            return id;
        }
    }
}
