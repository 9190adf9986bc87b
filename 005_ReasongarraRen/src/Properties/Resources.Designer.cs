using System.Globalization;
using System.Resources;
using Reason.rsEngine;

namespace Reason.garraRen.Properties
{
    /// <summary>
    /// The subscription manager's texts and names. The subscription server's address is a
    /// setting: SUBSCRIPTION_SERVER in the engine settings when set, else the resource's default,
    /// the licence-server stand-in on this machine (stubs/LicenseServer).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Reason.garraRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        internal static string SubscriptionServer
        {
            get
            {
                string server = Settings.getSettingString("SUBSCRIPTION_SERVER");
                return server.Length > 0 ? server : GetString("SUBSCRIPTION_SERVER");
            }
        }

        internal static string MANAGER_NAME
        {
            get { return GetString("MANAGER_NAME"); }
        }

        internal static string CLASS_NAME
        {
            get { return GetString("CLASS_NAME"); }
        }

        internal static string LOG_TYPE_FATAL
        {
            get { return GetString("LOG_TYPE_FATAL"); }
        }

        internal static string LOG_TYPE_ERROR
        {
            get { return GetString("LOG_TYPE_ERROR"); }
        }

        internal static string PRODUCT_CBA_1_0
        {
            get { return GetString("PRODUCT_CBA_1_0"); }
        }

        internal static string PRODUCT_CBA_10
        {
            get { return GetString("PRODUCT_CBA_10"); }
        }

        internal static string PRODUCT_AGENCIM_1_0
        {
            get { return GetString("PRODUCT_AGENCIM_1_0"); }
        }

        internal static string PRODUCT_VALUE_CBA_1_0
        {
            get { return GetString("PRODUCT_VALUE_CBA_1_0"); }
        }

        internal static string PRODUCT_VALUE_CBA_10
        {
            get { return GetString("PRODUCT_VALUE_CBA_10"); }
        }

        internal static string PRODUCT_VALUE_AGENCIM_1_0
        {
            get { return GetString("PRODUCT_VALUE_AGENCIM_1_0"); }
        }

        internal static string PRODUCT_TSRV_10
        {
            get { return GetString("PRODUCT_TSRV_10"); }
        }

        internal static string URL_SUBSCRIPTION
        {
            get { return SubscriptionServer.TrimEnd('/') + "/" + GetString("URL_SUBSCRIPTION"); }
        }

        internal static string URL_SUBSCRIPTION_CBA_1_0
        {
            get { return SubscriptionServer.TrimEnd('/') + "/" + GetString("URL_SUBSCRIPTION_CBA_1_0"); }
        }

        internal static string URL_SUBSCRIPTION_CBA_10
        {
            get { return SubscriptionServer.TrimEnd('/') + "/" + GetString("URL_SUBSCRIPTION_CBA_10"); }
        }

        internal static string URL_SUBSCRIPTION_UUID
        {
            get { return GetString("URL_SUBSCRIPTION_UUID"); }
        }

        internal static string EXCEP_LICENSESERVICE_AVAILABLE_AUTORENEW
        {
            get { return GetString("EXCEP_LICENSESERVICE_AVAILABLE_AUTORENEW"); }
        }
    }
}
