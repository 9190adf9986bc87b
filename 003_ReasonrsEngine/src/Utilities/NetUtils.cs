using System;
using System.Net;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Proxy and URL helpers.</summary>
    public static class NetUtils
    {
        // Reserved name (never resolves): only asks the system proxy whether it would be used.
        private static readonly Uri PROXY_PROBE = new Uri("http://proxy-probe.invalid/");

        /// <summary>True when the system proxy settings send outside requests through a proxy.</summary>
        public static bool requiresWebProxy()
        {
            try
            {
                IWebProxy proxy = WebRequest.GetSystemWebProxy();
                if (proxy == null || proxy.IsBypassed(PROXY_PROBE))
                {
                    return false;
                }
                Uri via = proxy.GetProxy(PROXY_PROBE);
                return via != null && via != PROXY_PROBE;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The system proxy, with the user's default credentials.</summary>
        public static IWebProxy getWebProxy()
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultCredentials;
            return proxy;
        }

        /// <summary>The host of a URL (a scheme is assumed when missing), or "".</summary>
        public static string getDomainFromURL(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return "";
            }
            string text = url.Trim();
            if (!text.Contains("://"))
            {
                text = "http://" + text;
            }
            Uri uri;
            return Uri.TryCreate(text, UriKind.Absolute, out uri) ? uri.Host : "";
        }
    }
}
