/*
 * Keeps premium features in step with the subscription status reported by SubscriptionManager.
 * CheckSubscription acts only when the status differs from the last one seen: it switches features
 * off or on and shows a one-time notice. ApplySubscriptionRestrictions removes the scheduled scan
 * and premium protection from premium installs that are not entitled, and leaves registry markers
 * behind. RestoreSubscriptionFeatures reads those markers to put both back once the status is
 * Trial or Active. Other registry values serve as once-only guards for notices, event log entries
 * and the expiry timestamp, while slow work is queued on the thread pool.
 */
using AlraVia.Managers;
using Reason.rsEngine;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
namespace AlraVia
{
	internal static partial class Program
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CheckSubscription()
		{
			try
			{
				// The update event is raised only when a handler is attached, and it fires before
				// the status is read.
				if (SubscriptionUpdateEvent != null)
				{
					SubscriptionUpdateEvent();
				}
				SubscriptionManager.SubscriptionStatuses subscriptionStatus = SubscriptionManager.GetSubscriptionStatus();
				// All feature and notice handling is skipped while the status matches the last
				// recorded one, so repeated timer ticks with an unchanged status only refresh the
				// check time.
				if (SubscriptionManager.GetLastSubscriptionStatus() != subscriptionStatus)
				{
					Program.ProcessSubscriptionStatus(subscriptionStatus);
					if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.ControllerNotFound || subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Expired)
					{
						Program.DisablePremiumFeatures();
						// With force false and delay 0, this sends the trial-expired alert at once
						// unless an earlier call has already written a failed-connect count.
						Program.ScheduleSubscriptionCheck(false, 0);
						// An empty notified-at value means no notice has been shown yet. After a
						// notice, the timestamp blocks any further notice until the value is
						// cleared.
						if (Common.GetRegistryValue(Common.RegSubscriptionNotifiedAt).Length == 0)
						{
							if (subscriptionStatus != SubscriptionManager.SubscriptionStatuses.Expired)
							{
								Common.ShowTimedMessage(null, CommonString.PROGRAM_NO_SUBSCRIPTION_MESSAGE + CommonString.PROGRAM_NO_SUBSCRIPTION, Common.PRODUCT_NAME + CommonString.PROGRAM_NO_SUBSCRIPTION_TITLE, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false, 1500);
								Common.SaveRegistryValue(Common.RegSubscriptionNotifiedAt, DateTime.Now.ToString());
							}
							else if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.RemovalTrial)
							{
								int trialDays = SubscriptionManager.GetTrialDays();
								// The "(2)" placeholder in the combined text is replaced with the
								// trial day count. For example, 7 trial days turns "(2)" into "7".
								Common.ShowTimedMessage(null, (CommonString.PROGRAM_LICENSE_EXPIRED_MESSAGE + CommonString.PROGRAM_LICENSE_EXPIRED).Replace("(2)", trialDays.ToString()), Common.PRODUCT_NAME + CommonString.PROGRAM_LICENSE_EXPIRED_TITLE, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false, 1500);
								Common.SaveRegistryValue(Common.RegSubscriptionNotifiedAt, DateTime.Now.ToString());
							}
							else if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Premium)
							{
								int trialDays = SubscriptionManager.GetTrialDays();
								Common.ShowTimedMessage(null, CommonString.PROGRAM_SUBSCRIPTION_EXPIRED_PREFIX + trialDays.ToString() + CommonString.PROGRAM_SUBSCRIPTION_EXPIRED_SUFFIX, CommonString.PROGRAM_SUBSCRIPTION_EXPIRED_TITLE, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false, 1500);
								Common.SaveRegistryValue(Common.RegSubscriptionNotifiedAt, DateTime.Now.ToString());
							}
						}
					}
					else if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Trial || subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Active)
					{
						Program.EnablePremiumFeatures();
					}
					if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Expired)
					{
						Program.ShowSubscriptionExpired();
					}
				}
				// The check time and timer shutdown run only when no exception was thrown earlier,
				// because a failure jumps straight to the log.
				Settings.LastSubscriptionCheckTime = DateTime.Now;
				Program.SetSubscriptionTimerEnabled(false);
			}
			catch (Exception exception)
			{
				MyProject.Application.Log.WriteException(exception, TraceEventType.Critical, "Exception-1117d2c3-87d7-45b9-81c7-475152d7b92b");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplySubscriptionRestrictions()
		{
			try
			{
				SubscriptionManager.SubscriptionStatuses subscriptionStatus = SubscriptionManager.GetSubscriptionStatus();
				// Unknown counts as not entitled here, although CheckSubscription does not act on
				// it.
				bool notEntitled = subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Unknown || subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Expired || subscriptionStatus == SubscriptionManager.SubscriptionStatuses.ControllerNotFound;
				if (notEntitled && ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Premium)
				{
					if (AutomationManager.TaskExists(AutomationManager.ScheduledScanName))
					{
						AutomationManager.DeleteTask(AutomationManager.ScheduledScanName);
						// This marker lets RestoreSubscriptionFeatures recreate only a task that
						// this code deleted.
						Common.SaveRegistryValue(Common.RegScheduledScanRemoved, Common.RegValueTrue);
					}
					Common.SaveRegistryValue(Common.RegLicenseRestriction, Common.RegValueRestricted);
					// Protection is switched off and settings are saved only when it is currently
					// on, and the marker is then recorded for a later restore.
					if (ProtectionManager.IsPremiumProtectionEnabled())
					{
						ProtectionManager.DisablePremiumProtection();
						Settings.Save();
						Common.SaveRegistryValue(Common.RegProtectionDisabled, Common.RegValueTrue);
					}
				}
				if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Expired)
				{
					Program.ShowSubscriptionExpired();
				}
				if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Expired)
				{
					// Each terminal status is logged once: the registry flag is set after the
					// event is submitted, so later calls skip the submission.
					if (Common.GetRegistryValue(Common.RegExpiredLogged).Length == 0)
					{
						EventLogProcessor.Submit(new Reason.rsEngine.EventLogManager.EventLog(EventLogsType.PremiumTerminated.ToString(), "", "", "", 0, 0, 0, 0, 0, 0, 0, SubscriptionManager.GetApplicableBrands()), true);
						Common.SaveRegistryValue(Common.RegExpiredLogged, Common.RegValueTrue);
					}
				}
				else if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.ControllerNotFound)
				{
					if (Common.GetRegistryValue(Common.RegControllerNotFoundLogged).Length == 0)
					{
						EventLogProcessor.Submit(new Reason.rsEngine.EventLogManager.EventLog(EventLogsType.ControllerNotFound.ToString(), "", "", "", 0, 0, 0, 0, 0, 0, 0, SubscriptionManager.GetApplicableBrands()), true);
						Common.SaveRegistryValue(Common.RegControllerNotFoundLogged, Common.RegValueTrue);
					}
				}
				// The display and status processing run for every status, including entitled ones,
				// after any restrictions are in place.
				Program.UpdateLicenseDisplay();
				Program.ProcessSubscriptionStatus(subscriptionStatus);
			}
			catch (Exception exception)
			{
				MyProject.Application.Log.WriteException(exception, TraceEventType.Critical, "Exception-60260e1c-f7e4-4467-93fe-a9af57a08afb");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RestoreSubscriptionFeatures()
		{
			try
			{
				SubscriptionManager.SubscriptionStatuses subscriptionStatus = SubscriptionManager.GetSubscriptionStatus();
				// Restores happen only in Premium or Trial license mode with a Trial or Active
				// status. This method reads the markers but does not clear them.
				if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Premium || ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Trial)
				{
					if (subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Trial || subscriptionStatus == SubscriptionManager.SubscriptionStatuses.Active)
					{
						// Settings are saved only when EnablePremiumProtection reports success.
						// The short-circuit order avoids enabling protection that is already on.
						if (string.Equals(Common.GetRegistryValue(Common.RegProtectionDisabled), Common.RegValueTrue) && !ProtectionManager.IsPremiumProtectionEnabled() && ProtectionManager.EnablePremiumProtection(false))
						{
							Settings.Save();
						}
						// The task is recreated only if this code removed it earlier and it has
						// not reappeared since.
						if (string.Equals(Common.GetRegistryValue(Common.RegScheduledScanRemoved), Common.RegValueTrue) && !AutomationManager.TaskExists(AutomationManager.ScheduledScanName))
						{
							AutomationManager.CreateScheduledTask(AutomationManager.ScheduledScanName, AutomationManager.ScheduledScanDescription, 2, AutomationManager.GetScheduledScanDefaultHour(), AutomationManager.ScheduledScanDefaultMinute);
						}
					}
				}
				Program.ProcessSubscriptionStatus(subscriptionStatus);
			}
			catch (Exception exception)
			{
				MyProject.Application.Log.WriteException(exception, TraceEventType.Critical, "Exception-66008a9b-cd73-467d-b1b6-e85f639dab10");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ScheduleSubscriptionCheck(bool force, int delaySeconds)
		{
			WaitCallback callback = null;
			try
			{
				// Any stored failed-connect count stops non-forced calls; passing force true
				// bypasses this guard.
				if (!force && Common.GetRegistryValue(Common.RegFailedToConnectCount).Length > 0)
				{
					return;
				}
				if (Common.IsOffline())
				{
					return;
				}
				// A delay of zero or less sends the trial-expired alert immediately and does not
				// run an entitlement check.
				if (delaySeconds <= 0)
				{
					AlertManager.SendAlertImmediately(AlertManager.AlertTypes.SubscriptionTrialExpired, null);
				}
				else
				{
					// The callback captures delaySeconds, sleeps that many seconds on a pool
					// thread and then checks entitlement. For example, 30 gives a 30000 ms sleep.
					callback = new WaitCallback(delegate(object state)
					{
						try
						{
							delaySeconds = ((delaySeconds < 0) ? 0 : delaySeconds);
							if (delaySeconds > 0)
							{
								Thread.Sleep(delaySeconds * 1000);
							}
							SubscriptionManager.CheckEntitlement();
						}
						catch (Exception exception)
						{
							MyProject.Application.Log.WriteException(exception, TraceEventType.Error, "Exception-3b4699dc-2c47-4b84-93ed-edfb7fd0f0f2");
						}
					});
					ThreadPool.QueueUserWorkItem(callback);
				}
				// Both branches increment the stored count, so 2 becomes 3. Because the count is
				// now non-empty, later non-forced calls return early.
				int failedCount = Common.GetRegistryInteger(Common.RegFailedToConnectCount);
				Common.SaveRegistryValue(Common.RegFailedToConnectCount, failedCount + 1);
			}
			catch (Exception exception2)
			{
				MyProject.Application.Log.WriteException(exception2, TraceEventType.Error, "Exception-3b4699dc-2c47-4b84-93ed-edfb7fd0f0f2");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RecordSubscriptionExpiry()
		{
			try
			{
				// The expiry time is recorded only once, on the first call that sees Expired while
				// the timestamp value is still empty.
				if (Common.GetRegistryValue(Common.RegExpiredAt).Length == 0 && SubscriptionManager.GetSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Expired)
				{
					Common.SaveRegistryValue(Common.RegExpiredAt, DateTime.Now.Ticks.ToString());
					// The callback is built on first use and reused on later calls, and the expiry
					// handler runs off the calling thread.
					if (mx == null)
					{
						mx = new WaitCallback(OnSubscriptionExpired);
					}
					ThreadPool.QueueUserWorkItem(mx);
				}
			}
			catch (Exception exception)
			{
				MyProject.Application.Log.WriteException(exception, TraceEventType.Error, "Exception-0735a418-e859-4195-8228-1b709041cd32");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowTrayTip(object tipTitle, object tipText, ToolTipIcon tipIcon, int milliseconds)
		{
			// The casts sit outside the try block, so a non-string argument throws to the caller
			// instead of being logged.
			string title = (string)tipTitle;
			string text = (string)tipText;
			try
			{
				// The tip is dropped silently when the main form is missing or already disposed.
				if (ofrmMain == null || ofrmMain.IsDisposed)
				{
					return;
				}
				if (ofrmMain.InvokeRequired)
				{
					// Invoke blocks the calling thread until the balloon tip has been requested on
					// the form's UI thread.
					ofrmMain.Invoke(new MethodInvoker(delegate()
					{
						ofrmMain.ShowBalloonTip(milliseconds, title, text, tipIcon);
					}));
				}
				else
				{
					ofrmMain.ShowBalloonTip(milliseconds, title, text, tipIcon);
				}
			}
			catch (Exception exception)
			{
				MyProject.Application.Log.WriteException(exception, TraceEventType.Error, "Exception-4517fee3-f010-4d75-90ff-f3c9f79bece9");
			}
		}
	}
}
