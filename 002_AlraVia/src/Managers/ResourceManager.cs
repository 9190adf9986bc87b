using System.Drawing;
using Reason.rsEngine;

namespace AlraVia.Managers
{
    /// <summary>The screens' fonts, images by name, hidden UI strings and HTML wrapping.</summary>
    internal static class ResourceManager
    {
        internal static readonly Font rsHeader1Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Point);
        internal static readonly Font rsNormalFontSmallFont = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point);

        /// <summary>An image of the program's resources, null when it holds none of that name.</summary>
        internal static Image EcZ0TjJYKj(object name)
        {
            return Properties.Resources.ResourceManager.GetObject((string)name) as Image;
        }

        /// <summary>A UI string of the string table the repository does not hold.</summary>
        internal static string UI(int id)
        {
            return Reason.rsEngine.StringLookup.Strings.Get(id);
        }

        /// <summary>The HTML in the given text colour (hex), after the style sheet if any.</summary>
        internal static string FormatHTML(string html, string styleSheet, string colorHex)
        {
            return (styleSheet.Length > 0 ? "<style>" + styleSheet + "</style>" : "") + "<div style=\"color:#" + colorHex + "\">" + html + "</div>";
        }
    }
}
