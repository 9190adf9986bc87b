using System;
using System.Windows.Forms;
using AlraVia.Features;
using AlraVia.Managers;

namespace AlraVia
{
    /// <summary>What the feature screens ask of the main window under their own names.</summary>
    internal partial class frmMain
    {
        internal void ShowFeature(Features feature) { OpenFeature(feature, null, false); }

        /// <summary>The SCAN tab's scanning icon says when the scan is paused.</summary>
        internal void showScanPaused()
        {
            toolTip.SetToolTip(TopNavScanning, LanguageManager.GetString("frmMainScanPaused", "Scan paused"));
        }

        internal void showScanResumed()
        {
            toolTip.SetToolTip(TopNavScanning, Program.ScanProgress + "%");
        }

        // The removal-progress overlay under the names the results screen calls it by.
        internal void StartProgress(string detailsText, int totalItems) { UpdateStatus(detailsText, totalItems); }
        internal void appendStatus(string detailsText, int totalItems, int currentItems) { UpdateStatusSimple(detailsText, totalItems, currentItems); }

        /// <summary>The removal is over: the overlay goes and the window comes to the front.</summary>
        internal void EndRemovalProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(EndRemovalProgress));
                return;
            }
            FeatureShutdown();
            ShowForm(true, true);
        }

        internal void Task_UpdateMainUI() { RefreshStatus(); }
    }
}
