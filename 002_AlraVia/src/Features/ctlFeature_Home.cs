/*
 * Refreshes three home-screen controls from scan state: the unhandled-detections button and the
 * quick-scan and full-scan last-run labels. UpdateDetectionsState reads a detection count from
 * clsCloudUTL and a stored date setting for each scan type. It builds text through GetText and
 * ReplaceText, then writes each control either directly or through Invoke when called off the UI
 * thread. Nested try blocks let the detection part fail without stopping the label part, and
 * loaded is set once the error handling is done.
 */
using System;
using Reason.garraRen;
using System.Windows.Forms;
using rsEngine = Reason.rsEngine;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Home : UserControl
    {
        /// <summary>
        /// Can run on any thread, because every control write first checks InvokeRequired. loaded
        /// becomes true after a pass even when some of its parts failed and were only logged.
        /// </summary>
        private void UpdateDetectionsState()
        {
            try
            {
                // MinValue is also the sentinel tested below, where it means no stored date for a
                // scan type.
                DateTime dateTime = DateTime.MinValue;
                rsEngine.ScanManager.ScanResults.getLastScanResultsID(out dateTime);
                try
                {
                    // Counts of zero or below hide the button. Any positive count shows it.
                    int unhandledDetectionsCount = clsCloudUTL.getUnhandledDetectionsCount();
                    if (unhandledDetectionsCount > 0)
                    {
                        // For counts above one, a placeholder in the fetched text is replaced by
                        // the count, so a count of 3 puts "3" into the text.
                        string display = (string)ReplaceText(GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14622), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14702)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14750), unhandledDetectionsCount.ToString());
                        if (unhandledDetectionsCount == 1)
                        {
                            // A count of exactly 1 drops the substituted text for a separate
                            // single-item text with no number in it.
                            display = (string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14772), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14866));
                        }
                        if (lblLastScanFull.InvokeRequired)
                        {
                            // The delegate captures display. Control.Invoke blocks until the
                            // delegate has run on the UI thread, so it reads the value built
                            // above.
                            lblLastScanFull.Invoke((MethodInvoker)delegate
                            {
                                cmdUnhandledDetections.Text = display + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4802);
                                cmdUnhandledDetections.Visible = true;
                            });
                        }
                        else
                        {
                            cmdUnhandledDetections.Text = display + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4802);
                            cmdUnhandledDetections.Visible = true;
                        }
                    }
                    else if (cmdUnhandledDetections.InvokeRequired)
                    {
                        // Off the UI thread, HideUnhandledDetectionsButton runs through Invoke in place of
                        // the direct assignment below.
                        cmdUnhandledDetections.Invoke(new MethodInvoker(HideUnhandledDetectionsButton));
                    }
                    else
                    {
                        cmdUnhandledDetections.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    // Logging here and carrying on means a failed count lookup still lets both
                    // scan labels refresh.
                    LogError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14532), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10408), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14892), ex);
                }
                // Quick and full labels share this try, so an exception in the quick-scan part
                // leaves the full-scan label untouched.
                try
                {
                    // The setting name is a fixed prefix plus the enum name, giving one stored
                    // date per scan type.
                    dateTime = GetSettingDateTime(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14942) + rsEngine.ScanManager.ScanTypes.QuickScan.ToString());
                    string display = "";
                    if (dateTime != DateTime.MinValue)
                    {
                        string text;
                        // Only when the current language equals this fetched string is the age
                        // shown as elapsed time. Otherwise the stored date itself is formatted.
                        if (StringEquals(GetCurrentLanguage(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376)))
                        {
                            DateTime now = GetNow();
                            // Elapsed time is now minus the stored date. A stored 08:30 read at
                            // 10:00 gives a span of 1h30m, and a date later than now gives a
                            // negative span.
                            text = (string)FormatTimeSpan(new TimeSpan(now.Ticks - dateTime.Ticks), true);
                        }
                        else
                        {
                            text = (string)FormatLocalizedDate(dateTime);
                        }
                        display = (string)ReplaceText(GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14958), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15026)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(1878), text);
                    }
                    else if (GetScanRunning() && rsEngine.ScanManager.ScanResults.getLastScanType() == rsEngine.ScanManager.ScanTypes.QuickScan)
                    {
                        // With no stored date, this text is used only while a scan is running and
                        // the last scan type is quick. Any other case falls through to the text
                        // below.
                        display = (string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15062), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15146));
                    }
                    else
                    {
                        display = (string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15210), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15290));
                    }
                    // The label is shown on every path that reaches here, whichever text was
                    // chosen.
                    if (lblLastScanQuick.InvokeRequired)
                    {
                        lblLastScanQuick.Invoke((MethodInvoker)delegate
                        {
                            lblLastScanQuick.Text = display;
                            lblLastScanQuick.Visible = true;
                        });
                    }
                    else
                    {
                        lblLastScanQuick.Text = display;
                        lblLastScanQuick.Visible = true;
                    }

                    dateTime = GetSettingDateTime(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14942) + rsEngine.ScanManager.ScanTypes.FullScan.ToString());
                    // display is reused for the full-scan label. Reassigning it here cannot alter
                    // the quick label, because the synchronous Invoke above has already consumed
                    // the earlier value.
                    display = "";
                    if (dateTime != DateTime.MinValue)
                    {
                        string text2;
                        if (StringEquals(GetCurrentLanguage(), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376)))
                        {
                            DateTime now2 = GetNow();
                            text2 = (string)FormatTimeSpan(new TimeSpan(now2.Ticks - dateTime.Ticks), true);
                        }
                        else
                        {
                            text2 = (string)FormatLocalizedDate(dateTime);
                        }
                        display = (string)ReplaceText(GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15342), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15408)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(1878), text2);
                    }
                    else if (GetScanRunning() && rsEngine.ScanManager.ScanResults.getLastScanType() == rsEngine.ScanManager.ScanTypes.FullScan)
                    {
                        display = (string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15456), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15538));
                    }
                    else
                    {
                        display = (string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15614), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15692));
                    }
                    if (lblLastScanFull.InvokeRequired)
                    {
                        lblLastScanFull.Invoke((MethodInvoker)delegate
                        {
                            lblLastScanFull.Text = display;
                            lblLastScanFull.Visible = true;
                        });
                    }
                    else
                    {
                        lblLastScanFull.Text = display;
                        lblLastScanFull.Visible = true;
                    }
                }
                catch (Exception ex2)
                {
                    // This logs failures from either label update, using a different message key
                    // from the detection-count handler above.
                    LogError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14532), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10408), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15756), ex2);
                }
            }
            catch (Exception ex3)
            {
                // Reached when getLastScanResultsID throws. The catch sits outside both inner
                // blocks, so all three controls then keep their previous state.
                LogError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14532), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10408), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex3);
            }
            // This is set after the try, so it is reached whether the refresh succeeded or only
            // logged errors.
            loaded = true;
        }
    }
}
