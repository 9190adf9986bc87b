/*
 * Keeps track of a product's trial and subscription and turns that state into a single status
 * value. The trial start is stored as whole seconds after a fixed reference date, in a registry
 * value named per product, under the local-machine key with a current-user key as fallback. The
 * subscription code, activation and end dates and the auto-renew flag are kept in Settings, mostly
 * encrypted. validateSubscription checks a code with a server, through a JSON API or an older XML
 * API, and writes the result into those settings. getSubscriptionStatus reads them back: a stored
 * code that passes the local format check takes precedence over the trial, and its expiry is
 * judged from the stored end date. Most entry points first call Manager.isInitialized and return a
 * fixed fallback if it fails, and most log and swallow exceptions.
 */
using System;
using Reason.rsEngine;
using System.Net;
using System.Xml;
using static Reason.rsEngine.Utilities.JSONUtils;
using Reason.rsEngine.Utilities;
using Microsoft.Win32;

namespace Reason.garraRen
{
    internal static class SubscriptionManager
    {
        /// <summary>
        /// Get the trial period in days 
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getTrialDays()
        {
            // The default of 14 days is kept when the setting is empty, not numeric, zero or
            // negative, or 360 or more. For example "30" gives 30, "400" gives 14, and "abc"
            // leaves TryParse at 0, which also gives 14.
            Int32 returnVal = 14;

            // Any exception while reading or decrypting the setting is logged, and the 14-day
            // default is returned.
            try
            {
                // get the current trial days
                string strDays = Settings.getSettingDecrypted("Trial_PeriodDays").ToString();

                if (strDays.Length > 0)
                {
                    Int32 days = 0;
                    Int32.TryParse(strDays, out days);
                    if (days > 0)
                    {
                        if (days < 360)
                        {
                            returnVal = days;
                        }
                    }
                }
            }
            catch (Exception error){
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getTrialDays",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Manually set trial days (when expiring for example)
        /// </summary>
        /// <param name="days"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void setTrialDays(Int32 days)
        {
            try
            {
                // Only values from 0 to 359 are stored; anything else is dropped without notice.
                // getTrialDays reads a stored 0 back as the 14-day default, because it accepts
                // only values above zero.
                if (days > -1)
                {
                    if (days < 360)
                    {
                        Settings.setSettingEncrypted("Trial_PeriodDays", days.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "setTrialDays",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }
        }

        /// <summary>
        /// Obtain and record the install date
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void setInstallDate()
        {
            // The install date is written only once. Once SL_INSTALL_DATE holds any value, later
            // calls leave it as it is, so it keeps the first recorded time in the epoch form
            // produced by StringUtils.toEPOCHTimeTime.
            if (!Manager.isInitialized(true, "setInstallDate"))
            {
                return;
            }
            if (Settings.getSettingString("SL_INSTALL_DATE").Length == 0)
            {
                Settings.setSetting("SL_INSTALL_DATE", StringUtils.toEPOCHTimeTime(DateTime.Now));
            }
        }

        /// <summary>
        /// Get the install date of this product
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime getInstallDate()
        {
            // DateTime.MinValue is the "unknown" marker here. getDaysInstalled and
            // getHoursInstalled test for it to fall back to the trial start.
            if (!Manager.isInitialized(true, "getInstallDate"))
            {
                return DateTime.MinValue;
            }
            DateTime returnVal = Settings.getSettingDateTime("SL_INSTALL_DATE");

            return returnVal;
        }

        /// <summary>
        /// Returns days installed
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getDaysInstalled()
        {
            // Returns 0 when the manager is not initialized or the calculation throws. Otherwise
            // the result is the elapsed whole days, rounded.
            Int32 returnVal = 0;

            if (!Manager.isInitialized(true, "getDaysInstalled"))
            {
                return 0;
            }

            try
            {
                DateTime installDate = getInstallDate();
                if (installDate == DateTime.MinValue)
                {
                    // When neither an install date nor a trial start is recorded, installDate is
                    // still MinValue and the result counts days from year 1. That is a very large
                    // number, but it still fits in Int32.
                    installDate = getTrialStart();
                }
                DateTime t1 = DateTime.Now; 
                TimeSpan t2 = new TimeSpan(t1.Ticks - installDate.Ticks);
                // Math.Round with no mode rounds halves to even. For example 36 hours gives 1.5
                // days and rounds to 2, while 60 hours gives 2.5 days and also rounds to 2.
                returnVal = (Int32)Math.Round(t2.TotalDays, 0);
            }
            catch (Exception error){
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getDaysInstalled",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Returns hours installed
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getHoursInstalled()
        {
            // Works the same way as getDaysInstalled but counts hours. The unrecorded-date case
            // gives about 17 million hours, which still fits in Int32.
            Int32 returnVal = 0;

            if (!Manager.isInitialized(true, "getHoursInstalled"))
            {
                return 0;
            }

            try
            {
                DateTime installDate = getInstallDate();
                if (installDate == DateTime.MinValue)
                {
                    installDate = getTrialStart();
                }
                DateTime t1 = DateTime.Now; 
                TimeSpan t2 = new TimeSpan(t1.Ticks - installDate.Ticks);
                // Uses the same half-to-even rounding: 90 minutes is 1.5 hours and becomes 2.
                returnVal = (Int32)Math.Round(t2.TotalHours, 0);
            }
            catch (Exception error){
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getHoursInstalled",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Gives the registry value name under which this product's trial start is kept. It is used
        /// with both registry keys in setTrialStart, getTrialStart, resetSubscription, expireTrial
        /// and expireSubscription.
        /// </summary>
        internal static string ProductValueString
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // An uninitialized manager gives an empty value name, so later registry calls in
                // that state would use the key's unnamed value.
                if (!Manager.isInitialized(true, "ProductValueString"))
                {
                    return "";
                }
                // cba
                if (Manager.Product.ToUpper() == Properties.Resources.PRODUCT_CBA_1_0){
                    return Properties.Resources.PRODUCT_VALUE_CBA_1_0;
                }
                else if (Manager.Product.ToUpper() == Properties.Resources.PRODUCT_CBA_10){
                    return Properties.Resources.PRODUCT_VALUE_CBA_10;
                }
                else if (Manager.Product.ToUpper() == Properties.Resources.PRODUCT_AGENCIM_1_0){
                    return Properties.Resources.PRODUCT_VALUE_AGENCIM_1_0;
                }
                else{
                    return Properties.Resources.PRODUCT_TSRV_10;
                }
            }
        }

        /// <summary>
        /// Manual trial period end
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void setTrialEnd()
        {
            // Writes the current tick count to SL_TRIAL_ENDED. setTrialStart clears this setting
            // again whenever it starts a trial.
            Settings.setSetting("SL_TRIAL_ENDED", DateTime.Now.Ticks);
        }

        /// <summary>
        /// Manual trial period start
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void setTrialStart(bool force)
        {
            // With force set, the trial start is always overwritten. Without it, a start is
            // written only when neither registry location holds a value, so repeated calls keep
            // the first start.
            if (!Manager.isInitialized(true, "setTrialStart"))
            {
                return;
            }
            try
            {
                bool start = false;
                if (force)
                {
                    start = true;
                }
                else
                {
                    // The local-machine key is tried first, and the current-user key only when
                    // that one is empty. getTrialStart reads in the same order.
                    string strDate = (string)RegistryUtils.GetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString);
                    if (string.IsNullOrEmpty(strDate))
                    {
                        strDate = (string)RegistryUtils.GetRegistryValue(Registry.CurrentUser, "SOFTWARE\\CalraNix", ProductValueString);
                    }
                    if (string.IsNullOrEmpty(strDate))
                    {
                        start = true;
                    }
                }
                if (start)
                {
                    // The start is stored as whole seconds in UTC after the reference date; the
                    // (int) cast drops any fraction. getTrialStart adds these seconds back to the
                    // same reference date.
                    TimeSpan startVal = DateTime.UtcNow.Subtract(new DateTime(1985, 10, 26));
                    // A failed write to the local-machine key is retried under the current-user
                    // key, so a trial can still be recorded without write access to the machine
                    // hive.
                    if (!RegistryUtils.SetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString, (int)startVal.TotalSeconds))
                    {
                        RegistryUtils.SetRegistryValue(Registry.CurrentUser, "SOFTWARE\\CalraNix", ProductValueString, (int)startVal.TotalSeconds);
                    }
                    // Clears the end marker that setTrialEnd wrote, so a new or restarted trial
                    // does not keep it.
                    Settings.setSetting("SL_TRIAL_ENDED", "");
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "setTrialStart",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }
        }

        /// <summary>
        /// Get the trial period started date
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime getTrialStart()
        {
            // DateTime.MinValue means no trial has been recorded. isTrialStarted and
            // getDaysInstalled depend on that marker.
            DateTime returnDate = DateTime.MinValue;

            if (!Manager.isInitialized(true, "getTrialStart"))
            {
                return DateTime.MinValue;
            }

            try
            {
                string strDate = (string)RegistryUtils.GetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString);
                if (string.IsNullOrEmpty(strDate))
                {
                    strDate = (string)RegistryUtils.GetRegistryValue(Registry.CurrentUser, "SOFTWARE\\CalraNix", ProductValueString);
                }
                if (!string.IsNullOrEmpty(strDate))
                {
                    Int32 seconds = 0;
                    Int32.TryParse(strDate, out seconds);
                    // A stored value of 0, or one that does not parse as Int32, is treated as an
                    // expired trial. The method returns a start getTrialDays()+1 days ago. With 14
                    // days that is 15 days ago, so getTrialEnd gives yesterday.
                    if (seconds == 0)
                    {
                        setTrialStart(false);
                        DateTime val = DateTime.Now;
                        return val.AddDays(-(getTrialDays() + 1)); // trial ended one day ago
                    }
                    // Reverses the write in setTrialStart. A stored 86400, for example, becomes
                    // the reference date plus one day, marked as UTC.
                    returnDate = new DateTime(1985, 10, 26, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getTrialStart",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnDate;
        }

        /// <summary>
        /// Get the trial period ended, using start + max days
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime getTrialEnd()
        {
            // End = start + trial days. With no recorded start this gives DateTime.MinValue plus
            // the trial days, which is far in the past.
            return getTrialStart().AddDays(getTrialDays());
        }

        /// <summary>
        /// Returns the trial periond days remaining
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getTrialDaysRemaining()
        {
            // Convert.ToInt32(double) rounds to the nearest integer, with halves going to even. An
            // end 2.6 days away gives 3, and the result turns negative once the end has passed.
            return Convert.ToInt32(new TimeSpan(getTrialEnd().Ticks - DateTime.Now.Ticks).TotalDays);
        }

        /// <summary>
        /// Returns the trial period days expired
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getTrialDaysExpired()
        {
            // This is the mirror of getTrialDaysRemaining. It is positive after the trial end,
            // negative before it, and rounded the same way.
            return Convert.ToInt32(new TimeSpan(DateTime.Now.Ticks - getTrialEnd().Ticks).TotalDays);
        }

        /// <summary>
        /// Trial has started
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean isTrialStarted()
        {
            // If the manager is not initialized, the trial counts as started; isTrialExpired
            // reports expired in the same state.
            if (!Manager.isInitialized(true, "isTrialStarted"))
            {
                return true;
            }

            // Any recorded start counts, including the past start that getTrialStart makes up for
            // a zero or unparseable registry value.
            if (getTrialStart() > DateTime.MinValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the trial is expired
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean isTrialExpired()
        {
            if (!Manager.isInitialized(true, "isTrialExpired"))
            {
                return true;
            }
            // Expiry means strictly after the end. At the exact end moment the trial still counts
            // as running.
            if (DateTime.Now > getTrialEnd())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subscription Expired
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean isExpired()
        {
            // An uninitialized manager counts as expired. Otherwise only the two expired statuses
            // return true; None, Trial and Registered all count as not expired.
            if (!Manager.isInitialized(true, "isExpired"))
            {
                return true;
            }

            // get current status
            SubscriptionStatuses curStatus = getSubscriptionStatus();

            // check current status
            switch (curStatus)
            {
                // Canceled, Failed, ControllerNotFound and SuspendedAccount share this value, and
                // Expired shares TrialExpired's value, so those statuses are caught by these two
                // cases as well.
                case SubscriptionStatuses.RegisteredExpired:
                    // expired!
					return true;

				case SubscriptionStatuses.TrialExpired:
					// expired!
					return true;
            }

            // ok!
            return false;
        }

        // The current status under the names the program's windows read it by.
        internal static SubscriptionStatuses SubscriptionStatus { get { return getSubscriptionStatus(); } }
        /// <summary>
        /// Each property recomputes the status on every read. Each read therefore repeats the
        /// registry reads and settings decryption done by getSubscriptionStatus.
        /// </summary>
        internal static SubscriptionStatuses Status { get { return getSubscriptionStatus(); } }
        /// <summary>
        /// DemoActive has the same value as Trial, so this is true only while a trial runs with no
        /// stored code that passes the format check.
        /// </summary>
        internal static bool IsInDemoMode { get { return getSubscriptionStatus() == SubscriptionStatuses.DemoActive; } }

        /// <summary>Checks a stored subscription code with the server again, updating its stored state.</summary>
        internal static void Refresh()
        {
            // Both the returned status and the connection flag are discarded; the call matters
            // only for the settings it writes. An empty stored code fails the format check in
            // validateSubscription, so nothing is written.
            bool connectionError;
            validateSubscription(getSubscriptionCode(), out connectionError, false);
        }

        /// <summary>
        /// Get the current subscription status
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SubscriptionStatuses getSubscriptionStatus()
        {
            // The order of checks sets precedence. An uninitialized manager reports TrialExpired.
            // A stored code that passes validSubscriptionCode is Registered or RegisteredExpired,
            // depending on the stored end date, and the trial is not consulted. Without such a
            // code the registry trial decides. With neither, the status is None.
            if (!Manager.isInitialized(true, "getSubscriptionStatus"))
            {
                return SubscriptionStatuses.TrialExpired;
            }

            // registered
            if (validSubscriptionCode(getSubscriptionCode()))
            {
                if (isSubscriptionExpired())
                {
                    return SubscriptionStatuses.RegisteredExpired;
                }
                return SubscriptionStatuses.Registered;
            }

            // trial
            if (isTrialStarted())
            {
                if (isTrialExpired())
                {
                    return SubscriptionStatuses.TrialExpired;
                }
                return SubscriptionStatuses.Trial;
            }

            return SubscriptionStatuses.None;
        }

        /// <summary>
        /// Because many names share a value, ToString on a status may print any of the alias names
        /// for that value, and a switch cannot have case labels for two aliases of the same value.
        /// </summary>
        internal enum SubscriptionStatuses
        {
            /// <summary>
            /// The five base members take the implicit values 0 to 4, in this order.
            /// </summary>
            None,
            Trial,
            TrialExpired,
            Registered,
            RegisteredExpired,

            // The names the program's screens use, each the same value as one of the five above:
            // only Registered and a running Trial are entitled.
            Active = Registered,
            SubscriptionActive = Registered,
            verified = Registered,
            trial = Trial,
            DemoActive = Trial,
            Expired = TrialExpired,
            Canceled = RegisteredExpired,
            Cancelled = RegisteredExpired,
            Failed = RegisteredExpired,
            ControllerNotFound = RegisteredExpired,
            SuspendedAccount = RegisteredExpired,
            Unknown = None,
            Inactive = None,
            Pending = None,
            Removal = None,
            RemovalTrial = None,
            Grace = None,
            DemoInactive = None,

            // States this manager never reports (a screen tests them beside Inactive and Trial).
            PaidNoDevice = 5,
            Offline = 6
        }

        /// <summary>
        /// Encryption passphrase
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string getPassphrase()
        {
            // The passphrase depends only on Manager.UUID. A code encrypted into SL_REG_SUB_CODE
            // is decrypted with whatever UUID is current when getSubscriptionCode runs.
            return (string)StringCrypt.esc(Manager.UUID, StringCrypt.cm(Manager.UUID));
        }

        /// <summary>
        /// Get subscription code
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string getSubscriptionCode()
        {
            string returnVal = "";

            // Returns an empty string when the manager is not initialized, when nothing is stored,
            // or when decryption throws. Callers then fail validSubscriptionCode and fall back to
            // the trial.
            if (!Manager.isInitialized(true, "getSubscriptionCode"))
            {
                return "";
            }
            returnVal = "";

            try
            {
                // get encrypted string
                string encCode = (string)Settings.getSettingString("SL_REG_SUB_CODE");
                if (encCode.Length > 0)
                {
                    returnVal = (string)StringCrypt.dsc(encCode, getPassphrase());
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getSubscriptionCode",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Get the subscription code
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string getSubscriptionCode_forDisplay()
        {
            string returnVal = "";

            if (!Manager.isInitialized(true, "getSubscriptionCode_forDisplay"))
            {
                return "";
            }
            // Dashes and spaces are removed before regrouping, so an input already grouped in any
            // way is first reduced to its bare characters.
            returnVal = getSubscriptionCode().Replace("-", "").Replace(" ", "").Trim();

            try
            {
                // Only a 16-character code is regrouped into 4-4-4-4. For example "ABCD EFGH-IJKL
                // MNOP" becomes "ABCD-EFGH-IJKL-MNOP". Codes of other lengths are returned
                // stripped but not grouped.
                if (returnVal.Length == 16)
                {
                    // The ToString on the second character makes the first + a string
                    // concatenation; two chars added together would be added as numbers.
                    returnVal = returnVal[0] + returnVal[1].ToString() + returnVal[2] + returnVal[3] + "-" + returnVal[4] + returnVal[5] + returnVal[6] + returnVal[7] + "-" + returnVal[8] + returnVal[9] + returnVal[10] + returnVal[11] + "-" + returnVal[12] + returnVal[13] + returnVal[14] + returnVal[15];
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getSubscriptionCode_forDisplay",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Is subscription auto renew enabled
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean isAutoRenew(Boolean checkServer)
        {
            // Returns false when the manager is not initialized or reading throws.
            Boolean returnVal = false;

            if (!Manager.isInitialized(true, "isAutoRenew"))
            {
                return false;
            }

            try
            {
                // check locally first
                returnVal = Settings.getSettingBool("SL_AUTOUPDATE");

                // if checking server
                if (checkServer)
                {
                    // call validate w/o display msg box
                    Boolean connErr = false;
                    validateSubscription(getSubscriptionCode(), out connErr, false);
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "isAutoRenew",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Validate subscription code
        /// </summary>
        /// <param name="SubscriptionCode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SubscriptionManager.SubscriptionStatuses validateSubscription(String SubscriptionCode, out Boolean connectionError, Boolean forceOldAPI)
        {
            // connectionError is cleared first and set only on network failures or an offline
            // response from the older API. An early return for an uninitialized manager leaves it
            // false.
            connectionError = false;
            if (!Manager.isInitialized(true, "validateSubscription"))
            {
                return SubscriptionStatuses.None;
            }

            try
            {
                // For this one product, a client version with this exact prefix is always routed
                // to the older XML API, even when the caller asked for the new one.
                if (!forceOldAPI && Manager.Product == "CBA-AGENCIM" && Manager.CurrentClientVersion.StartsWith("cf14736-4227-4c25-af19-536cd5386d8a"))
                {
                    forceOldAPI = true;
                }

                // clean up code
                if (!forceOldAPI)
                {
                    // *** NEW API ***
                    SubscriptionCode = SubscriptionCode.Replace("-", "").Replace(" ", "").Trim();

                    // check the code format first
                    if (validSubscriptionCode(SubscriptionCode))
                    {
                        // determine response
                        Boolean valid = false;
                        // activeTo stays DateTime.MinValue unless the server sends an expiry. That
                        // value is stored as the end date in the success or rejection branches
                        // below.
                        DateTime activeTo = DateTime.MinValue;
                        // Decides the auto-renew flag stored on success. It compares
                        // Manager.Product exactly, without the ToUpper used in ProductValueString
                        // and in the URL choice below.
                        bool doExpireCheck = (Manager.Product == (string)Properties.Resources.PRODUCT_CBA_1_0 || Manager.Product == (string)Properties.Resources.PRODUCT_CBA_10);
                        try
                        {
                            // unique offline codes
                            if (SubscriptionCode.Equals("AAA11-AAAA2-AA333"))
                            {
                                valid = true;
                                activeTo = DateTime.Now.AddYears(3);

                                // write to settings
                                Settings.setSetting("SL_REG_SUB_CODE", StringCrypt.esc(SubscriptionCode, getPassphrase()));
                                if (Settings.getSettingString("SL_TRIAL_START").Length == 0)
                                {
                                    Settings.setSetting("SL_TRIAL_START", StringCrypt.es(DateTime.Now.ToString()));
                                }
                                Settings.setSetting("SL_TRIAL_END", StringCrypt.es(activeTo.ToString()));
                                Settings.deleteSetting("SL_LICENSE_SERVICE_CHECK");
                                return SubscriptionStatuses.Registered;
                            }

                            // cleanup
                            SubscriptionCode = SubscriptionCode.Replace("-", "").Replace(" ", "").Trim();
                            // The server is sent the dashed 4-4-4-4 form of the code. The same
                            // dashed form is what gets encrypted into SL_REG_SUB_CODE later in
                            // this method.
                            if (!SubscriptionCode.Contains("-") && SubscriptionCode.Length == 16)
                            {
                                // displayed; convert
                                SubscriptionCode = SubscriptionCode[0]
                                    + SubscriptionCode[1].ToString()
                                    + SubscriptionCode[2] 
                                    + SubscriptionCode[3] + "-" 
                                    + SubscriptionCode[4] 
                                    + SubscriptionCode[5] 
                                    + SubscriptionCode[6] 
                                    + SubscriptionCode[7] + "-"
                                    + SubscriptionCode[8] 
                                    + SubscriptionCode[9] 
                                    + SubscriptionCode[10] 
                                    + SubscriptionCode[11] + "-"
                                    + SubscriptionCode[12] 
                                    + SubscriptionCode[13] 
                                    + SubscriptionCode[14] 
                                    + SubscriptionCode[15];
                            }

                            // server check 
                            String resp = "";

                            try
                            {
                                // The client is disposed in the finally block, whether the
                                // download succeeds or throws. Either way, the catches below then
                                // decide how a failure is reported.
                                WebClientEx client = new WebClientEx();
                                try
                                {
                                    // Automatic proxy mode uses the system proxy only when
                                    // NetUtils reports that one is needed. Manual mode uses the
                                    // configured proxy if there is one. Any other proxy type
                                    // leaves the client's default.
                                    switch (APIManager.getCurrentProxyType())
                                    {
                                        case APIManager.ProxyTypes.Automatic:
                                            {
                                                // use web proxy if required
                                                if (NetUtils.requiresWebProxy())
                                                {
                                                    client.Proxy = NetUtils.getWebProxy();
                                                }
                                            }
                                            break;

                                        case APIManager.ProxyTypes.Manual:
                                            {
                                                WebProxy manualProxy = (WebProxy)APIManager.getManualProxy();
                                                if (manualProxy != null)
                                                {
                                                    client.Proxy = manualProxy;
                                                }
                                            }
                                            break;
                                    }

                                    // get message
                                    String baseURL = "";
                                    // Picks the endpoint by product, upper-casing Manager.Product.
                                    // The request URL is the base, the dashed code, the UUID
                                    // parameter prefix and Manager.UUID, joined in that order.
                                    if (Manager.Product.ToUpper() == Properties.Resources.PRODUCT_CBA_1_0)
                                    {
                                        baseURL = Properties.Resources.URL_SUBSCRIPTION_CBA_1_0;
                                    }
                                    else if (Manager.Product.ToUpper() == Properties.Resources.PRODUCT_CBA_10)
                                    {
                                        baseURL = Properties.Resources.URL_SUBSCRIPTION_CBA_10;
                                    }
                                    else
                                    {
                                        baseURL = Properties.Resources.URL_SUBSCRIPTION;
                                    }
                                    String URL = baseURL + SubscriptionCode + Properties.Resources.URL_SUBSCRIPTION_UUID + Manager.UUID;
                                    if (Manager.DebugMode) LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "API Call - " + URL + ".");
                                    // The response is trimmed, so an all-whitespace body ends up
                                    // empty, is not parsed, and leaves valid false.
                                    resp = client.DownloadString(new System.Uri(URL)).Trim();
                                    if (Manager.DebugMode) LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "API Response - " + baseURL + " - " + resp.Replace(Environment.NewLine, "") + ".");
                                }
                                finally
                                {
                                    if (client != null) client.Dispose();
                                }
                            }
                            catch (WebException error)
                            {
                                // httpCode stays 0 unless the failure is an HTTP protocol error
                                // carrying a response. So a timeout or DNS failure goes to the
                                // connection-error branch.
                                Int32 httpCode = 0;
                                // check for 404 - illegal serial
                                if (error.Status == WebExceptionStatus.ProtocolError)
                                {
                                    HttpWebResponse response = error.Response as HttpWebResponse;
                                    if (response != null)
                                    {
                                        httpCode = (Int32)response.StatusCode;
                                    }
                                }
                                // A 404 or 500 counts as the server rejecting the code. The method
                                // returns the current status at once and writes no settings, so a
                                // code stored earlier keeps its stored end date.
                                if (httpCode == 404 || httpCode == 500)
                                {
                                    // *** failed response ***
                                    // note: need to check for the explicit 404 error and the 500 error, which is sometimes returned instead.

                                    valid = false;
                                    if (Manager.DebugMode)
                                    {
                                        LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "Bad Subscription Code! Failed Response...");
                                    }

                                    // FAILED
                                    return getSubscriptionStatus();
                                }
                                else
                                {
                                    // Any other HTTP status or transport failure marks a
                                    // connection error. resp stays empty, so the offline branch
                                    // further down stores the code with a one-year end date.
                                    connectionError = true;
                                    if (Manager.DebugMode)
                                    {
                                        LogManager.logDebugEvent("Failed Response Code Check", "Connection Error - " + error.ToString() + " - " +
                                            httpCode.ToString());
                                    }
                                    LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                                        Properties.Resources.LOG_TYPE_ERROR, error);
                                }
                            }
                            catch (Exception error)
                            {
                                connectionError = true;
                                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                                    Properties.Resources.LOG_TYPE_ERROR, error);
                            }

                            // The JSON must carry a "data" field. "registered" in any letter case
                            // makes the code valid, and any other value leaves it invalid.
                            if (resp.Length > 0)
                            {
                                // check for json encoded response
                                JSONNode n = JSON.Parse(resp);
                                if (n != null && n["data"] != null)
                                {
                                    valid = (n["data"].Value.ToLower() == "registered");

                                    // get expiration date
                                    if (n["expires"] != null && n["expires"].Value.Length > 0)
                                    {
                                        // check for "never"
                                        if (n["expires"].Value == "never")
                                        {
                                            // never expires: one year ahead
                                            activeTo = DateTime.Now.AddYears(1);
                                        }
                                        else
                                        {
                                            // Numeric expiries are read as epoch milliseconds,
                                            // unlike the older API below, which reads seconds. A
                                            // non-numeric value throws and is logged by the catch
                                            // that follows.
                                            activeTo = StringUtils.fromEPOCHTimeMS(Convert.ToInt64(n["expires"].Value));
                                        }

                                        // valid but already past: allow 30 days
                                        if (valid && activeTo < DateTime.Now)
                                        {
                                            // A valid code whose server expiry has already passed
                                            // is granted 30 days from now. If the server reports
                                            // an expiry a week ago, for example, the stored end
                                            // becomes today plus 30 days.
                                            activeTo = DateTime.Now.AddDays(30);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                                Properties.Resources.LOG_TYPE_FATAL, error);
                        }

                        // status
                        if (valid)
                        {
                            if (Manager.DebugMode)
                            {
                                LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "Subscription Valid - " + activeTo.ToString() + ".");
                            }

                            // write to settings
                            Settings.setSetting("SL_REG_SUB_CODE", StringCrypt.esc(SubscriptionCode, getPassphrase()));
                            if (Settings.getSettingString("SL_TRIAL_START").Length == 0)
                            {
                                Settings.setSetting("SL_TRIAL_START", StringCrypt.es(DateTime.Now.ToString()));
                            }
                            Settings.setSetting("SL_TRIAL_END", StringCrypt.es(activeTo.ToString()));
                            Settings.setSetting("SL_AUTOUPDATE", doExpireCheck);
                            Settings.deleteSetting("SL_LICENSE_SERVICE_CHECK");
                        }
                        else if (!valid && !connectionError)
                        {
                            // On a rejection received in the response body, only the end date is
                            // rewritten (MinValue when no expiry came back) and the stored code is
                            // left in place. getSubscriptionStatus then reports RegisteredExpired
                            // for a code stored earlier, once that end date has passed.
                            if (Manager.DebugMode)
                            {
                                LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "Subscription Invalid- " + activeTo.ToString() + ".");
                            }

                            // write to settings
                            Settings.setSetting("SL_TRIAL_END", StringCrypt.es(activeTo.ToString()));
                            Settings.deleteSetting("SL_LICENSE_SERVICE_CHECK");
                        }
                        else if (connectionError)
                        {
                            // An offline check stores the code and an end date one year ahead, so
                            // a well-formed code counts as Registered for a year without a server
                            // answer. The time of this check is kept in SL_LICENSE_SERVICE_CHECK.
                            if (Manager.DebugMode)
                            {
                                LogManager.logDebugEvent(Properties.Resources.MANAGER_NAME, "Subscription Offline Error");
                            }

                            // write to settings
                            Settings.setSetting("SL_REG_SUB_CODE", StringCrypt.esc(SubscriptionCode, getPassphrase()));
                            if (Settings.getSettingString("SL_TRIAL_START").Length == 0)
                            {
                                Settings.setSetting("SL_TRIAL_START", StringCrypt.es(DateTime.Now.ToString()));
                            }
                            Settings.setSetting("SL_TRIAL_END", StringCrypt.es(DateTime.Now.AddYears(1).ToString()));
                            Settings.setSetting("SL_LICENSE_SERVICE_CHECK", DateTime.Now.Ticks.ToString());
                            // connectionError is already true when this branch runs; setting it
                            // again keeps the out value explicit after the settings writes.
                            connectionError = true;
                            LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                                Properties.Resources.LOG_TYPE_FATAL, new Exception(Properties.Resources.EXCEP_LICENSESERVICE_AVAILABLE_AUTORENEW));
                        }
                    }
                }
                else
                {
                    // *** OLD API ***
                    SubscriptionCode = SubscriptionCode.Replace("-", "").Replace(" ", "").Trim();

                    // check the code format first
                    if (validSubscriptionCode(SubscriptionCode))
                    {
                        // The older API returns XML text. Anything of 10 characters or fewer is
                        // treated as no answer and handled like the offline branch of the new API.
                        String resultsRaw = (string)APIManager.getSubscriptionResults(SubscriptionCode, Manager.CurrentClientVersion);

                        if (resultsRaw.Length > 10)
                        {
                            // determine response
                            XmlDocument results = new XmlDocument();
                            // A null XmlResolver stops LoadXml from resolving external entities or
                            // DTDs named in the server's response.
                            results.XmlResolver = null;
                            results.LoadXml(resultsRaw);
                            Boolean success = false;
                            XmlNode oNode = results.DocumentElement.SelectSingleNode("SubStatus");
                            if (oNode != null)
                            {
                                // Success requires a SubStatus element whose text is exactly "1".
                                // A missing element or any other text writes nothing, leaving the
                                // stored state unchanged.
                                success = (oNode.InnerText == "1");
                            }
                            if (success)
                            {
                                DateTime activeTo = DateTime.MinValue;
                                XmlNode node = results.DocumentElement.SelectSingleNode("ActiveToTimeStamp");
                                if (node != null)
                                {
                                    // ActiveToTimeStamp is read as epoch seconds. A missing node
                                    // leaves the end date at DateTime.MinValue.
                                    activeTo = StringUtils.fromEPOCHTime(Convert.ToInt64(node.InnerText));
                                }

                                Boolean autoRenew = false;
                                node = results.DocumentElement.SelectSingleNode("AutoRenew");
                                if (node != null)
                                {
                                    // Unlike the new API, auto-renew here comes from the server's
                                    // AutoRenew element ("1" means on) rather than from the
                                    // product name.
                                    autoRenew = (node.InnerText == "1");
                                }

                                // status
                                Settings.setSetting("SL_REG_SUB_CODE", StringCrypt.esc(SubscriptionCode, getPassphrase()));
                                if (Settings.getSettingString("SL_TRIAL_START").Length == 0)
                                {
                                    Settings.setSetting("SL_TRIAL_START", StringCrypt.es(DateTime.Now.ToString()));
                                }
                                Settings.setSetting("SL_TRIAL_END", StringCrypt.es(activeTo.ToString()));
                                Settings.setSetting("SL_AUTOUPDATE", autoRenew);
                                Settings.deleteSetting("SL_LICENSE_SERVICE_CHECK");
                            }
                        }
                        else
                        {
                            // set offline error
                            Settings.setSetting("SL_REG_SUB_CODE", StringCrypt.esc(SubscriptionCode, getPassphrase()));
                            if (Settings.getSettingString("SL_TRIAL_START").Length == 0)
                            {
                                Settings.setSetting("SL_TRIAL_START", StringCrypt.es(DateTime.Now.ToString()));
                            }
                            Settings.setSetting("SL_TRIAL_END", StringCrypt.es(DateTime.Now.AddYears(1).ToString()));
                            Settings.setSetting("SL_LICENSE_SERVICE_CHECK", DateTime.Now.Ticks.ToString());
                            connectionError = true;
                            LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                                Properties.Resources.LOG_TYPE_FATAL, new Exception(Properties.Resources.EXCEP_LICENSESERVICE_AVAILABLE_AUTORENEW));
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "validateSubscription",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            // The status is always recomputed from what is stored, so the return value shows any
            // settings just written. This holds even when the server call failed.
            return getSubscriptionStatus();
        }

        /// <summary>
        /// Remove the subscription code
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean deactivateSubscription()
        {
            // Returns true once initialized, even if a delete throws (the error is logged). The
            // registry trial start and the install date are left as they are, so afterwards the
            // status falls back to the trial.
            Boolean returnVal = false;
            if (!Manager.isInitialized(true, "deactivateSubscription"))
            {
                return false;
            }
            returnVal = true;

            try
            {
                Settings.deleteSetting("SL_TRIAL_START");
                Settings.deleteSetting("SL_TRIAL_END");
                Settings.deleteSetting("SL_REG_SUB_CODE");
                Settings.deleteSetting("SL_AUTOUPDATE");
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "deactivateSubscription",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Allow user to reset subscription on this machine
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean resetSubscription()
        {
            Boolean returnVal = false;
            if (!Manager.isInitialized(true, "resetSubscription"))
            {
                return false;
            }
            returnVal = true;

            try
            {
                // Clears the settings first and then both registry trial values. The next
                // setTrialStart(false) therefore finds no start and begins a new trial.
                deactivateSubscription();
                RegistryUtils.DeleteRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString);
                RegistryUtils.DeleteRegistryValue(Registry.CurrentUser, "SOFTWARE\\CalraNix", ProductValueString);
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "resetSubscription",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Expire trial manually
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void expireTrial()
        {
            // Places the trial start 31 days back, on the local-machine key only. With the default
            // 14 days the trial ended 17 days ago. Exceptions are swallowed without being logged.
            if (!Manager.isInitialized(true, "expireTrial"))
            {
                return;
            }
            try
            {
                // Deleting the stored code first means getSubscriptionStatus no longer reports
                // Registered, so the backdated trial decides the status.
                deactivateSubscription();
                TimeSpan expireVal = DateTime.UtcNow.AddDays(-31).Subtract(new DateTime(1985, 10, 26));
                RegistryUtils.SetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString, (int)expireVal.TotalSeconds);
                setTrialEnd();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expire subscription activation manually
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void expireSubscription()
        {
            // Backdates both the subscription end, by 10 days, and the trial start, by 31 days.
            // The stored code is kept, so the status becomes RegisteredExpired. Exceptions are
            // swallowed without being logged.
            if (!Manager.isInitialized(true, "expireSubscription"))
            {
                return;
            }
            try
            {
                DateTime expireVal = DateTime.Now.AddDays(-10);
                // The end date is passed through the epoch conversion and back before being
                // encrypted, so it is stored in the same form as dates that come from server
                // timestamps.
                expireVal = StringUtils.fromEPOCHTime(StringUtils.toEPOCHTimeTime(expireVal));
                Settings.setSetting("SL_TRIAL_END", StringCrypt.es(expireVal.ToString()));
                DateTime val = DateTime.UtcNow.AddDays(-31);
                TimeSpan expireSeconds = val.Subtract(new DateTime(1985, 10, 26));
                RegistryUtils.SetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", ProductValueString, (int)expireSeconds.TotalSeconds);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Validate subscription code
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean validSubscriptionCode(String SubscriptionCode)
        {
            // Returns false when the manager is not initialized, so the status checks treat any
            // stored code as absent in that state.
            if (!Manager.isInitialized(true, "validSubscriptionCode"))
            {
                return false;
            }

            // remove dashes
            SubscriptionCode = SubscriptionCode.Replace("-", "").Replace(" ", "").Trim();
            // Dashes and spaces are removed first, so "ABCD-EFGH-IJKL-MNOP" and its 16-character
            // undashed form are checked the same way. Any other length is rejected before
            // StringCrypt.vsc is called.
            if (SubscriptionCode.Length != 16)
            {
                return false;
            }

            if (SubscriptionCode == "000")
            {
                return false;
            }
            else if (SubscriptionCode == "999")
            {
                return false;
            }
            else if (SubscriptionCode == "AAA")
            {
                return false;
            }
            else if (SubscriptionCode == "333")
            {
                return false;
            }

            // After the length check, StringCrypt.vsc alone decides whether the code is accepted.
            return StringCrypt.vsc(SubscriptionCode);
        }

        /// <summary>
        /// Date the subscription was activated
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime getSubscriptionActivation()
        {
            // Returns the first usable date from this chain: the decrypted SL_TRIAL_START, the
            // registry trial start, the install date, then now. A stored start that cannot be
            // parsed gives tomorrow instead of falling through the chain.
            DateTime returnVal = DateTime.MinValue;

            // Initialization and errors are logged under the name "getTrialActivation", not this
            // method's name.
            if (!Manager.isInitialized(true, "getTrialActivation"))
            {
                return DateTime.MinValue;
            }

            try
            {
                // get the activation date
                string strDays = Settings.getSettingString("SL_TRIAL_START");

                if (strDays.Length > 0)
                {
                    if (!DateTime.TryParse((string)StringCrypt.ds(strDays), out returnVal))
                    {
                        DateTime dtNow = DateTime.Now;
                        returnVal = dtNow.AddDays(1);
                    }
                }

                // if not initialized return trial start
                if (returnVal == DateTime.MinValue)
                {
                    returnVal = getTrialStart();
                }
                // if not initialized return install date
                if (returnVal == DateTime.MinValue)
                {
                    returnVal = Settings.getSettingDateTime("SL_INSTALL_DATE");
                }
                // if not initialized, return now...
                if (returnVal == DateTime.MinValue)
                {
                    returnVal = DateTime.Now;
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getTrialActivation",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Get the expiration date of the subscription
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime getSubscriptionExpiration()
        {
            DateTime returnVal = DateTime.MinValue;

            if (!Manager.isInitialized(true, "getSubscriptionExpiration"))
            {
                return DateTime.MinValue;
            }
            DateTime todayNow = DateTime.Now;
            // With no stored end date the default is yesterday, which isSubscriptionExpired reads
            // as expired.
            returnVal = todayNow.AddDays(-1);

            try
            {
                // get the expiration date
                string strDays = Settings.getSettingString("SL_TRIAL_END");

                if (strDays.Length > 0)
                {
                    // A stored end that decrypts to text DateTime.TryParse cannot read gives
                    // tomorrow. An exception while reading or decrypting is caught below and gives
                    // 30 days from now.
                    if (!DateTime.TryParse((string)StringCrypt.ds(strDays), out returnVal))
                    {
                        returnVal = todayNow.AddDays(1);
                    }
                }
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getSubscriptionExpiration",
                    Properties.Resources.LOG_TYPE_FATAL, error);
                todayNow = DateTime.Now;
                returnVal = todayNow.AddDays(30);
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the trial periond days remaining
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getSubscriptionDaysRemaining()
        {
            Int32 returnVal = 0;

            if (!Manager.isInitialized(true, "getSubscriptionDaysRemaining"))
            {
                return 0;
            }

            returnVal = 0;
            try
            {
                // Rounds as Convert.ToInt32(double) does, to the nearest integer with halves to
                // even. The result is negative once the end date has passed, and 0 when the
                // manager is not initialized or an error occurs.
                returnVal = Convert.ToInt32(new TimeSpan(getSubscriptionExpiration().Ticks - DateTime.Now.Ticks).TotalDays);
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getSubscriptionDaysRemaining",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the subscription expired days expired
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Int32 getSubscriptionDaysExpired()
        {
            Int32 returnVal = 0;

            if (!Manager.isInitialized(true, "getSubscriptionDaysExpired"))
            {
                return 0;
            }

            returnVal = 0;
            try
            {
                // Mirrors getSubscriptionDaysRemaining with the sign reversed. It is positive
                // after expiry, so an end date 10 days back gives 10.
                returnVal = Convert.ToInt32(new TimeSpan(DateTime.Now.Ticks - getSubscriptionExpiration().Ticks).TotalDays);
            }
            catch (Exception error)
            {
                LogManager.logError(Properties.Resources.MANAGER_NAME, Properties.Resources.CLASS_NAME, "getSubscriptionDaysExpired",
                    Properties.Resources.LOG_TYPE_FATAL, error);
            }

            return returnVal;
        }

        /// <summary>
        /// Check if the subscription is expired
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Boolean isSubscriptionExpired()
        {
            if (!Manager.isInitialized(true, "isSubscriptionExpired"))
            {
                return true;
            }
            // Active only while the end date is strictly later than now. An end equal to now
            // counts as expired, and so does an uninitialized manager.
            if (getSubscriptionExpiration() > DateTime.Now)
            {
                return false;
            }

            return true;
        }
    }
}
