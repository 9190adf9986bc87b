using System;
using System.Collections.Generic;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace Reason.rsEngine
{
    static partial class ScanManager
    {
        /// <summary>The signature providers whose own name a browser detection keeps.</summary>
        internal static class Provider
        {
            internal const string AUTO_EN = "AUTO_EN";
            internal const string AUTO_ES = "AUTO_ES";
        }

        // The browser settings that signatures name become detections of the scan (ScanManager.SignaturePaths.cs).
        static partial void scanBrowsers(ScanResults results)
        {
            foreach (ScanDetectionObject detection in scanBrowserObjects())
            {
                results.addDetection(ScanDetectionObject.DetectionBrowserObject.fromDetection(detection));
            }
        }

        public partial class ScanDetectionObject
        {
            public partial class DetectionBrowserObject
            {
                /// <summary>
                /// The path (and exclusion key) of a browser setting: browser|kind|id|provider|url,
                /// without the url when withoutURL.
                /// </summary>
                internal static string createPath(WebBrowsers browser, ObjectTypes objectType, string id, string provider, string url, bool withoutURL)
                {
                    return browserName(browser) + "|" + objectType + "|" + (id ?? "") + "|" + (provider ?? "") + (withoutURL ? "" : "|" + (url ?? ""));
                }

                /// <summary>The browser's name as the program shows and logs it, and as its paths hold it.</summary>
                internal static string browserName(WebBrowsers browser)
                {
                    switch (browser)
                    {
                        case WebBrowsers.Chrome: return "Google Chrome";
                        case WebBrowsers.Firefox: return "Mozilla Firefox";
                        case WebBrowsers.MicrosoftEdge: return "Microsoft Edge";
                        default: return "Internet Explorer";
                    }
                }

                /// <summary>The browser detection a scan found, with the facts its path holds.</summary>
                internal static DetectionBrowserObject fromDetection(ScanDetectionObject detection)
                {
                    string[] parts = detection.DetectionObjectPath.Split(new[] { '|' }, 5);
                    DetectionBrowserObject browserObject = new DetectionBrowserObject
                    {
                        id = detection.id,
                        DetectionName = detection.DetectionName.Trim().TrimStart('-', ' ', '('),
                        DetectionObjectPath = detection.DetectionObjectPath,
                        Risk = detection.Risk,
                        BrowserName = parts[0],
                        DisplayName = parts.Length > 3 ? parts[3] : "",
                        URL = parts.Length > 4 ? parts[4] : ""
                    };
                    ObjectTypes objectType;
                    if (parts.Length > 1 && Enum.TryParse(parts[1], out objectType)) browserObject.BrowserObjectType = objectType;
                    browserObject.DetectionObject = browserObject;
                    return browserObject;
                }
            }
        }
    }
}
