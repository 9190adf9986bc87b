/*
 * Runs the whole startup of the monitoring application, from the first exception handler to the
 * main window's message loop. It first sets up error handling, checks the Windows version and
 * elevation, and initializes Manager. It then works through command-line modes: uninstall,
 * post-scan and late uninstall, upgrade and delayed start. Most of these end Main before any
 * window opens, and so does handing a command to an instance that is already running. Otherwise it
 * applies stored install parameters, does first-run and update work, and settles the feature and
 * result passed to frmMain, with later stages overwriting earlier choices. Nearly every stage has
 * its own try/catch that logs and carries on, so one failing stage doesn't stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Managers;
using Microsoft.Win32;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;


namespace AlraVia
{
    static partial class Program
    {
        /// <summary>
        /// STAThread puts the UI thread in a single-threaded COM apartment, which Windows Forms
        /// dialogs and shell interaction need; NoInlining keeps Main as its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main(string[] args)
        {
            // Defaults handed to frmMain at the end: Home with no result. Argument stages below
            // replace them in order, so the last matching stage wins; for example a SHOW value
            // (520) overrides the RULE_SCAN chosen for SCAN_NOW (319).
            frmMain.Features feature = frmMain.Features.Home;
            object result = null;
            // Recomputed from the arguments at 610 before use, so this initial value is never
            // read.
            bool OOBESkippedTrial = false;
            bool isFirstRun = false;
            bool sendRelocatedEvent = false;
            string subdomain = "";
            try
            {
                // Windows Forms throws if SetUnhandledExceptionMode is called after a window
                // exists, which is why it comes first; CatchException sends UI-thread exceptions
                // to Application_ThreadException instead of ending the process.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                // Covers exceptions on threads other than the UI thread, which the ThreadException
                // handler below never sees.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "setAppExceptionHandlers()", ex);
            }
            // Both calls must run before the first window or message box is created;
            // SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Recorded before the slower steps below, so it marks the real launch moment.
            setStartTime(DateTime.Now);

            try
            {
                // With these flags Windows does not show its critical-error or open-file-error
                // message boxes and returns the error to the caller instead.
                NativeMethods.SetErrorMode(ErrorModes.SEM_FAILCRITICALERRORS | ErrorModes.SEM_NOOPENFILEERRORBOX);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "NativeMethods.SetErrorMode", ex);
            }


            try
            {
                // On anything older than XP a localized stop message is shown and Main returns
                // before any other initialization. If the check itself throws, startup continues.
                if (OSVersion.IsBelow(WindowsVersion.WinXP))
                {
                    MessageBox.Show(
                        LanguageManager.getMessage(LANGUAGE_SECTION_MAIN, LANGUAGE_KEY_WRONG_OS), PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "Check win version", ex);
            }

            try
            {
                // Only where UAC exists and the process is not elevated. Main does not return
                // after runAsAdmin, so if that call comes back, startup carries on in this
                // process.
                if (OSVersion.HasUac && !SystemUtils.isRunAsAdmin())
                    runAsAdmin(true, false, args);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "exe no uac", ex);
            }

            try
            {
                // The product is set before initialize, and initialize receives the MD5 hash of
                // the UUID rather than the UUID itself.
                Manager.setProduct(Manager.Products.AlraviaMonitoring);
                Manager.initialize(StringUtils.createMD5Hash(Manager.UUID));
                Manager.CurrentClientVersion = CurrentVersion;

                // Debug mode is only ever switched off here: any value other than "1", including a
                // missing setting, clears it, while "1" keeps whatever initialize left.
                if (Settings.getSettingString(MainSettings.DEBUG_MODE) != "1")
                {
                    Manager.DebugMode = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "", ex);
            }
            try
            {
                // The value written at 566 is a ticks string of about 18 digits, so it passes this
                // length test. The setting is deleted before anything else, so the branch acts
                // once per write even if a later step throws.
                if (Settings.getSettingString(UPDATE_COMPANY_ID).Length > 5)
                {
                    Settings.deleteSetting(UPDATE_COMPANY_ID);
                    if (isAlreadyRunning())
                    {
                        EventLogManager.sendEventLog(new EventLogManager.EventLog(UPDATE_COMPANY_ID, "", START_AFTER_UPGRADE, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);

                        // Every process started from this executable's path; a count of 1 is taken
                        // as this process alone, and the loop kills all the others.
                        List<int> boardcasterPIDs = ProcessesUtils.getPIDsFromFilePath(Assembly.GetExecutingAssembly().Location);
                        if (boardcasterPIDs != null && boardcasterPIDs.Count > 1)
                        {
                            int uiPID = Process.GetCurrentProcess().Id;
                            foreach (int pid in boardcasterPIDs)
                            {
                                if (pid == uiPID)
                                    continue;
                                ProcessesUtils.killProcess(pid, true, false);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "", ex);
            }

            try
            {
                // Application.Exit runs before Application.Run, so no message loop exists yet; the
                // return is what actually ends Main.
                if (containsArgument(AlraviaArguments.UNINSTALL_FROM_UI, args))
                {
                    runUninstall();
                    Application.Exit();
                    return;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_UNINSTALL_FROM_UI, ex);
            }

            try
            {
                if (containsArgument(AlraviaArguments.UNINSTALL_POST_SCAN, args))
                {
                    // The Uninstall default is overwritten straight away. A non-empty
                    // LAST_REPORTED_INFECTIONS gives PostScan, anything else PreScan.
                    ConfigurationManager.PreUninstallActions action = ConfigurationManager.PreUninstallActions.Uninstall;
                    if (Settings.getSettingString(MainSettings.LAST_REPORTED_INFECTIONS).Length > 0) action = ConfigurationManager.PreUninstallActions.PostScan;
                    else action = ConfigurationManager.PreUninstallActions.PreScan;
                    // IsICB is read here before the install-parameter stage below can set it. The
                    // offer goes ahead only if no marker exists for this action and the
                    // subscription isn't verified. The marker key is POST_UNINSTALL_REPORT plus
                    // the action name with BF_SETTING_KEY removed and upper-cased; for PostScan,
                    // when that key text doesn't occur in the name, the suffix is "POSTSCAN".
                    if (IsICB && ConfigurationManager.showReccomendToEnhanceProtection() && 
                        Settings.getSettingString(POST_UNINSTALL_REPORT + action.ToString().Replace(BF_SETTING_KEY, "").ToUpper()).Length == 0 && SubscriptionManager.getSubscriptionStatus() != SubscriptionManager.SubscriptionStatuses.verified)
                    {
                        // Starts this same executable again outside the job, with " /showToUser"
                        // after its location on the command line.
                        ProcessesUtils.executeProcessBreakAwayFromJob(Assembly.GetExecutingAssembly().Location, PATH_PREFIX + Assembly.GetExecutingAssembly().Location + " /showToUser");
                    }
                    else
                    {
                        // Otherwise the uninstaller in the current directory is started elevated
                        // and this process exits without the offer.
                        ProcessesUtils.executeProcessElevated(Path.Combine(Manager.CurrentDirectory, UNCHECKY_UNINSTALLER), "", ProcessWindowStyle.Normal);
                    }
                    Application.Exit();
                    return;
                }

                // Makes the same choice as the UNINSTALL_POST_SCAN branch, but shows the
                // frmPreUninstall dialog in this process instead of starting a new one.
                if (containsArgument(AlraviaArguments.UNINSTALL_LATE, args))
                {
                    ConfigurationManager.PreUninstallActions action = ConfigurationManager.PreUninstallActions.Uninstall;
                    if (Settings.getSettingString(MainSettings.LAST_REPORTED_INFECTIONS).Length > 0) action = ConfigurationManager.PreUninstallActions.PostScan;
                    else action = ConfigurationManager.PreUninstallActions.PreScan;
                    if (IsICB && ConfigurationManager.showReccomendToEnhanceProtection() && 
                        Settings.getSettingString(POST_UNINSTALL_REPORT + action.ToString().Replace(BF_SETTING_KEY, "").ToUpper()).Length == 0 && SubscriptionManager.getSubscriptionStatus() != SubscriptionManager.SubscriptionStatuses.verified)
                    {
                        if (action != ConfigurationManager.PreUninstallActions.Uninstall)
                        {
                            ConfigurationManager.PreUninstallActions offered = action;
                            // The dialog is disposed once the user's choice has been read, and
                            // that choice replaces the offered action.
                            using (var l = new frmPreUninstall(action))
                            {
                                l.ShowDialog();
                                action = l.getUserSelectedAction();
                            }
                            // The marker is written under the offered action, the key checked
                            // above, whatever the user picked, so the offer is made once.
                            Settings.setSetting(POST_UNINSTALL_REPORT + offered.ToString().Replace(BF_SETTING_KEY, "").ToUpper(), DateTime.Now.Ticks.ToString());
                        }
                    }
                    else
                    {
                        // Without the offer the flow goes straight to the uninstaller below.
                        action = ConfigurationManager.PreUninstallActions.Uninstall;
                    }


                    // Three outcomes follow: the uninstaller, a restart into a scan, or a report
                    // followed by a restart into subscription activation.
                    if (action == ConfigurationManager.PreUninstallActions.Uninstall)
                    {
                        ProcessesUtils.executeProcessElevated(Path.Combine(Manager.CurrentDirectory, UNCHECKY_UNINSTALLER), "", ProcessWindowStyle.Normal);
                        Application.Exit();
                        return;
                    }
                    else if (action == ConfigurationManager.PreUninstallActions.PreScan)
                    {
                        // The lock value is written before the other copies of this executable are
                        // killed, with a 1.5 s pause in between. The new elevated instance gets
                        // SCAN_NOW alone, none of the original arguments, so it opens on the rule
                        // scan chosen at 319.
                        setExplorerLock("1");
                        Thread.Sleep(1500);
                        ProcessesUtils.killProcessByFilePath(Assembly.GetExecutingAssembly().Location, true, false, Process.GetCurrentProcess().Id);
                        runAsAdmin(true, false, new string[] { AlraviaArguments.SCAN_NOW });
                        return;
                    }
                    else if (action == ConfigurationManager.PreUninstallActions.PostScan)
                    {
                        // SETTING_RUN_POST_SCAN is stored before the kill. The report page opens
                        // in the browser, and the new instance gets SUBSCRIBE_NOW, which selects
                        // Subscription_Activate at 331.
                        Settings.setSetting(SETTING_RUN_POST_SCAN, POST_UNINSTALL_REPORT);
                        setExplorerLock("1");
                        Thread.Sleep(1500);
                        ProcessesUtils.killProcessByFilePath(Assembly.GetExecutingAssembly().Location, true, false, Process.GetCurrentProcess().Id);
                        ProcessesUtils.executeProcessWebBrowser(getReportUrl(TASK_SCHEDULER_HTTP_POST_SCAN_REPORT, TASK_SCHEDULER_HTTP_POST_SCAN_REPORT), true, true);
                        runAsAdmin(true, false, new string[] { AlraviaArguments.SUBSCRIBE_NOW });
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "uninstall", ex);
            }

            try
            {
                // Opens the upgrade page, then removes this installation: runUninstall, scheduled
                // scans, the file and folder context menus, and the companion uninstall picked by
                // upgradeICB. The process then exits.
                if (containsArgument(AlraviaArguments.UPGRADE_FROM_UI, args))
                {
                    EventLogManager.sendEventLog(new EventLogManager.EventLog("upgrade", "", START_UPGRADE, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), false);
                    try
                    {
                        // Concatenated in this order: base URL, UUID, then partner, source and
                        // referrer as marker/value pairs. A missing setting leaves its value empty
                        // but keeps its marker.
                        string[] urlParts = new string[8];
                        urlParts[0] = UPGRADE_PAGE_URL;
                        urlParts[1] = Manager.UUID;
                        urlParts[2] = URL_PARAM_PARTNER;
                        urlParts[3] = Settings.getSettingString(SETTING_INSTALL_PARTNER_NAME);
                        urlParts[4] = URL_PARAM_SOURCE;
                        urlParts[5] = Settings.getSettingString(SETTING_INSTALL_SOURCE_FRIENDID);
                        urlParts[6] = URL_PARAM_REFERRER;
                        urlParts[7] = Settings.getSettingString(SETTING_REFERRER);
                        string settingsHttpAddress = string.Concat(urlParts);
                        // With no current language the placeholder is left in place for
                        // completeUrl. Otherwise it becomes URL_LANGUAGE_PARAM, the lower-cased
                        // code with the English download code swapped for the no-download one, and
                        // URL_LANGUAGE_SUFFIX.
                        if (LanguageManager.CurrentLanguage.Length > 0)
                        {
                            settingsHttpAddress = settingsHttpAddress.Replace(URL_LANGUAGE_PLACEHOLDER, URL_LANGUAGE_PARAM
                                + LanguageManager.CurrentLanguage.ToLower().Replace(MainConfiguration.LANGUAGE_CODE_ENGLISH_DOWNLOAD_UPGRADE, MainConfiguration.LANGUAGE_CODE_ENGLISH_NO_DOWNLOAD_UPGRADE)
                                + URL_LANGUAGE_SUFFIX);
                        }
                        settingsHttpAddress = completeUrl(settingsHttpAddress);
                        // The browser is opened only when completeUrl returns something. The empty
                        // catch means a failure anywhere in building the URL still lets the
                        // uninstall steps run.
                        if (settingsHttpAddress.Length > 0)
                        {
                            ProcessesUtils.executeProcessWebBrowser(settingsHttpAddress, true, true);
                        }
                    }
                    catch
                    {
                    }
                    runUninstall();
                    AutomationManager.removeScheduledScan(AutomationManager.ScheduledScanName);
                    AutomationManager.removeAllScheduledScans();
                    AutomationManager.removeRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
                    AutomationManager.removeRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);
                    if (ConfigurationManager.upgradeICB())
                    {
                        Managers.UncheckyManager.uninstallUncheckyICB(true);
                    }
                    else
                    {
                        Reason.rsEngine.UncheckyManager.uninstallUncheckyAlraVia();
                    }
                    Application.Exit();
                    return;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "upgrade", ex);
            }

            try
            {
                if (containsArgument(AlraviaArguments.DELAYED_START, args))
                {
                    // Waits 10 s and, above XP only, calls runAsAdmin with no arguments. Startup
                    // then continues in this process, and DELAYED_START also marks the trial as
                    // skipped at 611.
                    Thread.Sleep(10000);
                    if (OSVersion.IsAbove(WindowsVersion.WinXP))
                        runAsAdmin(true, true, null);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "upgrade", ex);
            }

            try
            {
                // With another instance running, this process passes it a command through
                // setExplorerLock and exits. SHOW with an empty value, or RUN_HIDDEN alone, lets
                // this process continue its own startup.
                if (isAlreadyRunning())
                {
                    if (containsArgument(AlraviaArguments.SHOW, args))
                    {
                        string scanTarget = getArgumentValue(AlraviaArguments.SHOW, args);
                        if (scanTarget.Length > 0)
                        {
                            setExplorerLock(INSTANCE_COMMAND_SCAN + scanTarget);
                            Application.Exit();
                            return;
                        }
                    }
                    else if (containsArgument(AlraviaArguments.SCHEDULED_SCAN, args))
                    {
                        setExplorerLock(INSTANCE_COMMAND_SCHEDULED_SCAN);
                        Application.Exit();
                        return;
                    }
                    else if (!containsArgument(AlraviaArguments.RUN_HIDDEN, args))
                    {
                        setExplorerLock(INSTANCE_COMMAND_SHOW);
                        Application.Exit();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_ALREADY_RUNNING, ex);
            }

            //set features
            try
            {
                // First match wins: SCAN_NOW, then BUY_NOW, then SUBSCRIBE_NOW. Both subscription
                // features clear result.
                if (containsArgument(AlraviaArguments.SCAN_NOW, args))
                {
                    feature = frmMain.Features.Scan;
                    result = Reason.rsEngine.ScanManager.ScanTypes.RULE_SCAN;
                }
                else if (containsArgument(AlraviaArguments.BUY_NOW, args))
                {
                    feature = frmMain.Features.Subscription_Buy;
                    result = null;
                }
                else if (containsArgument(AlraviaArguments.SUBSCRIBE_NOW, args))
                {
                    feature = frmMain.Features.Subscription_Activate;
                    result = null;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_FEATURES, ex);
            }

            // Neither call sits in a try block, so an exception here leaves Main.
            Manager.enablePrivileges();
            Manager.enableSelfProtection();

            try
            {
                // The stored string is split on '/' with empty entries dropped, and values shorter
                // than 3 characters are ignored. Key=value entries fill a setting only while it is
                // still empty, so existing values survive. Split('=')[1] takes the text between
                // the first and second '=': "key=a=b" yields "a". A matching entry without '='
                // throws, and the outer catch then skips the remaining entries and the cleanup at
                // 389.
                string installParameters = Settings.getSettingString(SETTING_INSTALL_PARAMETERS);
                if (installParameters.Length > 2)
                {
                    string[] parameters = installParameters.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parameters.Length > 0)
                    {
                        foreach (string parameter in parameters)
                        {
                            if (string.IsNullOrEmpty(parameter))
                                continue;

                            if (parameter.StartsWith(INSTALL_PARAM_PARTNER, StringComparison.OrdinalIgnoreCase) && Settings.getSettingString(SETTING_INSTALL_PARTNER_NAME).Length == 0)
                                Settings.setSetting(SETTING_INSTALL_PARTNER_NAME, parameter.Split(new char[] { '=' })[1].Trim());
                            if (parameter.StartsWith(INSTALL_PARAM_SOURCE, StringComparison.OrdinalIgnoreCase) && Settings.getSettingString(SETTING_INSTALL_SOURCE_FRIENDID).Length == 0)
                                Settings.setSetting(SETTING_INSTALL_SOURCE_FRIENDID, parameter.Split(new char[] { '=' })[1].Trim());
                            if (parameter.StartsWith(INSTALL_PARAM_REFERRER, StringComparison.OrdinalIgnoreCase) && Settings.getSettingString(SETTING_REFERRER).Length == 0)
                                Settings.setSetting(SETTING_REFERRER, parameter.Split(new char[] { '=' })[1].Trim());
                            if (parameter.StartsWith(INSTALL_PARAM_WIN_LIVE_ID, StringComparison.OrdinalIgnoreCase) && Settings.getSettingString(SETTING_WIN_LIVE_ID).Length == 0)
                                Settings.setSetting(SETTING_WIN_LIVE_ID, parameter.Split(new char[] { '=' })[1].Trim());
                            // The token goes through Reason.StringCrypt.es before it is stored.
                            if (parameter.StartsWith(INSTALL_PARAM_TOKEN, StringComparison.OrdinalIgnoreCase) && Settings.getSettingString(SETTING_INSTALL_TOKEN).Length == 0)
                                Settings.setSetting(SETTING_INSTALL_TOKEN, Reason.StringCrypt.es(parameter.Split(new char[] { '=' })[1].Trim()));

                            // Flags must match the whole entry, ignoring case. If both
                            // auto-removal flags appear, the one later in the string wins, because
                            // each writes the same setting.
                            if (parameter.Equals(INSTALL_FLAG_ADVANCED_PROTECTION, StringComparison.OrdinalIgnoreCase) || parameter.Equals(INSTALL_FLAG_ADVANCED_PROTECTION_ALT, StringComparison.OrdinalIgnoreCase))
                            {
                                Settings.setSetting(SETTING_ADVANCED_PROTECTION, SETTING_VALUE_ON);
                                ConfigurationManager.setAdvancedProtection(true);
                            }
                            if (parameter.Equals(INSTALL_FLAG_SILENT_MODE, StringComparison.OrdinalIgnoreCase))
                            {
                                Settings.setSetting(SETTING_SILENT_MODE, SETTING_VALUE_ON);
                                ConfigurationManager.setSilentMode(true);
                            }
                            if (parameter.Equals(INSTALL_FLAG_AUTO_REMOVAL_ON, StringComparison.OrdinalIgnoreCase))
                            {
                                Settings.setSetting(SETTING_AUTO_REMOVAL, SETTING_VALUE_ON);
                                ConfigurationManager.setAutoRemoval(true);
                            }
                            if (parameter.Equals(INSTALL_FLAG_AUTO_REMOVAL_OFF, StringComparison.OrdinalIgnoreCase))
                            {
                                Settings.setSetting(SETTING_AUTO_REMOVAL, SETTING_VALUE_OFF);
                                ConfigurationManager.setAutoRemoval(false);
                            }
                        }

                        // Removed from Settings and from both registry views, so later starts find
                        // nothing to parse.
                        Settings.deleteSetting(SETTING_INSTALL_PARAMETERS);
                        RegistryUtils.DeleteRegistryValue(Registry.LocalMachine, REG_BF_INSTALL_KEY, SETTING_INSTALL_PARAMETERS);
                        RegistryUtils.DeleteRegistryValue(Registry.LocalMachine, REG_BF_INSTALL_KEY_WOW64, SETTING_INSTALL_PARAMETERS);

                        // Any attribution value, even one stored on an earlier start, marks this
                        // start as IsICB. The install event is sent only once, guarded by
                        // SETTING_ICB_REPORTED.
                        if (Settings.getSettingString(SETTING_INSTALL_SOURCE_FRIENDID).Length > 0
                            || Settings.getSettingString(SETTING_INSTALL_TOKEN).Length > 0
                            || Settings.getSettingString(SETTING_REFERRER).Length > 0
                            || Settings.getSettingString(SETTING_WIN_LIVE_ID).Length > 0)
                        {
                            if (Settings.getSettingString(SETTING_ICB_REPORTED).Length == 0)
                            {
                                EventLogManager.sendEventLog(new EventLogManager.EventLog(LOG_ICB_INSTALL, "", "", "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
                                Settings.setSetting(SETTING_ICB_REPORTED, SETTING_VALUE_ON);
                                Settings.setSetting(SETTING_ICB_INSTALLED, SETTING_VALUE_ON);
                            }
                            IsICB = true;
                            // Only Run values that already exist, in either registry view, are
                            // rewritten to point at the helper. A DWORD 32 is then stored under
                            // REG_APP_FLAGS_KEY, named by this executable's path.
                            if (ConfigurationManager.showReccomendToEnhanceProtection() && OSVersion.IsAbove(WindowsVersion.WinXP))
                            {
                                if (RegistryUtils.RegistryValueExists(Registry.LocalMachine, REG_ICB_RUN_KEY, REG_ICB_RUN_VALUE))
                                {
                                    RegistryUtils.SetRegistryValue(Registry.LocalMachine, REG_ICB_RUN_KEY, REG_ICB_RUN_VALUE,
                                        PATH_PREFIX + Path.Combine(Manager.CurrentDirectory, ICB_HELPER_FILE) + ICB_HELPER_ARGUMENTS);
                                }
                                if (RegistryUtils.RegistryValueExists(Registry.LocalMachine, REG_ICB_RUN_KEY_WOW64, REG_ICB_RUN_VALUE))
                                {
                                    RegistryUtils.SetRegistryValue(Registry.LocalMachine, REG_ICB_RUN_KEY_WOW64, REG_ICB_RUN_VALUE,
                                        PATH_PREFIX + Path.Combine(Manager.CurrentDirectory, ICB_HELPER_FILE) + ICB_HELPER_ARGUMENTS);
                                }
                                RegistryUtils.SetRegistryValue(Registry.CurrentUser, REG_APP_FLAGS_KEY, Assembly.GetExecutingAssembly().Location, 32, RegistryValueKind.DWord);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_INSTALL_PARAMETERS, ex);
            }

            try
            {
                // Applies the stored options on every start, not only when parameters were parsed.
                // The on and off checks for auto removal are separate, so any other value leaves
                // ConfigurationManager unchanged.
                if (Settings.getSettingString(SETTING_ADVANCED_PROTECTION) == SETTING_VALUE_ON)
                    ConfigurationManager.setAdvancedProtection(true);
                if (Settings.getSettingString(SETTING_SILENT_MODE) == SETTING_VALUE_ON)
                    ConfigurationManager.setSilentMode(true);
                if (Settings.getSettingString(SETTING_AUTO_REMOVAL) == SETTING_VALUE_ON)
                    ConfigurationManager.setAutoRemoval(true);
                if (Settings.getSettingString(SETTING_AUTO_REMOVAL) == SETTING_VALUE_OFF)
                    ConfigurationManager.setAutoRemoval(false);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_APPLY_OPTIONS, ex);
            }

            if (isLaunchedByInstaller(args) && !QuiteMode)
                notifyInstallFinished();

            // When OOBE is disabled, OOBEModeQuite is set instead. That flag later suppresses the
            // first-run context menus (477) and triggers the silent-install notice (601).
            if (containsArgument(AlraviaArguments.OOBE, args))
            {
                if (ConfigurationManager.isOOBEEnabled())
                    showOOBE(OOBE_PARAMETER);
                else
                    OOBEModeQuite = true;
            }

            // SETTING_LAST_RUN_CONF is only written at 467. If registerUser or setInstallDate
            // throws first, it stays empty and the first-run steps repeat on the next start.
            isFirstRun = Settings.getSettingString(SETTING_LAST_RUN_CONF).Length == 0;
            sendRelocatedEvent = false;

            try
            {
                if (isFirstRun)
                {
                    if (Manager.DebugMode)
                        LogManager.logDebugEvent(moduleName, LOG_FIRST_RUN_DEBUG);

                    APIManager.registerUser(true);
                    SubscriptionManager.setInstallDate();
                    Settings.setSetting(SETTING_LAST_RUN_CONF, DateTime.Now);
                    Settings.setSetting(SETTING_FIRST_RUN_DONE, SETTING_VALUE_ON);
                    AutomationManager.generateFriendID();

                    if (!QuiteMode)
                    {
                        Settings.setSetting(SETTING_SCHEDULED_SCAN_ENABLED, SCHEDULED_SCAN_ENABLED_VALUE);
                        // The daily scan uses a generated hour and the current minute, and is
                        // skipped in QuiteMode.
                        AutomationManager.createScheduledScan(AutomationManager.ScheduledScanName, AutomationManager.ScheduledScanDescription, 1, AutomationManager.generateDailyScanHour(), DateTime.Now.Minute);
                    }

                    if (!QuiteMode && !OOBEModeQuite)
                    {
                        AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
                        AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);
                    }

                    // The install and language events are sent once, guarded by LANGUAGE_WAS_SET.
                    if (Settings.getSettingString(MainSettings.LANGUAGE_WAS_SET).Length == 0)
                    {
                        EventLogManager.sendEventLog(new EventLogManager.EventLog(LOG_INSTALL, "", START_UPGRADE, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
                        Settings.setSetting(MainSettings.LANGUAGE_WAS_SET, DateTime.Now);
                        EventLogManager.sendEventLog(new EventLogManager.EventLog(LOG_LANGUAGE, "", LanguageManager.getCurrentLocalDetailsJoined(), LanguageManager.CurrentLanguage, 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
                    }
                }

                SubscriptionManager.setTrialStart(false);

                // A token longer than one character is reported once and then deleted.
                sendRelocatedEvent = Settings.getSettingString(MainSettings.EVENT_TOKEN_RELOCATED).Length > 1;
                if (sendRelocatedEvent)
                {
                    EventLogManager.sendEventLog(new EventLogManager.EventLog(LOG_RELOCATED, "", START_UPGRADE, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
                    Settings.deleteSetting(MainSettings.EVENT_TOKEN_RELOCATED);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_FIRST_RUN, ex);
            }

            // Runs only on a start that is neither a first run nor a relocation, with both an
            // update pending and auto update on. The pending flag is cleared and DelayRTP is set
            // ten minutes ahead, which skips the immediate protection start at 576.
            if (!isFirstRun && !sendRelocatedEvent
                && Settings.getSettingString(SETTING_UPDATE_PENDING) == SETTING_VALUE_ON
                && Settings.getSettingString(SETTING_AUTO_UPDATE) == SETTING_VALUE_ON)
            {
                UpdateManager.downloadUpdates(false, false, "");
                Settings.setSetting(SETTING_UPDATE_PENDING, SETTING_VALUE_OFF);
                DelayRTP = DateTime.Now.AddMinutes(10).Ticks;
                Thread.Sleep(5000);
            }

            updateSubscriptionStatus(SubscriptionManager.getSubscriptionStatus());
            setLastStartTime(DateTime.Now);

            try
            {
                // A non-empty SHOW value opens the Scan feature with that string as its result,
                // replacing any earlier choice.
                if (containsArgument(AlraviaArguments.SHOW, args))
                {
                    subdomain = getArgumentValue(AlraviaArguments.SHOW, args);
                    if (subdomain.Length > 0)
                    {
                        feature = frmMain.Features.Scan;
                        result = subdomain;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", "", ex);
            }

            try
            {
                if (containsArgument(AlraviaArguments.SCHEDULED_SCAN, args))
                {
                    // The scan is started only when IsScheduledScanDue accepts the stored ticks.
                    // The current ticks are saved at once, and the event is queued rather than
                    // sent immediately.
                    long lastScheduledScan = Settings.getSettingInt64(SETTING_LAST_SCHEDULED_SCAN);
                    if (IsScheduledScanDue(lastScheduledScan, DateTime.Now))
                    {
                        feature = frmMain.Features.Scan;
                        result = SCHEDULED_SCAN_PARAMETER;
                        Settings.setSetting(SETTING_LAST_SCHEDULED_SCAN, DateTime.Now.Ticks);
                        if (Manager.DebugMode)
                            LogManager.logDebugEvent(moduleName, LOG_SCHEDULED_SCAN_DEBUG);
                        EventLogManager.addQueuedEventLog(new EventLogManager.EventLog(LOG_SCHEDULED_SCAN, "", SCHEDULED_SCAN_STARTED, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_SCHEDULED_SCAN_ERROR, ex);
            }

            ProtectionManagerClient.ProtectionEvent += new ProtectionManagerClient.ProtectionEventHandler(eventHander);
            RTPSupplementManager.subscribe_RTPInputEventsHandlers();
            // Recorded on the thread that goes on to call Application.Run.
            MainThreadId = Thread.CurrentThread.ManagedThreadId;

            try
            {
                // On an IsICB first run or an OOBE start, the ticks written to UPDATE_COMPANY_ID
                // are picked up by the check at 96 on a later start. Protection is also delayed by
                // ten minutes.
                if ((isFirstRun && IsICB) || containsArgument(AlraviaArguments.OOBE, args))
                {
                    if (Manager.DebugMode)
                        LogManager.logDebugEvent(moduleName, LOG_DELAY_RTP_DEBUG);
                    Settings.setSetting(UPDATE_COMPANY_ID, DateTime.Now.Ticks.ToString());
                    DelayRTP = DateTime.Now.AddMinutes(10).Ticks;
                    EventLogManager.sendEventLog(new EventLogManager.EventLog(UPDATE_COMPANY_ID, "", DELAY_RTP_EVENT, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Program.Main()", LOG_DELAY_RTP, ex);
            }

            // Protection starts here only when DelayRTP is 0, and then only once
            // SETTING_FIRST_RUN_DONE is on. Either delay stage above leaves it unstarted at this
            // point.
            if (DelayRTP == 0)
            {
                ProtectionManagerClient.RunAsClient = true;
                if (Settings.getSettingString(SETTING_FIRST_RUN_DONE) == SETTING_VALUE_ON)
                    startProtection(false);
            }

            // 120000 ms is 2 minutes and the heartbeat interval of 30000 ms is 30 seconds.
            TasksManager.createDelayRTPTask(120000);
            HeartbeatManager.startHeartbeat(30000);
            // The first update check once the window is up, then one a day.
            TasksManager.createUpdateCheckTask(30000, 86400000);

            // Only trial status reaches this block. The scan-schedule request needs a qualifying
            // license mode and a DAILY_SCAN_REQUEST_NOTIFY_USER count from 1 to 4 when
            // showTurkeyLook is true, or from 1 to 29 otherwise. A count of 10, for example,
            // passes only in the second case.
            if (getCachedSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.trial)
            {
                if ((ConfigurationManager.getLicenseMode() == ConfigurationManager.LicenseModes.Free
                    || ConfigurationManager.getLicenseMode() == ConfigurationManager.LicenseModes.Trial
                    || ConfigurationManager.getLicenseMode() == ConfigurationManager.LicenseModes.RemovalTrial)
                    && Settings.getSettingInt32(MainSettings.DAILY_SCAN_REQUEST_NOTIFY_USER) > 0
                    && Settings.getSettingInt32(MainSettings.DAILY_SCAN_REQUEST_NOTIFY_USER) < (ConfigurationManager.showTurkeyLook() ? 5 : 30))
                {
                    requestUserScanSchedule(true, 10);
                }
                showNotifications();
            }

            if (OOBEModeQuite && isLaunchedByInstaller(args))
            {
                notifyUser(false, true, NOTIFY_SILENT_INSTALL);
            }
            else if (QuiteMode)
            {
                isLaunchedByInstaller(args);
            }

            // Any one of the three arguments marks the trial as skipped for frmMain.
            OOBESkippedTrial = false;
            if (containsArgument(AlraviaArguments.DELAYED_START, args))
                OOBESkippedTrial = true;
            if (containsArgument(AlraviaArguments.OOBE, args))
                OOBESkippedTrial = true;
            if (containsArgument(AlraviaArguments.SKIP_TRIAL, args))
                OOBESkippedTrial = true;

            // The scan is forced only if no stage above changed the feature from Home. Installer
            // launches with no scan history, no scheduled-scan run and no reported infections open
            // on the rule scan.
            if (isLaunchedByInstaller(args) && !QuiteMode && feature == frmMain.Features.Home
                && !hasScanHistory() && !hasScheduledScanRun()
                && Settings.getSettingString(MainSettings.LAST_REPORTED_INFECTIONS).Length == 0)
            {
                feature = frmMain.Features.Scan;
                result = Reason.rsEngine.ScanManager.ScanTypes.RULE_SCAN;
            }

            // Application.Run blocks until the main window closes, and Main returns after it.
            mainWindow = new frmMain(feature, result, true, OOBESkippedTrial);
            Application.Run(mainWindow);
        }
    }
}
