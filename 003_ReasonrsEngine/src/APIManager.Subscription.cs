using System;
using System.Net;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The part of the API client the subscription manager calls: the proxy choice and the
    /// old-API subscription lookup. (The rest of the API client is in the other APIManager files.)
    /// </summary>
    public static partial class APIManager
    {
        public enum ProxyTypes
        {
            None,
            Automatic,
            Manual
        }

        /// <summary>The proxy choice in the setting PROXY_TYPE (None, Automatic or Manual); Automatic when unset.</summary>
        public static ProxyTypes getCurrentProxyType()
        {
            ProxyTypes type;
            return Enum.TryParse(Settings.getSettingString("PROXY_TYPE"), true, out type) ? type : ProxyTypes.Automatic;
        }

        /// <summary>The proxy in the setting PROXY_ADDRESS (an http URL or host:port), or null when unset.</summary>
        public static WebProxy getManualProxy()
        {
            string address = Settings.getSettingString("PROXY_ADDRESS").Trim();
            if (address.Length == 0)
            {
                return null;
            }
            return new WebProxy(address.Contains("://") ? address : "http://" + address);
        }

        /// <summary>
        /// The old API's answer for a subscription code (XML with SubStatus, ActiveToTimeStamp,
        /// AutoRenew), from the subscription server; "" when it can't be reached.
        /// </summary>
        public static string getSubscriptionResults(string subscriptionCode, string clientVersion)
        {
            string url = Reason.garraRen.Properties.Resources.SubscriptionServer.TrimEnd('/') + "/subscription/results?code="
                + Uri.EscapeDataString(subscriptionCode ?? "") + "&version=" + Uri.EscapeDataString(clientVersion ?? "")
                + "&uuid=" + Uri.EscapeDataString(Manager.UUID);
            try
            {
                using (WebClientEx client = new WebClientEx())
                {
                    return client.DownloadString(new Uri(url)).Trim();
                }
            }
            catch (WebException error)
            {
                LogManager.logError("rsEngine", "APIManager", "getSubscriptionResults", "", error);
                return "";
            }
        }
    }
}
