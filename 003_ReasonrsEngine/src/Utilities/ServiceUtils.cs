using System;
using System.ServiceProcess;

namespace Reason.rsEngine.Utilities
{
    /// <summary>
    /// The Windows services through the service control manager. Where there is none (Mono
    /// throws NotImplementedException for services) each call logs its failure and answers no.
    /// </summary>
    public static class ServiceUtils
    {
        public enum ServiceStartupModes
        {
            Automatic,
            Manual,
            Disabled
        }

        private const int WaitSeconds = 30;

        private static bool failed(string call, string serviceName, Exception error)
        {
            LogManager.logError("ServiceUtils", "ServiceUtils", call, serviceName, error);
            return false;
        }

        public static bool existsService(string serviceName)
        {
            try
            {
                foreach (ServiceController service in ServiceController.GetServices())
                {
                    using (service)
                    {
                        if (string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
                return false;
            }
            catch (Exception error)
            {
                return failed("existsService", serviceName, error);
            }
        }

        public static bool isServiceRunning(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                    return service.Status == ServiceControllerStatus.Running;
            }
            catch (Exception error)
            {
                return failed("isServiceRunning", serviceName, error);
            }
        }

        /// <summary>Starts the service and waits until it runs; false when it does not.</summary>
        public static bool serviceStart(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(WaitSeconds));
                    }
                    return true;
                }
            }
            catch (Exception error)
            {
                return failed("serviceStart", serviceName, error);
            }
        }

        /// <summary>Stops the service and waits until it has; false when it does not.</summary>
        public static bool serviceStop(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(WaitSeconds));
                    }
                    return true;
                }
            }
            catch (Exception error)
            {
                return failed("serviceStop", serviceName, error);
            }
        }

        public static ServiceStartupModes getServiceStartupMode(string serviceName)
        {
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    switch (service.StartType)
                    {
                        case ServiceStartMode.Automatic:
                        case ServiceStartMode.Boot:
                        case ServiceStartMode.System:
                            return ServiceStartupModes.Automatic;
                        case ServiceStartMode.Disabled:
                            return ServiceStartupModes.Disabled;
                        default:
                            return ServiceStartupModes.Manual;
                    }
                }
            }
            catch (Exception error)
            {
                failed("getServiceStartupMode", serviceName, error);
                return ServiceStartupModes.Manual;
            }
        }

        /// <summary>Sets how the service starts, through the service tool (sc config).</summary>
        public static bool changeServiceStartupMode(string serviceName, ServiceStartupModes mode)
        {
            string start = mode == ServiceStartupModes.Automatic ? "auto" : mode == ServiceStartupModes.Disabled ? "disabled" : "demand";
            return ProcessesUtils.executeProcessWait("sc.exe", "config \"" + serviceName + "\" start= " + start, true, System.Diagnostics.ProcessWindowStyle.Hidden, WaitSeconds * 1000, true);
        }
    }
}
