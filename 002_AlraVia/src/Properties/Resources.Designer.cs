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
    internal partial class Resources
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

        internal static Bitmap blue_check { get { return (Bitmap)ResourceManager.GetObject("blue_check", resourceCulture); } }

        internal static Bitmap yellow_orange_round { get { return (Bitmap)ResourceManager.GetObject("yellow_orange_round", resourceCulture); } }

        internal static Bitmap red_round { get { return (Bitmap)ResourceManager.GetObject("red_round", resourceCulture); } }

        internal static Bitmap Logo { get { return (Bitmap)ResourceManager.GetObject("Logo", resourceCulture); } }

        internal static Bitmap IdleLight { get { return (Bitmap)ResourceManager.GetObject("IdleLight", resourceCulture); } }

        internal static Bitmap heading { get { return (Bitmap)ResourceManager.GetObject("heading", resourceCulture); } }

        internal static Bitmap info_image_large { get { return (Bitmap)ResourceManager.GetObject("info_image_large", resourceCulture); } }

        internal static Bitmap pizzasublogo { get { return (Bitmap)ResourceManager.GetObject("pizzasublogo", resourceCulture); } }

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

        internal static string SubscriptionRequiredMessage { get { return ResourceManager.GetString("SubscriptionRequiredMessage", resourceCulture); } }

        internal static string SubscriptionRequiredTitle { get { return ResourceManager.GetString("SubscriptionRequiredTitle", resourceCulture); } }

        internal static string PurchaseLinkName { get { return ResourceManager.GetString("PurchaseLinkName", resourceCulture); } }

        internal static string PurchaseLinkSource { get { return ResourceManager.GetString("PurchaseLinkSource", resourceCulture); } }

        internal static string Configuration { get { return ResourceManager.GetString("Configuration", resourceCulture); } }

        internal static string BALLOON_PROTECTION_ACTIVATED { get { return ResourceManager.GetString("BALLOON_PROTECTION_ACTIVATED", resourceCulture); } }

        internal static string BF_CORE_NOT_RUNNING_TEXT { get { return ResourceManager.GetString("BF_CORE_NOT_RUNNING_TEXT", resourceCulture); } }

        internal static string BF_CORE_NOT_RUNNING_TITLE { get { return ResourceManager.GetString("BF_CORE_NOT_RUNNING_TITLE", resourceCulture); } }

        internal static string ErrorDetailsPrefix { get { return ResourceManager.GetString("ErrorDetailsPrefix", resourceCulture); } }

        internal static string ErrorDetailsSuffix { get { return ResourceManager.GetString("ErrorDetailsSuffix", resourceCulture); } }

        internal static string AreYouSureDeactivateAlraVia { get { return ResourceManager.GetString("AreYouSureDeactivateAlraVia", resourceCulture); } }

        internal static string UAC_WINDOW_TITLE { get { return ResourceManager.GetString("UAC_WINDOW_TITLE", resourceCulture); } }
    }
}
