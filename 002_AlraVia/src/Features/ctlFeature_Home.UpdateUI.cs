/*
 * Drives the home screen's status area: the license link, the protection and scan status text, the
 * thin scan progress bar and the scan link. UpdateUI reads the protection and scanning state once,
 * picks localized detail text, sets the protection image, the progress percent and the last-scan
 * time stored in the registry, then sets the scan link's text and visibility. It marshals most
 * control updates onto the UI thread with Invoke. The progress bar's Paint handler draws from the
 * same intLastScanProgress value that UpdateUI shows as a percent. The scan link's click handler
 * chooses its target from the link text.
 */
using System;
using Reason.garraRen;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.GUI.Utilities;
using static AlraVia.GUI.ColorTable;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
	/// <summary>
	/// ctlFeature_Home
	/// </summary>
	internal partial class ctlFeature_Home : System.Windows.Forms.UserControl
	{
		
		#region Methods

		private void lnkLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{

			try
			{
				// Inactive, Trial and PaidNoDevice open the purchase page, while Offline and
				// SuspendedAccount open the license requirements PDF from the Resources folder.
				// Any other status does nothing.
				switch (SubscriptionManager.getSubscriptionStatus())
				{
					case SubscriptionManager.SubscriptionStatuses.Inactive:
						MainForm.ShowFeature(frmMain.Features.Subscription_Buy);
				        break;
					case SubscriptionManager.SubscriptionStatuses.Trial:
						MainForm.ShowFeature(frmMain.Features.Subscription_Buy);
				        break;
                    case SubscriptionManager.SubscriptionStatuses.PaidNoDevice:
                        MainForm.ShowFeature(frmMain.Features.Subscription_Buy);
                        break;
					case SubscriptionManager.SubscriptionStatuses.Offline:
				        LaunchProgram(Utilities.GetProgramDirectory() + @"\Resources\License Requirements.pdf", true, true);
                        break;
					case SubscriptionManager.SubscriptionStatuses.SuspendedAccount:
				        LaunchProgram(Utilities.GetProgramDirectory() + @"\Resources\License Requirements.pdf", true, true);
                        break;
                }
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex.StackTrace, "ctlFeature_Home", ex.ToString());
			}
		}
		
		//this updates both the main region and status region 
		private void UpdateUI()
		{
			// Stays empty when the registry holds no last-scan value, so the idle text then ends
			// with two blank lines.
			string lastModified = "";

			string details = "";
			// An empty actionflag hides lnkScanning at the end, so the link shows only when a
			// branch below sets the flag.
			string action = "Actions";
			string actionflag = "";


			// State is read once here so both branches below test the same values. Later code
			// reads the IsProtecting field again, though.
			bool IsCurrentlyScanning = SystemIsScanning();
			bool IsCurrentlyProtecting = IsProtecting;

			try
			{
				if (IsCurrentlyProtecting)
				{
					// Any scan type other than Deep or Quick is described as a custom scan.
					switch (GetScanType())
					{
						case Reason.rsEngine.ScanManager.ScanTypes.Deep:
							details = LocalizationManager.getInstance().GetString("Home_DetailsDeepScan");
							break;

						case Reason.rsEngine.ScanManager.ScanTypes.Quick:
							details = LocalizationManager.getInstance().GetString("Home_DetailsQuickScan");
							break;

						default:
							details = LocalizationManager.getInstance().GetString("Home_DetailsCustomScan");
							break;
					}

                    // The protection image follows the scheduled scan type, not the type returned
                    // by GetScanType.
                    if (ScheduledScanType == Reason.rsEngine.ScanManager.ScanTypes.Deep)
                    {
                        if (pictProtecion.ImageAsset != Image_ProtectOnScan)
                        {
                            pictProtecion.Invoke(new MethodInvoker(delegate {  pictProtecion.ImageAsset = Image_ProtectOnScan;}));
                        }
                    }
                    else
                    {
                        if (pictProtecion.ImageAsset != Image_ProtectOn)
                        {
                            pictProtecion.Invoke(new MethodInvoker(delegate {  pictProtecion.ImageAsset = Image_ProtectOn;}));
                        }
                    }
                    
				}
				else
				{
				    if (pictProtecion.ImageAsset != Image_ProtectOff)
					{
                        pictProtecion.Invoke(new MethodInvoker(delegate {  pictProtecion.ImageAsset = Image_ProtectOff;}));
                    }
				}

			    // Skips the percent label once it is disposed, which also skips the progress bar
			    // repaint.
			    if (!lblScanProgressPercent.IsDisposed)
			    {
			        if (lblScanProgressPercent.InvokeRequired)
			        {
			            // A progress of 42 shows as "42% ", with the trailing space.
			            lblScanProgressPercent.Invoke(new MethodInvoker(delegate {  lblScanProgressPercent.Text = intLastScanProgress + "% ";}));
			        }
			        else
			        {
			            lblScanProgressPercent.Text = intLastScanProgress + "% ";
			        }
			        // Invalidate triggers scanningProgressBar1_Paint, which redraws the bar at the
			        // new progress.
			        scanningProgressBar1.Invalidate();
			    }

			    string lastscantime_cfg;

				if (AutomationManager.GetRegistryValue(AutomationManager.ScheduledScanName, out lastscantime_cfg))
				{
					// Only the part before the first '|' is used. It holds comma-separated year,
					// month, day, hour and minute.
					if (lastscantime_cfg.Contains("|"))
					{
						lastscantime_cfg = lastscantime_cfg.Substring(0, lastscantime_cfg.IndexOf("|"));
					}
					string[] scantime = lastscantime_cfg.Split(','); //date time

				    // Fewer than five fields or a non-numeric field throws here. The outer catch
				    // then logs it and skips the rest of the update.
				    int year = int.Parse(scantime[0]);
				    int month = int.Parse(scantime[1]);
				    int day = int.Parse(scantime[2]);

				    int hour = int.Parse(scantime[3]);
				    int minute = int.Parse(scantime[4]);

				    // Seconds are set to zero because the stored value has no seconds field.
				    var lastscantime = new DateTime(year, month, day, hour, minute, 0);

				    // The date uses "MMM d, yyyy" and the time uses the culture's short time
				    // pattern.
				    lastModified =
						String.Format(LocalizationManager.getInstance().GetString("Misc_ScannedDay"), lastscantime.ToString("MMM d, yyyy"), lastscantime.ToString("t"));
				}
				else
				{
					// The idle branch below overwrites details, so this note appears only while
					// scanning or while a scheduled scan is in effect.
					details = details + "\r\n\r\n" + String.Format(LocalizationManager.getInstance().GetString("Home_NeverScanned"));
				}
				

				// A scheduled scan in effect is treated like a running scan for the text and the
				// image.
				if(IsCurrentlyScanning || ScheduledScanInEffect)
				{
					if (pictProtecion.ImageAsset != Image_ProtectOn)
					{
                        pictProtecion.Invoke(new MethodInvoker(delegate {  pictProtecion.ImageAsset = Image_ProtectOn;}));
					}


					// Returning here leaves lnkScanning as it was.
					if (lblScanningDetails.IsDisposed || lblScanningDetails.Disposing)
					{
						return;
					}
					
					if (lblScanningDetails.InvokeRequired)
					{
						// The bullet prefix is added only when there is detail text, so an empty
						// details value clears the label.
						lblScanningDetails.Invoke((MethodInvoker)(() => lblScanningDetails.Text = (details != "" ? String.Format(Localization_Bullet) + details : "")));
					}
					else
					{
						lblScanningDetails.Text = (details != "" ? String.Format(Localization_Bullet) + details : "");
					}
					
					// A non-empty actionflag makes the link visible, labelled with "..." appended.
					action = action + "...";
					actionflag = "...";

					// The panel follows IsCurrentlyScanning even when only a scheduled scan is in
					// effect. IsProtecting is cleared only when the visibility actually changes.
					if (panelScanning.Visible != IsCurrentlyScanning)
					{
						panelScanning.Invoke(new MethodInvoker(delegate
						{
							panelScanning.Visible = IsCurrentlyScanning;
						}));
						IsProtecting = false;
					}

					if(pictScanning.Visible)
                    {
                        pictScanning.Invoke(new MethodInvoker(delegate {  pictScanning.Invalidate();}));
                    }
					
				}
				else
				{
					if (panelScanning.Visible)
					{
                        panelScanning.Invoke(new MethodInvoker(delegate {  panelScanning.Visible = false;}));
					}

					// Reads the field, not the snapshot, so it reflects the reset made in the
					// scanning branch.
					if (IsProtecting)
					{

			            // Enterprise and PowerUnlimited users get the keep-protected text, and
			            // others get the use-protection text.
			            if(IsEnterprise||IsPowerUnlimited)
						{
							details = String.Format(LocalizationManager.getInstance().GetString("Home_DetailsKeepProtected"));
						}
						else
						{
							details = String.Format(LocalizationManager.getInstance().GetString("Home_DetailsUseProtection"));

						}
						

						details = details + "\r\n\r\n" + lastModified;
					}
					else
					{
						details = String.Format(LocalizationManager.getInstance().GetString("Home_DetailsNoProtection"));

						details = details + "\r\n\r\n" + lastModified;

					}
					// The localized actions text is set, but the empty actionflag keeps the link
					// hidden.
					action = String.Format(LocalizationManager.getInstance().GetString("Home_Actions"));
					actionflag = "";
					if (lblScanningDetails.IsDisposed || lblScanningDetails.Disposing)
					{
						return;
					}

					if (lblScanningDetails.InvokeRequired)
					{
                        lblScanningDetails.Invoke(new MethodInvoker(() => lblScanningDetails.Text = String.Format(Localization_Bullet) + details));
					}
					else
					{
						lblScanningDetails.Text = String.Format(Localization_Bullet) + details;
					}
					
				}

				if (lnkScanning.InvokeRequired)
				{
                    lnkScanning.Invoke(new MethodInvoker(delegate { lnkScanning.Text = action; }));
				}
				else
				{
					lnkScanning.Text = action;
				}
				
				// Text and visibility are set in two separate Invoke calls.
				if (lnkScanning.InvokeRequired)
				{
                    lnkScanning.Invoke(new MethodInvoker(delegate { lnkScanning.Visible = (actionflag.Length > 0); }));
                }
                else
                {
                    lnkScanning.Visible = (actionflag.Length > 0);
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex.StackTrace, "ctlFeature_Home", ex.ToString());
		}

		}
		#endregion
		#region EventHandlers

		private void scanningProgressBar1_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				// Nothing is drawn at 0 or above 100, so the bar stays empty outside 1 to 100.
				if (intLastScanProgress > 0 && intLastScanProgress <= 100)
				{
					// The full bar is 262 pixels wide. For example, 50 gives 131 and 1 gives 2,
					// because 2.62 is truncated.
					var width = (int) (262.0*intLastScanProgress/100);
					if (width > 0)
					{
						e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						using (var topbrush = new System.Drawing.SolidBrush(ColorTable.ColorProgressBarDefault))
						{
							e.Graphics.FillRectangle(topbrush, new System.Drawing.Rectangle(0, 0, width, 6));
						}

						// The path holds a square rectangle plus a rounded one. Under the default
						// alternate fill mode, only the area between the two outlines is painted,
						// which masks the fill's corners in the border color.
						using (var border = new System.Drawing.Drawing2D.GraphicsPath())
						{
							border.AddRectangle(new System.Drawing.Rectangle(0, 0, 262, 6));
							border.AddPath(GraphicUtils.GetRoundedRect(new System.Drawing.Rectangle(0, 0, 262, 6), 6, GraphicUtils.Corners.RightTopRight | GraphicUtils.Corners.RightBottomRight | GraphicUtils.Corners.LeftBottomLeft | GraphicUtils.Corners.LeftTopLeft), true);
							using (var brush =
								new System.Drawing.SolidBrush(ColorProgressBarBorder))
							{
								e.Graphics.FillPath(brush, border);
							}
						}
						// The outline is drawn without antialiasing. The rectangle at -1,-1 sized
						// 264 by 8 sits one pixel outside the 262 by 6 bar on every side.
						e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

						using (
							var border_topbottom = new System.Drawing.Pen(ColorProgressBarBorder))
						{
							using (var border_tb = new System.Drawing.Drawing2D.GraphicsPath())
							{
								e.Graphics.DrawPath(border_topbottom, GraphicUtils.GetRoundedRect(
									new System.Drawing.Rectangle(-1, -1, 264, 8), 6,
									GraphicUtils.Corners.RightTopRight | GraphicUtils.Corners.RightBottomRight | GraphicUtils.Corners.LeftBottomLeft | GraphicUtils.Corners.LeftTopLeft));
							}
						}
					}
				}
			}
			catch
			{ }
		}
		
		//Link back to main screen to allow users to adjust schedule
		//or start a scan
		void lnkScanning_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
                // Routing depends on the text UpdateUI set on the link. Only the localized
                // SettingAlert05 string opens the schedule settings, and any other text opens the
                // scan page.
                if(lnkScanning.Text== RegistrationManager.SettingsGetLocalizedString(RegistrationManager.SettingAlert05))
                {
                    MainForm.ShowFeature(frmMain.Features.Settings_Schedules);
                }
                else
                {
                    MainForm.ShowFeature(frmMain.Features.Scan);
                }
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex.StackTrace, "ctlFeature_Home", ex.ToString());
			}
		}
		#endregion

	}

}
