/*
 * Keeps the scan page's labels, unhandled-detections button and status banner in step with scan
 * state. Three methods take an object argument they ignore and do slow work off the UI thread: the
 * detections worker and the resume worker pass their control changes back through Invoke, while
 * the scan-complete worker only sleeps, shows an alert and writes a setting. The other methods
 * touch controls directly, so they must run on the UI thread. A banner is built by pairing one
 * image setter for pictBanner with one text setter or clear method for cmdBanner. Counts are put
 * into translated templates by regex replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.rsEngine;
namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan : UserControl
    {
        private void bgUpdateUnhandledDetections(object b)
        {
            try
            {
                List<string> list = this.currentCountDetections;
                // A null list is treated as zero detections. With zero detections nothing is
                // updated, so the button keeps whatever text it had.
                int num = (list != null) ? list.Count<string>() : 0;
                if (num > 0)
                {
                    // The pattern matches one digit in braces, so for a template such as "{0}
                    // items" and num 3 the result is "3 items". Only single-digit placeholders are
                    // replaced.
                    string dispaly = Regex.Replace(Convert.ToString(LanguageManager.GetTranslation(Constants.ModuleManager.MnuUnhandledDetectionsCount)), "{\\d}+", num.ToString());
                    // For exactly one detection a separate singular string replaces the counted
                    // text.
                    if (num == 1)
                    {
                        dispaly = Convert.ToString(LanguageManager.GetTranslation(Constants.ModuleManager.MnuUnhandledDetectionsSingle));
                    }
                    MethodInvoker method = new MethodInvoker(delegate()
                    {
                        this.cmdUnhandledDetections.Text = dispaly;
                    });
                    // The text is set on the button's own thread; Invoke blocks this worker until
                    // the UI thread has run the delegate.
                    this.cmdUnhandledDetections.Invoke(method);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including Invoke failing on a disposed control, is logged and not
                // rethrown, so the worker ends quietly.
                LogManager.logError("Feature_Scan", "ScanManager_ScanErrorEvent", "ScanManager_ScanErrorEvent", ex.ToString(), ex);
            }
        }

        private void bgScanResume(object b)
        {
            // The worker waits 250 ms before the statistics refresh, which Invoke then runs on the
            // UI thread.
            Thread.Sleep(250);
            base.Invoke(new MethodInvoker(this.UpdateStatistics_ScanResumeEvent));
        }

        private void UpdateStatistics_ScanResumeEvent()
        {
            this.updateStatistics();
        }

        private void ShowCompleteState()
        {
            this.updateScanning();
        }

        private void updateScanCount()
        {
            this.lblScanCount.Text = Regex.Replace(Convert.ToString(LanguageManager.GetTranslation(Constants.ModuleManager.scanningCompleteCount)), "{\\d}+", this.currentScanCount.ToString());
        }

        private void updateScanDetections()
        {
            // Unlike the background count, this calls Count directly on currentCountDetections, so
            // the list must not be null here.
            this.lblScanDetections.Text = Regex.Replace(Convert.ToString(LanguageManager.GetTranslation(Constants.ModuleManager.scanningCompleteDetections)), "{\\d}+", this.currentCountDetections.Count<string>().ToString());
        }

        private static bool isScanItem(object b)
        {
            // The cast throws if b is not a ScanDetectionObject. Being static with an object
            // parameter, it can serve as a filter predicate.
            return ((ScanManager.ScanDetectionObject)b).ObjectType == ScanManager.ScanDetectionObject.ObjectTypes.scanItem;
        }

        private static void bgScanComplete(object b)
        {
            try
            {
                // The worker waits one second before the alert, which is given the current number
                // of scan results.
                Thread.Sleep(1000);
                AlertManager.ShowAlert(AlertManager.AlertTypes.ScanFirstComplete, ScanManager.currentScanResults.Count());
                // The setting is cleared only when the alert call succeeds. Any exception is
                // swallowed by the empty catch, and the setting is then left unchanged.
                Settings.setSetting("scan_show_completed", false);
            }
            catch
            {
            }
        }

        private void ShowScanStarted_HidePicture()
        {
            this.pictBanner.Visible = false;
        }

        private void ShowScanStarted_HideHtml()
        {
            this.htmlBanner.Visible = false;
        }

        private void ShowScanStarted_HideButton()
        {
            this.cmdBanner.Visible = false;
        }

        private void SetDefaultReminderImage()
        {
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerProtected;
            this.pictBanner.Visible = true;
        }

        private void SetComputerProtectedLevel()
        {
            this.cmdBanner.Text = (string)LanguageManager.GetTranslation(Constants.ModuleManager.MnuComputerStatusProtected);
            // Each risk-level text setter applies this same tag, and the two clear methods reset
            // it to an empty string.
            this.cmdBanner.Tag = "banner_action";
            this.cmdBanner.Visible = true;
        }

        private void SetLowRiskReminderImage()
        {
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerLowRisk;
            this.pictBanner.Visible = true;
        }

        private void SetLowRiskReminder()
        {
            this.cmdBanner.Text = (string)LanguageManager.GetTranslation(Constants.ModuleManager.MnuComputerStatusLowRisk);
            this.cmdBanner.Tag = "banner_action";
            this.cmdBanner.Visible = true;
        }

        private void SetMediumRiskReminderImage()
        {
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerMediumRisk;
            this.pictBanner.Visible = true;
        }

        private void SetMediumRiskReminder()
        {
            this.cmdBanner.Text = (string)LanguageManager.GetTranslation(Constants.ModuleManager.MnuComputerStatusMediumRisk);
            this.cmdBanner.Tag = "banner_action";
            this.cmdBanner.Visible = true;
        }

        private void SetHighRiskReminderImage()
        {
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerHighRisk;
            this.pictBanner.Visible = true;
        }

        private void SetHighRiskReminder()
        {
            this.cmdBanner.Text = (string)LanguageManager.GetTranslation(Constants.ModuleManager.MnuComputerStatusHighRisk);
            this.cmdBanner.Tag = "banner_action";
            this.cmdBanner.Visible = true;
        }

        private void SetDefaultReminder()
        {
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerDefault;
            this.pictBanner.Visible = true;
        }

        private void ClearDefaultReminder()
        {
            // This hides the button and empties its text and tag, the opposite of the risk-level
            // text setters.
            this.cmdBanner.Text = "";
            this.cmdBanner.Tag = "";
            this.cmdBanner.Visible = false;
        }

        private void SetUnknownRiskReminderImage()
        {
            // An unknown risk level shows the same image as a high risk level.
            this.pictBanner.Image = AlraVia.Managers.ResourceManager.BannerHighRisk;
            this.pictBanner.Visible = true;
        }

        private void ClearUnknownRiskReminder()
        {
            this.cmdBanner.Text = "";
            this.cmdBanner.Tag = "";
            this.cmdBanner.Visible = false;
        }

        private void HideBannerButton()
        {
            // This has the same effect as ShowScanStarted_HideButton. The two hide methods below
            // likewise match their ShowScanStarted_ counterparts.
            this.cmdBanner.Visible = false;
        }

        private void HideBannerHtml()
        {
            this.htmlBanner.Visible = false;
        }

        private void HideBannerPicture()
        {
            this.pictBanner.Visible = false;
        }
    }
}
