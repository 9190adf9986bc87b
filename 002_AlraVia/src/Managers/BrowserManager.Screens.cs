using System;
using System.Collections.Generic;
using System.Linq;
using Reason.rsEngine;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Managers
{
    /// <summary>The browser reset around a removal on the results screen.</summary>
    internal static partial class BrowserManager
    {
        /// <summary>The browsers whose settings the detections name.</summary>
        internal static List<WebBrowsers> GetHijackedWebBrowsers(List<ScanManager.ScanDetectionObject> detections)
        {
            List<string> names = detections.OfType<ScanManager.ScanDetectionObject.DetectionBrowserObject>().Select(d => d.BrowserName).ToList();
            return new[] { WebBrowsers.InternetExplorer, WebBrowsers.Firefox, WebBrowsers.Chrome, WebBrowsers.MicrosoftEdge }
                .Where(b => names.Contains(GetBrowserDisplayName(b))).ToList();
        }

        /// <summary>After removing browser tampering, asks for a provider for those browsers and resets them to it.</summary>
        internal static void OpenResetWizard(List<ScanManager.ScanDetectionObject> detections)
        {
            List<WebBrowsers> browsers = GetHijackedWebBrowsers(detections);
            if (browsers.Count == 0)
                return;
            ResetBrowserProviders provider = PromptResetBrowserProvider(Program.ofrmMain, browsers, "", "", true, "", false);
            if (provider != ResetBrowserProviders.None && provider != ResetBrowserProviders.Cancel)
                ResetBrowsers(provider, browsers);
        }
    }
}
