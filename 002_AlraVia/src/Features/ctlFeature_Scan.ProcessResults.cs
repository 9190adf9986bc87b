/*
 * Finishes a scan inside the scan feature control by reading the shared
 * ScanManager.currentScanResults and choosing the screen to show next. processScanResults takes
 * one of three paths: the scan was canceled, Scan.IsScanCompleteAndSafe accepted the results, or
 * neither. Each path logs an event and then loads the home, results or post-scan screen.
 * resetScanScreen returns the progress widgets to their idle state, and the two paint handlers
 * draw separator lines. Exceptions are reported through Program.SendCrashReport or swallowed, so
 * none of these handlers throws back into the UI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
	internal partial class ctlFeature_Scan : UserControl
	{
		/// <summary>
		/// Shows a fixed system error box, owned by the form hosting this control, only when
		/// showMessage is true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ScanForm_ScanError(ScanManager.ScanErrors error, string message, bool showMessage)
		{
			try
			{
				if (showMessage)
				{
					frmMessageBox.Show(FindForm(), "Error!", "System Error", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Hand, false);
				}
			}
			catch (Exception ex)
			{
				Program.SendCrashReport("ctlFeature_Scan", "Error in method", "ScanForm_ScanComplete", "Error", ex);
			}
		}

		/// <summary>
		/// Puts the progress area back to idle. It clears the scanning flags and refreshes the
		/// state display before hiding the widgets.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void resetScanScreen()
		{
			try
			{
				SetScanning(false);
				SetScanIndicator(false);
				RefreshScanState();
				// Stopping the timer and detaching the handler means no further ticks reach
				// timerScanFudge_Tick from this timer instance.
				if (timerScanFudge != null)
				{
					timerScanFudge.Stop();
					timerScanFudge.Tick -= timerScanFudge_Tick;
				}
				lblScanType.Visible = false;
				lblScanCategory.Visible = false;
				lblScanDetail.Visible = false;
				lblScanCount.Visible = false;
				lblScanDetections.Visible = false;
				cmdScanPause.Visible = false;
				cmdScanCancel.Visible = false;
				// Clears the pause flag so the next scan does not begin in a paused state.
				ScanPaused = false;
			}
			catch (Exception ex)
			{
				Program.SendCrashReport("ctlFeature_Scan", "Error in method", "resetScanScreen", "Error", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void processScanResults()
		{
			try
			{
				// This flag is true only when the stored scan_count parameter converts to 0 and
				// the scan is not a location scan. It gates the one-time threat alert and the
				// summary queued while the window is hidden.
				bool flag = Convert.ToInt32(Program.GetParameter("scan_count")) == 0 && ScanManager.currentScanResults.ScanType != ScanManager.ScanTypes.LocationScan;
				// The scan time is passed by ref so the call may update the shared results. The
				// returned duration goes into the completion event.
				int num = Program.CalculateScanTime(ref ScanManager.currentScanResults);
				// A canceled scan logs scan_cancelled with all counts zero and goes home without
				// showing results.
				if (ScanManager.currentScanResults.ScanCanceled)
				{
					resetScanScreen();
					EventLogManager.Add(new EventLogManager.EventLog("scan", "", "scan_cancelled", ScanManager.currentScanResults.ScanType.ToString(), 0, 0, 0, 0, 0, 0, 0, GetSystemEndTime()));
					frmMain.LoadScreen(frmMain.Features.Home, null);
					return;
				}
				if (!ScanManager.currentScanResults.ScanCanceled && Scan.IsScanCompleteAndSafe(ScanManager.currentScanResults))
				{
					try
					{
						EventLogManager.Add(new EventLogManager.EventLog("scan", "", "scan_completed", ScanManager.currentScanResults.ScanType.ToString(), ScanManager.currentScanResults.ScanCount, ScanManager.currentScanResults.ThreatCount, ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Critical), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.High), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Medium), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Low), num, GetSystemEndTime()));
						// Each browser detection gets its own log entry with URL, user name and
						// profile, and list.Count fills two count fields. With 3 browser
						// detections, three entries each carry 3 and 3. The empty catch lets a
						// logging failure fall through to navigation.
						List<ScanManager.ScanDetectionObject> list = ScanManager.currentScanResults.ScanDetectionObjects.FindAll(IsBrowserDetection);
						ScanManager.ScanDetectionObject.DetectionBrowserObject detectionBrowserObject;
						if (list != null && list.Count > 0)
						{
							foreach (ScanManager.ScanDetectionObject obj in list)
							{
								detectionBrowserObject = (ScanManager.ScanDetectionObject.DetectionBrowserObject)obj;
								EventLogManager.Add(new EventLogManager.EventLog("scan", detectionBrowserObject.URL, detectionBrowserObject.UserName, detectionBrowserObject.Profile, ScanManager.currentScanResults.ScanCount, list.Count, list.Count, 0, 0, 0, 0, GetSystemEndTime()));
							}
						}
					}
					catch
					{
					}
					// On this path the control stops showing scanning before it finishes any
					// silent or background run; silent is checked first, so it wins if both hold.
					StartRefreshTimer(60);
					SetScanning(false);
					SetScanIndicator(false);
					RefreshScanState();
					if (IsSilentScan())
					{
						FinishSilentScan(true, true, true, "ctlFeature_Scan/saveScanResults");
					}
					else if (IsBackgroundScan())
					{
						FinishBackgroundScan(true, true, "ctlFeature_Scan/saveScanResults");
					}
					int num2 = (ScanManager.currentScanResults != null) ? ScanManager.currentScanResults.DetectionCount : 0;
					// The sound plays only when there are detections and the main window is
					// hidden; a visible window shows the results screen instead.
					if (num2 > 0 && !Program.ofrmMain.Visible)
					{
						AlertManager.PlaySound(AlertManager.AlertTypes.ScanDetections, ScanManager.currentScanResults.ThreatCount);
					}
					if (num2 > 0)
					{
						if (flag && ScanManager.currentScanResults != null && ScanManager.currentScanResults.ScanType != ScanManager.ScanTypes.LocationScan)
						{
							int threatCount = (ScanManager.currentScanResults != null) ? ScanManager.currentScanResults.ThreatCount : 0;
							// The plural follows threatCount, so 1 gives "1 threat" and 2 gives "2
							// threats". The Severity figure shows num2, the detection count, not
							// the threat count.
							string text = string.Concat(new string[]
							{
								"We found <b>",
								threatCount.ToString(),
								"</b> threat",
								((threatCount > 1) ? "s" : string.Empty),
								" on this system. Please view the results to secure your PC."
							});
							string str = text;
							text = str + "<br /><br /><b>Severity: <font color='" + ColorTable.ColorFaceOnWhiteLight + "'>" + num2.ToString() + "</font>";
							frmMessageBox.Show(Program.ofrmMain, text, "Threat Alert", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Exclamation, true, 500);
							// Writing "1" makes flag false on later scans, so this alert appears
							// at most once while the parameter stays set.
							Program.SetParameter("scan_count", "1");
						}
					}
					frmMain.LoadScreen(frmMain.Features.ScanResults, ScanManager.currentScanResults);
					return;
				}
				// Reached when the scan was neither canceled nor accepted. Completion is still
				// logged, and logging errors are swallowed.
				try
				{
					EventLogManager.Add(new EventLogManager.EventLog("scan", "", "scan_completed", ScanManager.currentScanResults.ScanType.ToString(), ScanManager.currentScanResults.ScanCount, ScanManager.currentScanResults.ThreatCount, ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Critical), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.High), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Medium), ScanManager.currentScanResults.GetRiskCount(ScanObject.Risks.Low), num, GetSystemEndTime()));
				}
				catch
				{
				}
				ShowMenu(false);
				// A blocking error with a positive error code sends the user back to the pre-scan
				// panel. Interactive scans stay there with a dialog, while silent, background and
				// scheduled scans go home.
				if (ScanManager.currentScanResults != null && ScanManager.currentScanResults.ErrorBlocking && Convert.ToInt32(ScanManager.currentScanResults.Error) > 0)
				{
					resetScanScreen();
					panelScan.Visible = false;
					panelPreScan.Visible = true;
					if (!IsSilentScan() && !IsBackgroundScan() && !this.ScheduledScan)
					{
						frmMessageBox.Show(Program.ofrmMain, "A detection engine error has occurred.\nPlease try running the scan again later. If this problem continues, please contact support@vendor.example.", "System Scan Error", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Hand, false, 250);
					}
					else
					{
						frmMain.LoadScreen(frmMain.Features.Home, null);
					}
				}
				else
				{
					resetScanScreen();
					panelScan.Visible = false;
					panelPreScan.Visible = true;
					bool flag2 = false;
					string value = "";
					// The rescan file count drives the query fragment stored in Tag2. For example,
					// 4 files give "&scanfiles=4" followed by one of two SID values picked by
					// IsAV.
					int num3 = (ScanManager.currentScanResults != null) ? ScanManager.currentScanResults.getRescanFiles().Count : 0;
					string value2 = "";
					if (num3 > 0)
					{
						value2 = "&scanfiles=" + num3;
						if (!IsAV)
						{
							value2 += "&SID={N0BA2E076-2BAF-4B75-A649-801E343F65B2}";
						}
						else
						{
							value2 += "&SID={E76ED0B9-EF5F-49FB-91E7-25D3E21B3E9C}";
						}
					}
					// For a location scan, one existing directory is described as a location. One
					// path that is not a directory is described as a file. Anything else gets the
					// generic wording.
					if (ScanManager.currentScanResults != null && ScanManager.currentScanResults.ScanType == ScanManager.ScanTypes.LocationScan)
					{
						if (ScanPaths != null && ScanPaths.Count > 0)
						{
							if (ScanPaths.Count == 1 && Directory.Exists(ScanPaths[0]))
							{
								value = string.Format("A scan on the following location: {0}", ScanPaths[0]);
								if (num3 == 0)
								{
									flag2 = true;
								}
							}
							else if (ScanPaths.Count == 1 && !Directory.Exists(ScanPaths[0]))
							{
								value = string.Format("A scan on the following file: {0}", ScanPaths[0]);
								if (num3 == 0)
								{
									flag2 = true;
								}
							}
							else
							{
								value = "A scan on the selected locations";
								if (num3 == 0)
								{
									flag2 = true;
								}
							}
						}
						else
						{
							value = "A scan on the selected locations";
							if (num3 == 0)
							{
								flag2 = true;
							}
						}
					}
					else
					{
						// Non-location scans mention the cloud only when rescan files exist. A
						// critical scan then appends highlighted "critical areas".
						if (num3 > 0)
						{
							value = "A scan on your computer and the cloud that includes specially designated locations";
						}
						else
						{
							value = "A scan on your computer";
							flag2 = true;
						}
						if (ScanManager.currentScanResults != null && ScanManager.currentScanResults.ScanType == ScanManager.ScanTypes.CriticalScan)
						{
							value = string.Concat(new object[]
							{
								value,
								" like <font color='",
								ColorTable.ColorFaceOnWhiteLight,
								"'>",
								"critical areas",
								"</font>"
							});
						}
					}
					// The description and query fragment travel with the results object to
					// whichever screen receives it.
					if (ScanManager.currentScanResults != null)
					{
						ScanManager.currentScanResults.Tag1 = value;
						ScanManager.currentScanResults.Tag2 = value2;
					}
					if (!IsSilentScan() && !IsBackgroundScan() && !this.ScheduledScan)
					{
						// A visible window shows the summary. A hidden one has the summary queued on the
						// thread pool only on the first-scan condition.
						if (Program.ofrmMain.Visible)
						{
							frmMain.LoadScreen(frmMain.Features.Scan_Post, ScanManager.currentScanResults);
						}
						else if (flag)
						{
							try
							{
								ThreadPool.QueueUserWorkItem(ShowFullScanResults);
							}
							catch
							{
							}
						}
					}
					else
					{
						// Silent, background and scheduled scans skip the summary and return to
						// the home screen.
						frmMain.LoadScreen(frmMain.Features.Home, null);
					}
				}
			}
			catch (Exception ex)
			{
				Program.SendCrashReport("ctlFeature_Scan", "Error in method", "processScanResults", "Error", ex);
			}
			finally
			{
				// Runs after every path, including the early returns and the crash-report path, so
				// the scanning flag and indicator end up cleared.
				SetScanning(false);
				SetScanIndicator(false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void panelPreScanFull_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				// Draws a 1-pixel line on the panel's bottom row, inset 20 pixels at each end. The
				// pen is disposed in finally, and paint errors are ignored.
				Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
				try
				{
					e.Graphics.DrawLine(pen, 20, this.panelPreScanFull.Height - 1, this.panelPreScanFull.Width - 20, this.panelPreScanFull.Height - 1);
				}
				finally
				{
					if (pen != null)
					{
						((IDisposable)pen).Dispose();
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void panelSeparator_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
				try
				{
					// Uses the sender's size rather than a fixed panel, so this handler can serve
					// any control it is attached to.
					e.Graphics.DrawLine(pen, 20, ((Control)sender).Height - 1, ((Control)sender).Width - 20, ((Control)sender).Height - 1);
				}
				finally
				{
					if (pen != null)
					{
						((IDisposable)pen).Dispose();
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cmdViewUnhandled_Click(object sender, EventArgs e)
		{
			// Opens the unhandled-results screen without passing any results object.
			frmMain.LoadScreen(frmMain.Features.ScanResults_Unhandled, null);
		}
	}
}
