namespace AlraVia.Features
{
    internal partial class ctlFeature_Home
    {
        private AlraVia.GUI.BaseControls.Panel panelAlert1;
        private AlraVia.GUI.BaseControls.PictureBox pictureBox2;
        private AlraVia.GUI.BaseControls.LinkLabel lnkAlert1;
        private System.Windows.Forms.Label lblAlert1Details;
        private System.Windows.Forms.Label lblAlert1Header;
        private AlraVia.GUI.BaseControls.Panel panelFooter;
        private AlraVia.GUI.BaseControls.Button cmdUnhandledDetections;
        private System.Windows.Forms.Label lblLastScanFull;
        private System.Windows.Forms.Label lblLastScanQuick;
        private AlraVia.GUI.BaseControls.PictureBox ScanButton;
        private AlraVia.GUI.BaseControls.Panel panelProtection;
        private System.Windows.Forms.Label lblProtectionHeaderSub;
        private AlraVia.GUI.BaseControls.PictureBox pictProtecion;
        private AlraVia.GUI.BaseControls.LinkLabel lnkProtection;
        private System.Windows.Forms.Label lblProtectionDetails;
        private System.Windows.Forms.Label lblProtectionHeader;
        private AlraVia.GUI.BaseControls.Panel panelScanProgress;
        private AlraVia.GUI.BaseControls.LinkLabel lnkScanning;
        private AlraVia.GUI.BaseControls.FlowLayoutPanel flowScanProgress;
        private System.Windows.Forms.Label lblScanningDetails;
        private AlraVia.GUI.BaseControls.Panel panelScanning;
        private System.Windows.Forms.Label lblScanProgressPercent;
        private AlraVia.GUI.BaseControls.PictureBox pictScanning;
        private System.Windows.Forms.Label lblScanningHeader;
        private AlraVia.GUI.BaseControls.Panel panelLicense;
        private System.Windows.Forms.Label lblLicenseDetails;
        private AlraVia.GUI.BaseControls.LinkLabel lnkLicense;
        private System.Windows.Forms.Label lblLicenseHeader;

        /// <summary>True once the screen has loaded; refreshes wait for it.</summary>
        private bool loaded;
        private bool scanbuttondown;
        private bool scanbuttonhovered;
    }
}
