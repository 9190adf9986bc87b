/*
 * Runs the quarantine command for the scan results list. The button handler collects the checked
 * detections, may show a registration dialog, and passes the list to QuarantineDetections.
 * QuarantineDetections checks the input, may offer a reset of hijacked browsers, asks the user to
 * confirm and blocks the action when the license mode and subscription status don't allow it. If
 * nothing blocks it, it locks the list controls, starts progress on the main form and queues a
 * QuarantineTask on the thread pool. ReportQuarantineResult turns one outcome into a progress line
 * that names the detection, and every method logs its exceptions instead of throwing them.
 */
namespace AlraVia.Features
{
	using AlraVia.Managers;
	using Reason.rsEngine;
	using static Reason.rsEngine.ScanManager;
	using static Reason.rsEngine.ScanManager.Quarantine;
	using Reason.rsEngine.Utilities;
	using System;
	using Reason.garraRen;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;

	internal partial class ctlFeature_Scan_Results : UserControl
	{
		/// <summary>
		/// Click handler for the quarantine button. It gathers the checked rows into a list of
		/// ScanDetectionObject and always passes restorePoint as false; any exception in the steps
		/// below is logged and not rethrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cmdQuarantine_Click(object sender, EventArgs e)
		{
			ScanDetectionObject scanDetectionObject;

			try
			{
				int checkedCount = GetCheckedItemCount();
				// When no row is checked, an informational box is shown and nothing is queued.
				if (checkedCount == 0)
				{
					ShowMessageBox(Program.ofrmMain, ReplaceText(GetLocalizedString(ResourceStrings.Default.Get(51434), ResourceStrings.Default.Get(51552)), ResourceStrings.Default.Get(37594), GetLocalizedString(ResourceStrings.Default.Get(51666), ResourceStrings.Default.Get(51790))), GetLocalizedString(ResourceStrings.Default.Get(52006), ResourceStrings.Default.Get(52122)), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
					return;
				}
				List<ScanDetectionObject> scanDetectionObjects = new List<ScanDetectionObject>();
				// The items are walked with a raw enumerator, so the finally block below has to
				// dispose it by hand when it implements IDisposable.
				IEnumerator enumerator = (IEnumerator)GetItemsEnumerator(GetListItems(listScanResults));
				try
				{
					while (MoveNextItem(enumerator))
					{
						ListViewItem current = (ListViewItem)GetCurrentItem(enumerator);
						if (!IsItemChecked(current))
						{
							continue;
						}
						// Rows whose key is already in ScanResultsPendingRemoval are left out of
						// this batch.
						if (ScanResultsPendingRemoval.Contains((string)GetItemKey(current)))
						{
							continue;
						}
						// A row's detection is carried in its Tag, and a row with no tag adds
						// nothing.
						scanDetectionObject = (ScanDetectionObject)GetItemTag(current);
						if (scanDetectionObject == null)
						{
							continue;
						}
						scanDetectionObjects.Add(scanDetectionObject);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						DisposeObject(disposable);
					}
				}
				// The registration dialog appears only when all four checks pass: registration is
				// enabled, the stored setting text is empty, the subscription is Trial and the
				// license type text matches. The dialog is modal and is disposed afterwards, and
				// quarantine goes ahead whatever the user chose in it.
				if (IsUserRegistrationEnabled() && GetTextLength(GetSettingValue(ResourceStrings.Default.Get(52150))) == 0 && GetSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Trial && TextEquals(ConvertToText(GetLicenseType()), ResourceStrings.Default.Get(10376)))
				{
					frmRegisterUser frmRegisterUser = new frmRegisterUser(false);
					try
					{
						ShowDialogForm(frmRegisterUser, GetParentForm(this), false, true, true);
					}
					finally
					{
						if (frmRegisterUser != null)
						{
							DisposeObject(frmRegisterUser);
						}
					}
				}
				// The list may be empty here if every checked row was skipped;
				// QuarantineDetections then returns without doing anything.
				QuarantineDetections(scanDetectionObjects, false);
			}
			catch (Exception exception1)
			{
				LogError(ResourceStrings.Default.Get(92), ResourceStrings.Default.Get(12506), ResourceStrings.Default.Get(52164), ResourceStrings.Default.Get(132), exception1);
			}
		}

		/// <summary>
		/// Puts the detections in a QuarantineRequest whose owner is this control and wraps it in a
		/// QuarantineTask. If every check below passes, the task's Run is queued on the thread pool
		/// and this method returns without waiting for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void QuarantineDetections(List<ScanDetectionObject> detections, bool restorePoint)
		{
			StringBuilder stringBuilder;
			SubscriptionManager.SubscriptionStatuses removalTrialStatus;
			SubscriptionManager.SubscriptionStatuses removalStatus;
			SubscriptionManager.SubscriptionStatuses trialStatus;
			SubscriptionManager.SubscriptionStatuses standardStatus;
			ctlFeature_Scan_Results.QuarantineTask task;
			ctlFeature_Scan_Results.QuarantineRequest request = new ctlFeature_Scan_Results.QuarantineRequest();
			request.scanDetectionObjects = detections;
			request.restorepoint = restorePoint;
			request.owner = this;
			try
			{
				// The task is created before the input checks, but a null or empty list still
				// returns silently with no message.
				task = new ctlFeature_Scan_Results.QuarantineTask();
				task.request = request;
				if (request.scanDetectionObjects == null)
				{
					return;
				}
				if (request.scanDetectionObjects.Count == 0)
				{
					return;
				}
				List<ScanDetectionObject> scanDetectionObjects = request.scanDetectionObjects;
				// The FindAll predicate keeps only the detections that IsHijackedBrowserDetection
				// accepts, and BrowserManager works out the affected browsers from them.
				task.HijackedWebBrowsers = BrowserManager.GetHijackedWebBrowsers(scanDetectionObjects.FindAll(IsHijackedBrowserDetection));
				// None means no browser reset; it stays None unless the prompt below returns
				// another provider.
				task.ResetBrowserProvider = BrowserManager.ResetBrowserProviders.None;
				// The reset prompt appears only when browser reset is enabled, Program.IsICB is
				// true and at least one hijacked browser was found.
				if (ConfigurationManager.IsBrowserResetEnabled() && Program.IsICB && task.HijackedWebBrowsers.Count > 0)
				{
					task.ResetBrowserProvider = BrowserManager.PromptResetBrowserProvider(this.ParentForm, task.HijackedWebBrowsers, "", "", false, ResourceStrings.Default.Get(52206), false);
				}
				// The Yes/No confirmation is shown only when no reset provider was picked (None or
				// Skip), so picking a provider counts as consent. Its first line puts the number
				// of detections into a placeholder, and any answer other than Yes cancels.
				if (task.ResetBrowserProvider == BrowserManager.ResetBrowserProviders.None || task.ResetBrowserProvider == BrowserManager.ResetBrowserProviders.Skip)
				{
					stringBuilder = new StringBuilder("");
					stringBuilder.AppendLine(ResourceStrings.Default.Get(52224) + LanguageManager.GetString(ResourceStrings.Default.Get(52244), ResourceStrings.Default.Get(52326)).Replace(ResourceStrings.Default.Get(14750), request.scanDetectionObjects.Count.ToString()) + ResourceStrings.Default.Get(52478));
					stringBuilder.AppendLine(ResourceStrings.Default.Get(52500) + LanguageManager.GetString(ResourceStrings.Default.Get(52566), ResourceStrings.Default.Get(52654)) + ResourceStrings.Default.Get(5318));
					stringBuilder.AppendLine(ResourceStrings.Default.Get(52500) + LanguageManager.GetString(ResourceStrings.Default.Get(52882), ResourceStrings.Default.Get(52970)) + ResourceStrings.Default.Get(5318));
					if (Program.ShowMessage(this.ParentForm, stringBuilder.ToString(), LanguageManager.GetString(ResourceStrings.Default.Get(53032), ResourceStrings.Default.Get(53112)), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question, false) != DialogResult.Yes)
					{
						return;
					}
				}
				// Each license mode has its own blocking statuses: RemovalTrial blocks on Failed
				// or Expired, Removal on anything but Active, and Trial and Standard on Failed,
				// None or Expired. When blocked, the user gets a message, a website opens and the
				// method returns without quarantining; any other mode falls through and proceeds.
				if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.RemovalTrial)
				{
					removalTrialStatus = SubscriptionManager.getSubscriptionStatus();
					if (removalTrialStatus == SubscriptionManager.SubscriptionStatuses.Failed || removalTrialStatus == SubscriptionManager.SubscriptionStatuses.Expired)
					{
						// Only the RemovalTrial branch still resets browsers when it blocks, and
						// only when a provider other than None was chosen at the prompt.
						if (ConfigurationManager.IsBrowserResetEnabled() && Program.IsICB && task.ResetBrowserProvider != BrowserManager.ResetBrowserProviders.None)
						{
							BrowserManager.ResetWebBrowsers(task.ResetBrowserProvider, task.HijackedWebBrowsers);
						}
						Program.ShowMessage(this.ParentForm, LanguageManager.GetString(ResourceStrings.Default.Get(53158), ResourceStrings.Default.Get(53278)) + ResourceStrings.Default.Get(1878) + LanguageManager.GetString(ResourceStrings.Default.Get(53758), ResourceStrings.Default.Get(53884)), LanguageManager.GetString(ResourceStrings.Default.Get(54048), ResourceStrings.Default.Get(6562)), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
						ProcessesUtils.executeProcessWebBrowser(Program.GetWebsiteUrl(ResourceStrings.Default.Get(54166), ResourceStrings.Default.Get(6624)), true, true);
						return;
					}
				}
				else if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Removal)
				{
					removalStatus = SubscriptionManager.getSubscriptionStatus();
					if (removalStatus != SubscriptionManager.SubscriptionStatuses.Active)
					{
						Program.ShowMessage(this.ParentForm, LanguageManager.GetString(ResourceStrings.Default.Get(53158), ResourceStrings.Default.Get(53278)) + ResourceStrings.Default.Get(1878) + LanguageManager.GetString(ResourceStrings.Default.Get(53758), ResourceStrings.Default.Get(53884)), LanguageManager.GetString(ResourceStrings.Default.Get(54048), ResourceStrings.Default.Get(6562)), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
						ProcessesUtils.executeProcessWebBrowser(Program.GetWebsiteUrl(ResourceStrings.Default.Get(54166), ResourceStrings.Default.Get(6624)), true, true);
						return;
					}
				}
				else if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Trial)
				{
					trialStatus = SubscriptionManager.getSubscriptionStatus();
					if (trialStatus == SubscriptionManager.SubscriptionStatuses.Failed || trialStatus == SubscriptionManager.SubscriptionStatuses.None || trialStatus == SubscriptionManager.SubscriptionStatuses.Expired)
					{
						Program.ShowMessage(this.ParentForm, LanguageManager.GetString(ResourceStrings.Default.Get(53158), ResourceStrings.Default.Get(53278)) + ResourceStrings.Default.Get(1878) + LanguageManager.GetString(ResourceStrings.Default.Get(53758), ResourceStrings.Default.Get(53884)), LanguageManager.GetString(ResourceStrings.Default.Get(54048), ResourceStrings.Default.Get(6562)), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
						ProcessesUtils.executeProcessWebBrowser(Program.GetWebsiteUrl(ResourceStrings.Default.Get(54166), ResourceStrings.Default.Get(6624)), true, true);
						return;
					}
				}
				else if (ConfigurationManager.GetLicenseMode() == ConfigurationManager.LicenseModes.Standard)
				{
					standardStatus = SubscriptionManager.getSubscriptionStatus();
					if (standardStatus == SubscriptionManager.SubscriptionStatuses.Failed || standardStatus == SubscriptionManager.SubscriptionStatuses.None || standardStatus == SubscriptionManager.SubscriptionStatuses.Expired)
					{
						Program.ShowMessage(this.ParentForm, LanguageManager.GetString(ResourceStrings.Default.Get(53158), ResourceStrings.Default.Get(53278)) + ResourceStrings.Default.Get(1878) + LanguageManager.GetString(ResourceStrings.Default.Get(53758), ResourceStrings.Default.Get(53884)), LanguageManager.GetString(ResourceStrings.Default.Get(54048), ResourceStrings.Default.Get(6562)), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
						ProcessesUtils.executeProcessWebBrowser(Program.GetWebsiteUrl(ResourceStrings.Default.Get(54166), ResourceStrings.Default.Get(6624)), true, true);
						return;
					}
				}
				((Control)listScanResults).Enabled = false;
				((Control)ckHeader).Enabled = false;
				((Control)cmdQuarantine).Enabled = false;
				// The list, header checkbox and button were disabled just above so the user can't
				// change the selection or start a second run. Progress is started with the
				// detection count as its total before the worker is queued.
				Program.ofrmMain.StartProgress(ResourceStrings.Default.Get(54190), request.scanDetectionObjects.Count);
				// From here the quarantine runs on a thread-pool thread through task.Run.
				ThreadPool.QueueUserWorkItem(new WaitCallback(task.Run));
			}
			catch (Exception exception)
			{
				// This method logs through LogManager directly, unlike the other two methods,
				// which call LogError.
				Reason.rsEngine.LogManager.logError(ResourceStrings.Default.Get(92), ResourceStrings.Default.Get(36598), ResourceStrings.Default.Get(54230), ResourceStrings.Default.Get(132), exception);
			}
		}

		/// <summary>
		/// Reports one quarantine outcome to the main form's progress display. Every reported case
		/// passes QuarantiningCountTotal and ComputeProgressPosition(1, QuarantiningCountRemoved)
		/// along with its text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReportQuarantineResult(QuarantineDetails result, ScanDetectionObject detection, string message)
		{
			string str;

			try
			{
				// A fallback label from resources stands in when the detection is null or its name
				// is empty.
				if (detection != null && GetTextLength(detection.DetectionName) > 0)
				{
					str = detection.DetectionName;
				}
				else
				{
					str = ResourceStrings.Default.Get(54294);
				}

				// The four success outcomes each use their own localized template with the
				// detection name put in the placeholder. FalsePositive uses a fixed text that
				// doesn't name the detection.
				switch (result)
				{
					case QuarantineDetails.Quarantined:
						UpdateQuarantineProgress(Program.ofrmMain, ReplacePlaceholder(GetLocalizedString(ResourceStrings.Default.Get(54310), ResourceStrings.Default.Get(54398)), ResourceStrings.Default.Get(8144), str), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						break;
					case QuarantineDetails.RegistryRemoved:
						UpdateQuarantineProgress(Program.ofrmMain, ReplacePlaceholder(GetLocalizedString(ResourceStrings.Default.Get(54460), ResourceStrings.Default.Get(54550)), ResourceStrings.Default.Get(8144), str), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						break;
					case QuarantineDetails.Deleted:
						UpdateQuarantineProgress(Program.ofrmMain, ReplacePlaceholder(GetLocalizedString(ResourceStrings.Default.Get(54632), ResourceStrings.Default.Get(54730)), ResourceStrings.Default.Get(8144), str), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						break;
					case QuarantineDetails.RegistryQuarantined:
						UpdateQuarantineProgress(Program.ofrmMain, ReplacePlaceholder(GetLocalizedString(ResourceStrings.Default.Get(54768), ResourceStrings.Default.Get(54870)), ResourceStrings.Default.Get(8144), str), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						break;
					case QuarantineDetails.FalsePositive:
						UpdateQuarantineProgress(Program.ofrmMain, GetLocalizedString(ResourceStrings.Default.Get(54940), ResourceStrings.Default.Get(55018)), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						break;
					default:
						// Any other outcome is reported only when message is non-empty. Even then
						// a fixed localized text is shown, not the message itself, and an empty
						// message leaves the progress display unchanged.
						if (GetTextLength(message) > 0)
						{
							UpdateQuarantineProgress(Program.ofrmMain, GetLocalizedString(ResourceStrings.Default.Get(54940), ResourceStrings.Default.Get(55052)), QuarantiningCountTotal, ComputeProgressPosition(1, QuarantiningCountRemoved));
						}
						break;
				}
			}
			catch (Exception exception)
			{
				// A failure while building or showing the progress text is logged, and the caller
				// is not interrupted.
				LogError(ResourceStrings.Default.Get(92), ResourceStrings.Default.Get(12506), ResourceStrings.Default.Get(55078), ResourceStrings.Default.Get(132), exception);
			}
		}
	}
}
