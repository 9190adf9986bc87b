/*
 * Builds a plain-text report in an event handler and shows it in an info dialog. The report says
 * whether a browser is installed, gives any error text from that check, the operating system
 * version and the asset source, then lists the default hosts, binaries and IPs fetched for that
 * source.
 */
using ByteFence.BaseControls;
using AlraVia.Managers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    internal partial class frmMain : frmBase
    {


        private void RestoreAssets(object sender, EventArgs e)
        {
            string exp = "";
            // exp receives text from the check; non-empty text is reported as the reason assets
            // could not be taken from the installed browser.
            bool installed = BrowserManager.f769LH5aH3(out exp);

            StringBuilder message = new StringBuilder("");

            message.AppendLine("Browser installed: " + installed.ToString().ToLower());
            if (exp != null && exp.Length > 0)
            {
                message.AppendLine("Cannot get assets from browser already installed: " + exp);
            }
            message.AppendLine("");
            message.AppendLine("Operating system: " + Environment.OSVersion.ToString());
            message.AppendLine("Assets source: " + Others.Managers.WebBrowserManager.dbnconect().ToString());
            message.AppendLine("");

            List<string> hosts = new List<string>();
            List<string> binaries = new List<string>();
            List<string> ips = new List<string>();

            // The empty lists are replaced through the out parameters and may come back null,
            // hence the null checks below.
            WebBrowserUtils.getDefaultAssets(Others.Managers.WebBrowserManager.dbnconect(), out hosts, out binaries, out ips, true);

            message.AppendLine("\tReset applications default");
            if (hosts != null && hosts.Count > 0)
            {
                // Any entry containing "*." is tagged, e.g. "*.abc" prints as "*.abc (site)".
                foreach (string s in hosts) { message.AppendLine("\t\t" + s + (s.IndexOf("*.") >= 0 ? " (site)" : "")); }
            }

            message.AppendLine("\tReset binaries default");
            if (binaries != null && binaries.Count > 0)
            {
                foreach (string s in binaries) { message.AppendLine("\t\t" + s + (s.IndexOf("*.") >= 0 ? " (site)" : "")); }
            }

            message.AppendLine("\tReset ips default");
            if (ips != null && ips.Count > 0)
            {
                foreach (string s in ips) { message.AppendLine("\t\t" + s + (s.IndexOf("*.") >= 0 ? " (site)" : "")); }
            }

            // Only an OK button is offered and the dialog result is not used.
            ShowInfo(message.ToString(), "Restore assets?", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.None, false);
        }

    }
}
