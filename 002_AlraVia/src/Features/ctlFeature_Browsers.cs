using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.CommonControls;
using AlraVia.GUI;
using AlraVia.Managers;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Features
{
    /// <summary>
    /// The Browsers screen: a tab per installed web browser, each holding that browser's
    /// Browser control; a line saying so when none is installed.
    /// </summary>
    internal class ctlFeature_Browsers : UserControl
    {
        internal ctlFeature_Browsers()
        {
            BackColor = Color.White;
            List<WebBrowsers> browsers = GetInstalledBrowsers();
            if (browsers.Count == 0)
            {
                Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = ColorTable.ColorFaceOnWhiteMedium,
                    Text = LanguageManager.GetString("Browsers_NoneInstalled", "No supported web browser is installed.") });
                return;
            }
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (WebBrowsers browser in browsers)
            {
                TabPage page = new TabPage(BrowserManager.GetBrowserDisplayName(browser)) { BackColor = Color.White };
                page.Controls.Add(new Browser { WebBrowser = browser, Dock = DockStyle.Fill });
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
        }

        internal static List<WebBrowsers> GetInstalledBrowsers()
        {
            List<WebBrowsers> browsers = new List<WebBrowsers>();
            if (InternetExplorer.isInstalledInternetExplorer()) browsers.Add(WebBrowsers.InternetExplorer);
            if (Firefox.isInstalledMozillaFirefox()) browsers.Add(WebBrowsers.Firefox);
            if (Chrome.isInstalledGoogleChrome()) browsers.Add(WebBrowsers.Chrome);
            if (MicrosoftEdge.isInstalledMicrosoftEdge()) browsers.Add(WebBrowsers.MicrosoftEdge);
            return browsers;
        }
    }
}
