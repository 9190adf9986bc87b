namespace AlraVia.Managers
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Threading;
	using Microsoft.Win32;
	using Reason.rsEngine.Utilities;
	using AlraVia;
internal partial class UncheckyManager
{
	private static string SilentUncheckyServiceName;

	private static long _IsSilentUncheckyInstalling;

	internal static bool CanManageUnchecky()
	{
		bool result = true;
		try
		{
			if (Reason.rsEngine.UncheckyManager.isStandaloneUncheckyInstalled())
			{
				if (Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138704)).Length == 0)
				{
					Reason.rsEngine.EventLogManager.addQueuedEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(116762), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138722), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138764), "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
					Reason.rsEngine.Settings.setSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138704), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20068));
				}
				return false;
			}
			if (Reason.rsEngine.UncheckyManager.isUncheckyInstalledRCS())
			{
				if (Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138704)).Length == 0)
				{
					Reason.rsEngine.EventLogManager.addQueuedEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(116762), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138792), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138764), "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
					Reason.rsEngine.Settings.setSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138704), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20068));
				}
				return false;
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138828), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
		return result;
	}

	internal static bool UncheckyActivated
	{
		get
		{
			if (Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138838)) != X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20068))
			{
				return false;
			}
			return true;
		}
		set
		{
			Reason.rsEngine.Settings.setSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138838), value ? 1 : 0);
		}
	}

	internal static void Start()
	{
		try
		{
			if (ConfigurationManager.EnableSilentUnchecky)
			{
				CheckSilentUnchecky();
			}
			else if (CanManageUnchecky())
			{
				if (Reason.rsEngine.UncheckyManager.IsUncheckyInstalling)
				{
					return;
				}
				if (Reason.rsEngine.UncheckyManager.isUncheckyRunning())
				{
					return;
				}
				if (Reason.rsEngine.UncheckyManager.startUnchecky(true))
				{
					UncheckyActivated = true;
				}
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138854), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	internal static void Stop()
	{
		try
		{
			if (!ConfigurationManager.EnableSilentUnchecky && Reason.rsEngine.UncheckyManager.isUncheckyRunning())
			{
				Reason.rsEngine.UncheckyManager.stopUnchecky(true);
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138862), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	private static bool IsSilentUncheckyInstalling
	{
		get
		{
			if (_IsSilentUncheckyInstalling <= 0L)
			{
				return false;
			}
			DateTime now = DateTime.Now;
			TimeSpan elapsed = new TimeSpan(now.Ticks - _IsSilentUncheckyInstalling).Duration();
			return elapsed.TotalMinutes < 5.0;
		}
	}

	private static bool IsSilentUncheckyInstalled()
	{
		bool installed = false;
		try
		{
			string path = GetSilentUncheckyPath();
			if (path.Length > 0)
			{
				if (File.Exists(Path.Combine(path, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138870)))
					&& File.Exists(Path.Combine(path, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138898)))
					&& File.Exists(Path.Combine(path, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138942))))
				{
					installed = true;
				}
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138984), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
		return installed;
	}

	private static bool InstallSilentUnchecky()
	{
		bool installed = false;
		try
		{
			if (IsSilentUncheckyInstalled())
			{
				return true;
			}
			if (IsSilentUncheckyInstalling)
			{
				return true;
			}
			if (SilentUncheckyInstallAttempts > 5)
			{
				return true;
			}
			DateTime now = DateTime.Now;
			_IsSilentUncheckyInstalling = now.Ticks;
			SilentUncheckyInstallAttempts = 1;
			string setupPath = Path.Combine(Reason.rsEngine.Manager.CurrentDirectory, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138996) + Reason.rsEngine.Manager.UUID + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(130066));
			if (!File.Exists(setupPath))
			{
				setupPath = DownloadSilentUncheckySetup();
			}
			if (File.Exists(setupPath))
			{
				string arguments = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139004);
				if (ProcessesUtils.executeProcessWait(setupPath, arguments, true, ProcessWindowStyle.Hidden, 30000, true))
				{
					Thread.Sleep(4000);
					if (IsSilentUncheckyInstalled())
					{
						installed = true;
						Reason.rsEngine.EventLogManager.addQueuedEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), "", X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(88144), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117962), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
					}
					else
					{
						Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139048), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117650), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117962), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
					}
				}
				else
				{
					Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139108), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117650), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117962), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
				}
				FileSystemUtils.fileDelete(setupPath, true, true);
			}
			else
			{
				Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139140), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117650), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117962), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
			}
			DeleteUninstallRegistryKeys();
			if (installed)
			{
				UncheckyActivated = true;
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139178), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
		return false;
	}

	private static string DownloadSilentUncheckySetup()
	{
		string setupPath = Path.Combine(Path.GetTempPath(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138996) + Reason.rsEngine.Manager.UUID + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(130066));
		string fallbackUrl = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139188);
		try
		{
			try
			{
				if (File.Exists(setupPath))
				{
					if (new TimeSpan(DateTime.Now.Ticks - FileSystemUtils.getFileCreationTime(setupPath).Ticks).TotalDays < 2.0)
					{
						return setupPath;
					}
					File.Delete(setupPath);
				}
			}
			catch (Exception e)
			{
				Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139270), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139280), e);
			}
			string url = Reason.rsEngine.APIManager.getInstallerDownloadURL(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139296));
			if (url.Length == 0)
			{
				url = fallbackUrl;
			}
			if (File.Exists(setupPath))
			{
				FileSystemUtils.fileDelete(setupPath, true, true);
			}
			try
			{
				using (WebClientEx webClient = new WebClientEx())
				{
					Reason.rsEngine.APIManager.ProxyTypes proxyType = Reason.rsEngine.APIManager.getCurrentProxyType();
					if (proxyType == Reason.rsEngine.APIManager.ProxyTypes.Automatic)
					{
						if (NetUtils.requiresWebProxy())
						{
							webClient.Proxy = (IWebProxy)NetUtils.getWebProxy();
						}
					}
					else if (proxyType == Reason.rsEngine.APIManager.ProxyTypes.Manual)
					{
						WebProxy webProxy = (WebProxy)Reason.rsEngine.APIManager.getManualProxy();
						if (webProxy != null)
						{
							webClient.Proxy = webProxy;
						}
					}
					webClient.DownloadFile(new Uri(url), setupPath);
				}
			}
			catch (Exception e)
			{
				Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139270), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(130532), e);
				Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139308), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117650), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117962), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
			}
			if (!File.Exists(setupPath))
			{
				setupPath = "";
			}
		}
		catch (Exception e2)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139270), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e2);
		}
		return setupPath;
	}

	private static int SilentUncheckyInstallAttempts
	{
		get
		{
			return Math.Max(0, Reason.rsEngine.Settings.getSettingInt32(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139342)));
		}
		set
		{
			if (value == 0)
			{
				Reason.rsEngine.Settings.deleteSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139342));
			}
			int attempts = Math.Max(0, Reason.rsEngine.Settings.getSettingInt32(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139342)));
			Reason.rsEngine.Settings.setSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139342), attempts + 1);
		}
	}

	internal static bool IsSilentUncheckyRunning()
	{
		if (!IsSilentUncheckyInstalled())
		{
			return false;
		}
		if (!ServiceUtils.isServiceRunning(SilentUncheckyServiceName))
		{
			return false;
		}
		RepairSilentUncheckyService();
		return true;
	}

	private static bool StartSilentUnchecky(bool installIfMissing)
	{
		bool result = false;
		try
		{
			if (IsSilentUncheckyRunning())
			{
				return true;
			}
			if (ServiceUtils.existsService(SilentUncheckyServiceName))
			{
				bool running = ServiceUtils.isServiceRunning(SilentUncheckyServiceName);
				if (!running)
				{
					if (!ServiceUtils.serviceStart(SilentUncheckyServiceName))
					{
						Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139356), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(117650), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(83000), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
					}
					RepairSilentUncheckyService();
				}
			}
			if (installIfMissing)
			{
				InstallSilentUnchecky();
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139400), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
		return result;
	}

	private static void RepairSilentUncheckyService()
	{
		try
		{
			if (ServiceUtils.existsService(SilentUncheckyServiceName))
			{
				if (ServiceUtils.getServiceStartupMode(SilentUncheckyServiceName) == ServiceUtils.ServiceStartupModes.Disabled)
				{
					ServiceUtils.changeServiceStartupMode(SilentUncheckyServiceName, ServiceUtils.ServiceStartupModes.Automatic);
				}
			}
			DeleteUninstallRegistryKeys();
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139410), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	internal static void CheckSilentUnchecky()
	{
		try
		{
			if (Program.IsMainThread)
			{
				ThreadPool.QueueUserWorkItem(state => EnsureSilentUnchecky());
			}
			else
			{
				EnsureSilentUnchecky();
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139420), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	private static void EnsureSilentUnchecky()
	{
		try
		{
			if (CanManageUnchecky())
			{
				if (!IsSilentUncheckyInstalled() && !IsSilentUncheckyInstalling)
				{
					InstallSilentUnchecky();
				}
				if (!IsSilentUncheckyRunning())
				{
					StartSilentUnchecky(true);
				}
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139430), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	internal static void DeleteUninstallRegistryKeys()
	{
		try
		{
			RegistryUtils.DeleteRegistryKey(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139442), true);
			RegistryUtils.DeleteRegistryKey(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139590), true);
			RegistryUtils.DeleteRegistryKey(Registry.CurrentUser, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139442), true);
			RegistryUtils.DeleteRegistryKey(Registry.CurrentUser, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139590), true);
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139714), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	internal static void WriteUninstallRegistryKeys(bool recheck)
	{
		string keyPath = null;
		try
		{
			if (IsSilentUncheckyInstalled())
			{
				if (recheck && !IsSilentUncheckyInstalled())
				{
					return;
				}
				DeleteUninstallRegistryKeys();
				keyPath = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139590);
				if (SystemUtils.is64Bit())
				{
					keyPath = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139442);
				}
				RegistryUtils.CreateRegistryKey(Registry.LocalMachine, keyPath);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139728), Path.Combine(GetSilentUncheckyPath(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138870)), RegistryValueKind.String);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139754), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139780), RegistryValueKind.String);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139818), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139850), RegistryValueKind.String);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139868), GetSilentUncheckyPath(), RegistryValueKind.String);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139902), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(7638) + Path.Combine(GetSilentUncheckyPath(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139936)) + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(7638), RegistryValueKind.String);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139966), 1, RegistryValueKind.DWord);
				RegistryUtils.SetRegistryValue(Registry.LocalMachine, keyPath, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139986), 1, RegistryValueKind.DWord);
				Reason.rsEngine.EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(139024), "", X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(88144), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(140006), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), false);
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(140038), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
	}

	private static string GetSilentUncheckyPath()
	{
		string result = "";
		try
		{
			result = (string)RegistryUtils.GetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(140052), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(49710));
			if (result.Length == 0)
			{
				result = (string)RegistryUtils.GetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(140090), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(49710));
			}
			if (result.Length > 0 && !Directory.Exists(result))
			{
				result = "";
			}
		}
		catch (Exception e)
		{
			Reason.rsEngine.LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(138820), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(140152), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), e);
		}
		return result;
	}

	static UncheckyManager()
	{
		SilentUncheckyServiceName = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(116762);
		_IsSilentUncheckyInstalling = 0L;
	}
}
}
