using System.Drawing;

namespace AlraVia.Managers
{
    /// <summary>
    /// The program's shared look: the system fonts its dialogs use, HTML texts wrapped in the
    /// colour they are shown in, and UI texts by key (from the language table).
    /// </summary>
    internal static partial class ResourceManager
    {
        private static Font systemFont;
        private static Font systemFontBold;

        internal static Font getSystemFont()
        {
            return systemFont ?? (systemFont = new Font("Segoe UI", 9f, FontStyle.Regular));
        }

        internal static Font getSystemFontBold()
        {
            return systemFontBold ?? (systemFontBold = new Font("Segoe UI", 9f, FontStyle.Bold));
        }

        /// <summary>The HTML in a body of the colour (an HTML colour) and the style sheet css.</summary>
        internal static string formatHTML(string html, string css, string color)
        {
            return "<html><head><style>" + css + "</style></head><body style=\"color:#" + color + "\">" + html + "</body></html>";
        }

        /// <summary>The UI text of the key; the key itself when the language table has none.</summary>
        internal static string GetString(object key)
        {
            return LanguageManager.GetString((string)key, (string)key);
        }
    }
}
