using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace AlraVia.Properties
{
    /// <summary>
    /// The program's one resource class. Its images and icons are blank placeholders
    /// (src/Resources) and its strings are short plain texts, all in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("AlraVia.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Logo { get { return (Bitmap)ResourceManager.GetObject("Logo", resourceCulture); } }

        internal static Bitmap IdleLight { get { return (Bitmap)ResourceManager.GetObject("IdleLight", resourceCulture); } }

        internal static Bitmap icon_yellow_alert { get { return (Bitmap)ResourceManager.GetObject("icon_yellow_alert", resourceCulture); } }

        internal static Bitmap scanBtn { get { return (Bitmap)ResourceManager.GetObject("scanBtn", resourceCulture); } }

        internal static Bitmap icon_lg_2 { get { return (Bitmap)ResourceManager.GetObject("icon_lg_2", resourceCulture); } }

        internal static Bitmap progress { get { return (Bitmap)ResourceManager.GetObject("progress", resourceCulture); } }

        internal static Icon icon_16 { get { return (Icon)ResourceManager.GetObject("icon_16", resourceCulture); } }

        internal static Icon icon_16_dis { get { return (Icon)ResourceManager.GetObject("icon_16_dis", resourceCulture); } }

        internal static Icon icon_16_ntf { get { return (Icon)ResourceManager.GetObject("icon_16_ntf", resourceCulture); } }

        internal static string SystemTray_Menu_Protection { get { return ResourceManager.GetString("SystemTray_Menu_Protection", resourceCulture); } }

        internal static string SystemTray_Menu_Protection_Active { get { return ResourceManager.GetString("SystemTray_Menu_Protection_Active", resourceCulture); } }

        internal static string SystemTray_Menu_Protection_Disabled { get { return ResourceManager.GetString("SystemTray_Menu_Protection_Disabled", resourceCulture); } }

        internal static string SystemTray_Menu_Scan { get { return ResourceManager.GetString("SystemTray_Menu_Scan", resourceCulture); } }

        internal static string SystemTray_Menu_Scan_Protection_Disabled { get { return ResourceManager.GetString("SystemTray_Menu_Scan_Protection_Disabled", resourceCulture); } }

        internal static string Mbox_CloseApp_Text { get { return ResourceManager.GetString("Mbox_CloseApp_Text", resourceCulture); } }

        internal static string Mbox_CloseApp_Title { get { return ResourceManager.GetString("Mbox_CloseApp_Title", resourceCulture); } }
    }
}
