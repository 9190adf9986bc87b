using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine's client of the product API: connection check, registration, file verdicts by
    /// checksum, reports and uploads, the whitelist, signatures, update and installer URLs, the
    /// token and server time, and the event log. The server's address is the API_SERVER setting,
    /// by default the API stand-in on this machine (stubs/ApiServer).
    /// </summary>
    public static partial class APIManager
    {
        public enum canConnectToAPI_Errors { OK, NoConnection, InvalidLicense, ServerError }

        public delegate void CloudConectStartEventHandler(string message);
        public delegate void CloudConectEndEventHandler();

        /// <summary>The cloud's answer for one checksum.</summary>
        internal class HashVerdict
        {
            public FileScanManager.ScanResultStatuses Status;
            public string Name = "";
            public ScanObject.Risks Risk = ScanObject.Risks.Clean;
        }

        public const string ServerSetting = "API_SERVER";
        private const string DefaultServer = "http://127.0.0.1:8791/";
        private const int TimeoutMS = 30000;

        internal static string serverURL()
        {
            string url = Settings.getSettingString(ServerSetting);
            if (url.Length == 0) url = DefaultServer;
            return url.EndsWith("/") ? url : url + "/";
        }

        private static WebClientEx createClient(bool noProxies)
        {
            WebClientEx client = new WebClientEx();
            client.Timeout = TimeoutMS;
            client.Encoding = Encoding.UTF8;
            ProxyTypes proxyType = noProxies ? ProxyTypes.None : getCurrentProxyType();
            if (proxyType == ProxyTypes.Manual) client.Proxy = getManualProxy();
            else if (proxyType == ProxyTypes.Automatic && NetUtils.requiresWebProxy()) client.Proxy = NetUtils.getWebProxy();
            else client.Proxy = null;
            client.Headers["X-API-Key"] = Manager.APIKEY ?? "";
            client.Headers["X-UUID"] = Manager.UUID ?? "";
            client.Headers["X-Product"] = Manager.Product ?? "";
            client.Headers["X-Client-Version"] = Manager.CurrentClientVersion ?? "";
            client.Headers["X-Culture"] = CultureInfo.CurrentUICulture.Name;
            return client;
        }

        private static string get(string path, bool noProxies = false)
        {
            using (WebClientEx client = createClient(noProxies))
            {
                return client.DownloadString(serverURL() + path);
            }
        }

        private static string post(string path, NameValueCollection values, bool noProxies = false)
        {
            using (WebClientEx client = createClient(noProxies))
            {
                return Encoding.UTF8.GetString(client.UploadValues(serverURL() + path, values));
            }
        }

        public static ProxyTypes getProxyType() { return getCurrentProxyType(); }

        #region Connection, registration, updates

        public static bool canConnectToAPI(bool noProxies)
        {
            canConnectToAPI_Errors error;
            return canConnectToAPI(out error, noProxies, false);
        }

        /// <summary>Whether the API answers; error says why not.</summary>
        public static bool canConnectToAPI(out canConnectToAPI_Errors error, bool noProxies, bool checkLicense)
        {
            error = canConnectToAPI_Errors.OK;
            try
            {
                if (get("ping", noProxies).Trim() == "OK") return true;
                error = canConnectToAPI_Errors.ServerError;
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                error = response != null && (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    ? canConnectToAPI_Errors.InvalidLicense
                    : response != null ? canConnectToAPI_Errors.ServerError : canConnectToAPI_Errors.NoConnection;
            }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "canConnectToAPI", "", ex);
                error = canConnectToAPI_Errors.NoConnection;
            }
            return false;
        }

        /// <summary>Registers this installation (its UUID) with the API, once unless forced.</summary>
        public static bool registerUser(bool force)
        {
            if (!force && Settings.getSettingBool("USER_REGISTERED")) return true;
            try
            {
                bool registered = post("register", new NameValueCollection
                {
                    { "uuid", Manager.UUID }, { "product", Manager.Product }, { "version", Manager.CurrentClientVersion },
                    { "os", Environment.OSVersion.ToString() }, { "culture", CultureInfo.CurrentUICulture.Name }
                }).Trim() == "OK";
                if (registered) Settings.setSetting("USER_REGISTERED", true);
                return registered;
            }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "registerUser", "", ex);
                return false;
            }
        }

        /// <summary>The download URL of a newer program than version, or "" when there is none.</summary>
        public static string getSoftwareUpdateURL(string version)
        {
            try { return get("update?version=" + Uri.EscapeDataString(version ?? "")).Trim(); }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "getSoftwareUpdateURL", version, ex);
                return "";
            }
        }

        /// <summary>The download URL of a named installer, or "".</summary>
        public static string getInstallerDownloadURL(string name)
        {
            try { return get("installer?name=" + Uri.EscapeDataString(name ?? "")).Trim(); }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "getInstallerDownloadURL", name, ex);
                return "";
            }
        }

        /// <summary>Signature text newer than version, or "" when the API has none.</summary>
        internal static string getSignatures(long version)
        {
            return get("signatures?version=" + version);
        }

        /// <summary>Replaces the whitelist with the API's.</summary>
        public static bool updateWhitelist()
        {
            string text = get("whitelist");
            GlobalLists.setGlobalList(GlobalLists.WhiteList, text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            return true;
        }

        public static string getToken(bool noProxies)
        {
            try { return get("token?uuid=" + Uri.EscapeDataString(Manager.UUID ?? ""), noProxies).Trim(); }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "getToken", "", ex);
                return "";
            }
        }

        private static DateTime serverTime = DateTime.MinValue;
        private static DateTime serverTimeAsked = DateTime.MinValue;

        /// <summary>The API's clock (UTC); asked once an hour unless forced, the local clock when it cannot be asked.</summary>
        public static DateTime getServerTime(bool force)
        {
            if (force || serverTimeAsked < DateTime.UtcNow.AddHours(-1))
            {
                try
                {
                    serverTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(long.Parse(get("time").Trim(), CultureInfo.InvariantCulture));
                    serverTimeAsked = DateTime.UtcNow;
                    return serverTime;
                }
                catch (Exception ex)
                {
                    LogManager.logError("APIManager", "APIManager", "getServerTime", "", ex);
                    return DateTime.UtcNow;
                }
            }
            return serverTime + (DateTime.UtcNow - serverTimeAsked);
        }

        #endregion

        #region Files

        /// <summary>
        /// The cloud's verdicts for a group of checksums. A checksum the reply leaves out has no
        /// verdict yet; a failed request throws, so the caller can tell the cloud is down.
        /// </summary>
        internal static Dictionary<string, HashVerdict> scanHashes(List<string> hashes)
        {
            Dictionary<string, HashVerdict> verdicts = new Dictionary<string, HashVerdict>(StringComparer.OrdinalIgnoreCase);
            string reply = post("scan", new NameValueCollection { { "hashes", string.Join("\n", hashes) } });
            foreach (string line in reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split('|');
                int status;
                ScanObject.Risks risk;
                if (fields.Length < 4 || !int.TryParse(fields[1], out status) || !Enum.TryParse(fields[3], true, out risk)) continue;
                verdicts[fields[0]] = new HashVerdict { Status = (FileScanManager.ScanResultStatuses)status, Name = fields[2], Risk = risk };
            }
            return verdicts;
        }

        /// <summary>Sends one file's (encrypted) report; the reply is the verdict XML, or "".</summary>
        public static string sendReportV2(string report)
        {
            try { return post("report", new NameValueCollection { { "report", report } }); }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "sendReportV2", "", ex);
                return "";
            }
        }

        /// <summary>Sends a script's text for a checksum; above zero when the API took it.</summary>
        public static int sendContent(string sha1, string content)
        {
            try
            {
                int accepted;
                return int.TryParse(post("content", new NameValueCollection { { "sha1", sha1 }, { "content", content } }).Trim(), out accepted) ? accepted : 0;
            }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "sendContent", sha1, ex);
                return 0;
            }
        }

        public static bool submitFileV2(string filePath, string source, bool priority)
        {
            return submitFileV2(filePath, source, false, priority);
        }

        /// <summary>Uploads a file for analysis.</summary>
        public static bool submitFileV2(string filePath, string source, bool isExternal, bool priority)
        {
            try
            {
                using (WebClientEx client = createClient(false))
                {
                    string query = "submit?source=" + Uri.EscapeDataString(source ?? "") + "&external=" + isExternal + "&priority=" + priority
                        + "&name=" + Uri.EscapeDataString(Path.GetFileName(filePath));
                    return Encoding.UTF8.GetString(client.UploadData(serverURL() + query, File.ReadAllBytes(filePath))).Trim() == "OK";
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "submitFileV2", filePath, ex);
                return false;
            }
        }

        public static bool submitFileExternalV2(string filePath, bool canSubmitInternal, bool priority)
        {
            return submitFileV2(filePath, "external", !canSubmitInternal, priority);
        }

        #endregion

        /// <summary>Sends one event of the event log; true when the API kept it.</summary>
        public static bool sendEventLog(EventLogManager.EventLog eventLog)
        {
            try
            {
                NameValueCollection fields = new NameValueCollection
                {
                    { "uuid", Manager.UUID }, { "name", eventLog.Name }, { "description", eventLog.Description }, { "category", eventLog.Category },
                    { "type", eventLog.Type }, { "version", eventLog.Version }, { "date", eventLog.Date.ToString("o", CultureInfo.InvariantCulture) }
                };
                int[] values = { eventLog.Value1, eventLog.Value2, eventLog.Value3, eventLog.Value4, eventLog.Value5, eventLog.Value6, eventLog.Value7 };
                for (int i = 0; i < values.Length; i++) fields.Add("value" + (i + 1), values[i].ToString(CultureInfo.InvariantCulture));
                return post("event", fields).Trim() == "OK";
            }
            catch (Exception ex)
            {
                LogManager.logError("APIManager", "APIManager", "sendEventLog", "", ex);
                return false;
            }
        }
    }
}
