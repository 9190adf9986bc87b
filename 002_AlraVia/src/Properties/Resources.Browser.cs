using System.Drawing;

namespace AlraVia.Properties
{
    /// <summary>The Browser control's resources: its heading font and icon, loader and list images.</summary>
    internal partial class Resources
    {
        private static Font headerFont;

        internal static Font HeaderFont { get { return headerFont ?? (headerFont = new Font("Segoe UI", 12f, FontStyle.Bold)); } }

        internal static Bitmap HeaderIcon { get { return (Bitmap)ResourceManager.GetObject("HeaderIcon", resourceCulture); } }

        internal static Bitmap BlueLoader { get { return (Bitmap)ResourceManager.GetObject("BlueLoader", resourceCulture); } }

        internal static Image GetButtonImage() { return blue_check; }

        /// <summary>The tick drawn in a ticked box of the list.</summary>
        internal static Image GetListImage() { return AlraVia.GUI.Properties.Resources.check; }
    }
}
