using System.Drawing;

namespace AlraVia.Managers
{
    /// <summary>The feature screens' fonts, images by name and hidden UI strings.</summary>
    internal static partial class ResourceManager
    {
        internal static readonly Font rsHeader1Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Point);
        internal static readonly Font rsNormalFontSmallFont = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point);

        /// <summary>An image of the program's resources, null when it holds none of that name.</summary>
        internal static Image GetImage(object name)
        {
            return Properties.Resources.ResourceManager.GetObject((string)name) as Image;
        }

        /// <summary>A UI string of the string table the repository does not hold.</summary>
        internal static string UI(int id)
        {
            return Reason.rsEngine.StringLookup.Strings.Get(id);
        }

        internal static string FormatHTML(string html, string css, string color) { return formatHTML(html, css, color); }
    }
}
