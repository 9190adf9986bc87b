namespace AlraVia
{
    internal partial class frmMain
    {
        private System.ComponentModel.IContainer components;

        private GUI.BaseControls.Panel panelTop;
        private GUI.BaseControls.PictureBox NavLogo;
        private GUI.BaseControls.Panel panelTopNavHome;
        private GUI.BaseControls.Panel panelTopNavScan;
        private GUI.BaseControls.PictureBox TopNavScanning;
        private GUI.BaseControls.Panel panelTopNavBrowsers;
        private GUI.BaseControls.Panel panelTopNavSettings;
        private GUI.BaseControls.Panel panelTopNavStats;
        private GUI.BaseControls.Panel panelTopRight;
        private GUI.BaseControls.LinkLabel lnkHeaderActivate;
        private GUI.BaseControls.LinkLabel lnkHeaderBuy;
        private GUI.BaseControls.Panel panelFeature;
        private GUI.BaseControls.ContextMenuStrip contextMenuNotify;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator menuNotifyActivateSep;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyAbout;
        private System.Windows.Forms.ToolStripMenuItem menuNotifySupport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyExit;
        private System.Windows.Forms.ToolStripMenuItem messageCenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_TrialOffer;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_TrialExpired;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_TrialExpiredOffer;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_Survey;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_SpecialOffer;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestMessage_Check;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyTestEvent;
        private System.Windows.Forms.ToolStripMenuItem softwareUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Update;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Update_Required;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Update_Silent;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Alerts;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Alerts_ScanFirstComplete;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Alerts_PostProtectionScan;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Alerts_DetectionRebootRequired;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Alerts_DetectionSafeModeRequired;
        private System.Windows.Forms.ToolStripMenuItem searchReofferToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Browsers_ShowDialog;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Browsers_ShowDialogReset;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Browsers_ViewAssets;
        private System.Windows.Forms.ToolStripMenuItem unckecyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Unchecky_InstallSilentUnchecky;
        private System.Windows.Forms.ToolStripMenuItem menuNotifyDEBUG_Unchecky_AddUninstalEntry;
        private GUI.BaseControls.PictureBox HeaderDetails;

        // Made in the constructor: the top navigation items in their panelTopNav* hosts, the
        // dimming overlay, the tooltips; panelQuarantining when a removal shows its progress.
        private TopNavItem TopNavHome;
        private TopNavItem TopNavScan;
        private TopNavItem TopNavBrowsers;
        private TopNavItem TopNavSettings;
        private TopNavItem TopNavStats;
        private GUI.BaseControls.PictureBox panelOverlay;
        private System.Windows.Forms.ToolTip toolTip;
        private global::AlraVia.Features.ctlFeature_Quarantining panelQuarantining;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
