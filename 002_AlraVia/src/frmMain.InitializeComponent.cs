/*
 * Builds the main window: a top bar of right-docked navigation panels, a fill panel for features,
 * and a tray icon with its menu.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Pipes;
using System.Media;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace AlraVia
{
    internal partial class frmMain : BaseControls.frmBase
    {
		/// <summary>
		/// Layout stays suspended until every child is set up, so docking is computed once at the
		/// end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.panelTop = new GUI.BaseControls.Panel();
			this.NavLogo = new GUI.BaseControls.PictureBox();
			this.panelTopNavHome = new GUI.BaseControls.Panel();
			this.panelTopNavScan = new GUI.BaseControls.Panel();
			this.TopNavScanning = new GUI.BaseControls.PictureBox();
			this.panelTopNavBrowsers = new GUI.BaseControls.Panel();
			this.panelTopNavSettings = new GUI.BaseControls.Panel();
			this.panelTopNavStats = new GUI.BaseControls.Panel();
			this.panelTopRight = new GUI.BaseControls.Panel();
			this.lnkHeaderActivate = new GUI.BaseControls.LinkLabel();
			this.lnkHeaderBuy = new GUI.BaseControls.LinkLabel();
			this.panelFeature = new GUI.BaseControls.Panel();
			this.notifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuNotify = new GUI.BaseControls.ContextMenuStrip(this.components);
			this.menuNotifyOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNotifyProtection = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyProtectionEnable = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyProtectionDisable = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyActivateSep = new System.Windows.Forms.ToolStripSeparator();
			this.menuNotifyScan = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNotifyAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifySupport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyActivateBuy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNotifyExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG = new System.Windows.Forms.ToolStripMenuItem();
			this.messageCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_TrialOffer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_TrialExpired = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_TrialExpiredOffer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_Survey = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_SpecialOffer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestMessage_Check = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyTestEvent = new System.Windows.Forms.ToolStripMenuItem();
			this.softwareUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Update = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Update_Required = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Update_Silent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Alerts = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Alerts_ScanFirstComplete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Alerts_PostProtectionScan = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Alerts_DetectionRebootRequired = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Alerts_DetectionSafeModeRequired = new System.Windows.Forms.ToolStripMenuItem();
			this.searchReofferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Browsers_ShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Browsers_ShowDialogReset = new System.Windows.Forms.ToolStripMenuItem();
			this.unckecyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Unchecky_InstallSilentUnchecky = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNotifyDEBUG_Unchecky_AddUninstalEntry = new System.Windows.Forms.ToolStripMenuItem();
			this.HeaderDetails = new GUI.BaseControls.PictureBox();
			this.menuNotifyDEBUG_Browsers_ViewAssets = new System.Windows.Forms.ToolStripMenuItem();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NavLogo)).BeginInit();
			this.panelTopNavScan.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TopNavScanning)).BeginInit();
			this.panelTopRight.SuspendLayout();
			this.contextMenuNotify.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HeaderDetails)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.NavLogo);
			this.panelTop.Controls.Add(this.panelTopNavHome);
			this.panelTop.Controls.Add(this.panelTopNavScan);
			this.panelTop.Controls.Add(this.panelTopNavBrowsers);
			this.panelTop.Controls.Add(this.panelTopNavSettings);
			this.panelTop.Controls.Add(this.panelTopNavStats);
			this.panelTop.Controls.Add(this.panelTopRight);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 30);
			this.panelTop.Name = "panelTop";
			this.panelTop.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.panelTop.Size = new System.Drawing.Size(780, 60);
			this.panelTop.TabIndex = 1;
			this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
			this.panelTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Frame2_MouseDown);
			// 
			// NavLogo
			// 
			this.NavLogo.Image = global::AlraVia.Properties.Resources.Logo;
			this.NavLogo.Location = new System.Drawing.Point(14, 12);
			this.NavLogo.Name = "NavLogo";
			this.NavLogo.Size = new System.Drawing.Size(142, 38);
			this.NavLogo.TabIndex = 5;
			this.NavLogo.TabStop = false;
			this.NavLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Frame2_MouseDown);
			// 
			// panelTopNavHome
			// 
			this.panelTopNavHome.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopNavHome.Location = new System.Drawing.Point(171, 1);
			this.panelTopNavHome.Name = "panelTopNavHome";
			this.panelTopNavHome.Size = new System.Drawing.Size(85, 59);
			this.panelTopNavHome.TabIndex = 4;
			// 
			// panelTopNavScan
			// 
			this.panelTopNavScan.Controls.Add(this.TopNavScanning);
			this.panelTopNavScan.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopNavScan.Location = new System.Drawing.Point(256, 1);
			this.panelTopNavScan.Name = "panelTopNavScan";
			this.panelTopNavScan.Size = new System.Drawing.Size(85, 59);
			this.panelTopNavScan.TabIndex = 3;
			// 
			// TopNavScanning
			// 
			this.TopNavScanning.Image = global::AlraVia.Properties.Resources.IdleLight;
			this.TopNavScanning.Location = new System.Drawing.Point(33, 8);
			this.TopNavScanning.Name = "TopNavScanning";
			this.TopNavScanning.Size = new System.Drawing.Size(20, 20);
			this.TopNavScanning.TabIndex = 0;
			this.TopNavScanning.TabStop = false;
			this.TopNavScanning.Visible = false;
			this.TopNavScanning.Click += new System.EventHandler(this.TopNavScanning_Click);
			// 
			// panelTopNavBrowsers
			// 
			this.panelTopNavBrowsers.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopNavBrowsers.Location = new System.Drawing.Point(341, 1);
			this.panelTopNavBrowsers.Name = "panelTopNavBrowsers";
			this.panelTopNavBrowsers.Size = new System.Drawing.Size(85, 59);
			this.panelTopNavBrowsers.TabIndex = 2;
			// 
			// panelTopNavSettings
			// 
			this.panelTopNavSettings.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopNavSettings.Location = new System.Drawing.Point(426, 1);
			this.panelTopNavSettings.Name = "panelTopNavSettings";
			this.panelTopNavSettings.Size = new System.Drawing.Size(85, 59);
			this.panelTopNavSettings.TabIndex = 1;
			// 
			// panelTopNavStats
			// 
			this.panelTopNavStats.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopNavStats.Location = new System.Drawing.Point(511, 1);
			this.panelTopNavStats.Name = "panelTopNavStats";
			this.panelTopNavStats.Size = new System.Drawing.Size(85, 59);
			this.panelTopNavStats.TabIndex = 6;
			// 
			// panelTopRight
			// 
			this.panelTopRight.Controls.Add(this.lnkHeaderActivate);
			this.panelTopRight.Controls.Add(this.lnkHeaderBuy);
			this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelTopRight.Location = new System.Drawing.Point(596, 1);
			this.panelTopRight.Name = "panelTopRight";
			this.panelTopRight.Size = new System.Drawing.Size(184, 59);
			this.panelTopRight.TabIndex = 0;
			this.panelTopRight.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTopRight_Paint);
			this.panelTopRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Frame2_MouseDown);
			// 
			// lnkHeaderActivate
			// 
			this.lnkHeaderActivate.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkHeaderActivate.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
			this.lnkHeaderActivate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderActivate.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lnkHeaderActivate.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderActivate.Location = new System.Drawing.Point(98, 23);
			this.lnkHeaderActivate.Name = "lnkHeaderActivate";
			this.lnkHeaderActivate.Size = new System.Drawing.Size(81, 16);
			this.lnkHeaderActivate.TabIndex = 1;
			this.lnkHeaderActivate.TabStop = true;
			this.lnkHeaderActivate.Text = "Activate Now";
			this.lnkHeaderActivate.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderActivate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHeaderActivate_LinkClicked);
			// 
			// lnkHeaderBuy
			// 
			this.lnkHeaderBuy.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderBuy.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
			this.lnkHeaderBuy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderBuy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lnkHeaderBuy.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderBuy.Location = new System.Drawing.Point(7, 23);
			this.lnkHeaderBuy.Name = "lnkHeaderBuy";
			this.lnkHeaderBuy.Size = new System.Drawing.Size(79, 16);
			this.lnkHeaderBuy.TabIndex = 0;
			this.lnkHeaderBuy.TabStop = true;
			this.lnkHeaderBuy.Text = "Buy Now >";
			this.lnkHeaderBuy.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lnkHeaderBuy.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(120)))), ((int)(((byte)(230)))));
			this.lnkHeaderBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClickHandler);
			// 
			// panelFeature
			// 
			this.panelFeature.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFeature.Location = new System.Drawing.Point(0, 90);
			this.panelFeature.Name = "panelFeature";
			this.panelFeature.Size = new System.Drawing.Size(780, 459);
			this.panelFeature.TabIndex = 2;
			// 
			// notifyIconMain
			// 
			this.notifyIconMain.ContextMenuStrip = this.contextMenuNotify;
			this.notifyIconMain.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconMain.Icon")));
			this.notifyIconMain.Text = "AlraVia Anti-Malware";
			this.notifyIconMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconMain_MouseDoubleClick);
			// 
			// contextMenuNotify
			// 
			this.contextMenuNotify.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(48)))), ((int)(((byte)(46)))));
			this.contextMenuNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyOpen,
            this.toolStripMenuItem2,
            this.menuNotifyProtection,
            this.menuNotifyActivateSep,
            this.menuNotifyScan,
            this.toolStripMenuItem3,
            this.menuNotifyAbout,
            this.menuNotifySupport,
            this.menuNotifyActivateBuy,
            this.toolStripMenuItem1,
            this.menuNotifyExit,
            this.menuNotifyDEBUG});
			this.contextMenuNotify.Name = "contextMenuStrip1";
			this.contextMenuNotify.ShowImageMargin = false;
			this.contextMenuNotify.Size = new System.Drawing.Size(180, 226);
			this.contextMenuNotify.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuNotify_Opening);
			// 
			// menuNotifyOpen
			// 
			this.menuNotifyOpen.Name = "menuNotifyOpen";
			this.menuNotifyOpen.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyOpen.Text = "Open AlraVia";
			this.menuNotifyOpen.Click += new System.EventHandler(this.menuNotifyOpen_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(176, 6);
			// 
			// menuNotifyProtection
			// 
			this.menuNotifyProtection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyProtectionEnable,
            this.menuNotifyProtectionDisable});
			this.menuNotifyProtection.Name = "menuNotifyProtection";
			this.menuNotifyProtection.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyProtection.Text = "BF Protection";
			// 
			// menuNotifyProtectionEnable
			// 
			this.menuNotifyProtectionEnable.Name = "menuNotifyProtectionEnable";
			this.menuNotifyProtectionEnable.Size = new System.Drawing.Size(221, 22);
			this.menuNotifyProtectionEnable.Text = "Enable BF Live Protection";
			this.menuNotifyProtectionEnable.Click += new System.EventHandler(this.menuNotifyProtectionEnable_Click);
			// 
			// menuNotifyProtectionDisable
			// 
			this.menuNotifyProtectionDisable.Name = "menuNotifyProtectionDisable";
			this.menuNotifyProtectionDisable.Size = new System.Drawing.Size(221, 22);
			this.menuNotifyProtectionDisable.Text = "Disable BF Live Protection";
			this.menuNotifyProtectionDisable.Click += new System.EventHandler(this.menuNotifyProtectionDisable_Click);
			// 
			// menuNotifyActivateSep
			// 
			this.menuNotifyActivateSep.Name = "menuNotifyActivateSep";
			this.menuNotifyActivateSep.Size = new System.Drawing.Size(176, 6);
			// 
			// menuNotifyScan
			// 
			this.menuNotifyScan.Name = "menuNotifyScan";
			this.menuNotifyScan.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyScan.Text = "Scan BF Now";
			this.menuNotifyScan.Click += new System.EventHandler(this.menuNotifyScan_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(176, 6);
			// 
			// menuNotifyAbout
			// 
			this.menuNotifyAbout.Name = "menuNotifyAbout";
			this.menuNotifyAbout.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyAbout.Text = "About BF";
			this.menuNotifyAbout.Click += new System.EventHandler(this.menuNotifyAbout_Click);
			// 
			// menuNotifySupport
			// 
			this.menuNotifySupport.Name = "menuNotifySupport";
			this.menuNotifySupport.Size = new System.Drawing.Size(179, 22);
			this.menuNotifySupport.Text = "BF Support";
			this.menuNotifySupport.Click += new System.EventHandler(this.menuNotifySupport_Click);
			// 
			// menuNotifyActivateBuy
			// 
			this.menuNotifyActivateBuy.Name = "menuNotifyActivateBuy";
			this.menuNotifyActivateBuy.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyActivateBuy.Text = "Activate / Buy Now";
			this.menuNotifyActivateBuy.Click += new System.EventHandler(this.menuNotifyActivateBuy_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
			// 
			// menuNotifyExit
			// 
			this.menuNotifyExit.Name = "menuNotifyExit";
			this.menuNotifyExit.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyExit.Text = "E&xit";
			this.menuNotifyExit.Click += new System.EventHandler(this.menuNotifyExit_Click);
			// 
			// menuNotifyDEBUG
			// 
			this.menuNotifyDEBUG.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.messageCenterToolStripMenuItem,
            this.menuNotifyTestEvent,
            this.softwareUpdatesToolStripMenuItem,
            this.menuNotifyDEBUG_Alerts,
            this.searchReofferToolStripMenuItem,
            this.unckecyToolStripMenuItem});
			this.menuNotifyDEBUG.Name = "menuNotifyDEBUG";
			this.menuNotifyDEBUG.Size = new System.Drawing.Size(179, 22);
			this.menuNotifyDEBUG.Text = "DEBUG";
			this.menuNotifyDEBUG.Visible = false;
			// 
			// messageCenterToolStripMenuItem
			// 
			this.messageCenterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyTestMessage_TrialOffer,
            this.menuNotifyTestMessage_TrialExpired,
            this.menuNotifyTestMessage_TrialExpiredOffer,
            this.menuNotifyTestMessage_Survey,
            this.menuNotifyTestMessage_SpecialOffer,
            this.menuNotifyTestMessage_Check});
			this.messageCenterToolStripMenuItem.Name = "messageCenterToolStripMenuItem";
			this.messageCenterToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.messageCenterToolStripMenuItem.Text = "Message Center";
			// 
			// menuNotifyTestMessage_TrialOffer
			// 
			this.menuNotifyTestMessage_TrialOffer.Name = "menuNotifyTestMessage_TrialOffer";
			this.menuNotifyTestMessage_TrialOffer.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_TrialOffer.Text = "Raise Trial Offer Message";
			// 
			// menuNotifyTestMessage_TrialExpired
			// 
			this.menuNotifyTestMessage_TrialExpired.Name = "menuNotifyTestMessage_TrialExpired";
			this.menuNotifyTestMessage_TrialExpired.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_TrialExpired.Text = "Raise Trial Expired Message";
			// 
			// menuNotifyTestMessage_TrialExpiredOffer
			// 
			this.menuNotifyTestMessage_TrialExpiredOffer.Name = "menuNotifyTestMessage_TrialExpiredOffer";
			this.menuNotifyTestMessage_TrialExpiredOffer.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_TrialExpiredOffer.Text = "Raise Trial Expired + Offer Msg";
			// 
			// menuNotifyTestMessage_Survey
			// 
			this.menuNotifyTestMessage_Survey.Name = "menuNotifyTestMessage_Survey";
			this.menuNotifyTestMessage_Survey.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_Survey.Text = "Raise Survey Message";
			// 
			// menuNotifyTestMessage_SpecialOffer
			// 
			this.menuNotifyTestMessage_SpecialOffer.Name = "menuNotifyTestMessage_SpecialOffer";
			this.menuNotifyTestMessage_SpecialOffer.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_SpecialOffer.Text = "Raise Special Offer Message";
			// 
			// menuNotifyTestMessage_Check
			// 
			this.menuNotifyTestMessage_Check.Name = "menuNotifyTestMessage_Check";
			this.menuNotifyTestMessage_Check.Size = new System.Drawing.Size(224, 22);
			this.menuNotifyTestMessage_Check.Text = "Raise Check Message";
			// 
			// menuNotifyTestEvent
			// 
			this.menuNotifyTestEvent.Name = "menuNotifyTestEvent";
			this.menuNotifyTestEvent.Size = new System.Drawing.Size(166, 22);
			this.menuNotifyTestEvent.Text = "Raise Custom Message";
			// 
			// softwareUpdatesToolStripMenuItem
			// 
			this.softwareUpdatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyDEBUG_Update,
            this.menuNotifyDEBUG_Update_Required,
            this.menuNotifyDEBUG_Update_Silent});
			this.softwareUpdatesToolStripMenuItem.Name = "softwareUpdatesToolStripMenuItem";
			this.softwareUpdatesToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.softwareUpdatesToolStripMenuItem.Text = "Software Updates";
			// 
			// menuNotifyDEBUG_Update
			// 
			this.menuNotifyDEBUG_Update.Name = "menuNotifyDEBUG_Update";
			this.menuNotifyDEBUG_Update.Size = new System.Drawing.Size(162, 22);
			this.menuNotifyDEBUG_Update.Text = "Update Main";
			// 
			// menuNotifyDEBUG_Update_Required
			// 
			this.menuNotifyDEBUG_Update_Required.Name = "menuNotifyDEBUG_Update_Required";
			this.menuNotifyDEBUG_Update_Required.Size = new System.Drawing.Size(162, 22);
			this.menuNotifyDEBUG_Update_Required.Text = "Update Required";
			// 
			// menuNotifyDEBUG_Update_Silent
			// 
			this.menuNotifyDEBUG_Update_Silent.Name = "menuNotifyDEBUG_Update_Silent";
			this.menuNotifyDEBUG_Update_Silent.Size = new System.Drawing.Size(162, 22);
			this.menuNotifyDEBUG_Update_Silent.Text = "Update Silent";
			// 
			// menuNotifyDEBUG_Alerts
			// 
			this.menuNotifyDEBUG_Alerts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyDEBUG_Alerts_ScanFirstComplete,
            this.menuNotifyDEBUG_Alerts_PostProtectionScan,
            this.menuNotifyDEBUG_Alerts_DetectionRebootRequired,
            this.menuNotifyDEBUG_Alerts_DetectionSafeModeRequired});
			this.menuNotifyDEBUG_Alerts.Name = "menuNotifyDEBUG_Alerts";
			this.menuNotifyDEBUG_Alerts.Size = new System.Drawing.Size(166, 22);
			this.menuNotifyDEBUG_Alerts.Text = "Alerts";
			// 
			// menuNotifyDEBUG_Alerts_ScanFirstComplete
			// 
			this.menuNotifyDEBUG_Alerts_ScanFirstComplete.Name = "menuNotifyDEBUG_Alerts_ScanFirstComplete";
			this.menuNotifyDEBUG_Alerts_ScanFirstComplete.Size = new System.Drawing.Size(231, 22);
			this.menuNotifyDEBUG_Alerts_ScanFirstComplete.Text = "Raise ScanFirst Content Change";
			// 
			// menuNotifyDEBUG_Alerts_PostProtectionScan
			// 
			this.menuNotifyDEBUG_Alerts_PostProtectionScan.Name = "menuNotifyDEBUG_Alerts_PostProtectionScan";
			this.menuNotifyDEBUG_Alerts_PostProtectionScan.Size = new System.Drawing.Size(231, 22);
			this.menuNotifyDEBUG_Alerts_PostProtectionScan.Text = "Raise PostProtection Content Change";
			// 
			// menuNotifyDEBUG_Alerts_DetectionRebootRequired
			// 
			this.menuNotifyDEBUG_Alerts_DetectionRebootRequired.Name = "menuNotifyDEBUG_Alerts_DetectionRebootRequired";
			this.menuNotifyDEBUG_Alerts_DetectionRebootRequired.Size = new System.Drawing.Size(231, 22);
			this.menuNotifyDEBUG_Alerts_DetectionRebootRequired.Text = "Raise Detection - Restart Event";
			// 
			// menuNotifyDEBUG_Alerts_DetectionSafeModeRequired
			// 
			this.menuNotifyDEBUG_Alerts_DetectionSafeModeRequired.Name = "menuNotifyDEBUG_Alerts_DetectionSafeModeRequired";
			this.menuNotifyDEBUG_Alerts_DetectionSafeModeRequired.Size = new System.Drawing.Size(231, 22);
			this.menuNotifyDEBUG_Alerts_DetectionSafeModeRequired.Text = "Raise Detection - Run PreScan Event";
			// 
			// searchReofferToolStripMenuItem
			// 
			this.searchReofferToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyDEBUG_Browsers_ShowDialog,
            this.menuNotifyDEBUG_Browsers_ShowDialogReset,
            this.menuNotifyDEBUG_Browsers_ViewAssets});
			this.searchReofferToolStripMenuItem.Name = "searchReofferToolStripMenuItem";
			this.searchReofferToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.searchReofferToolStripMenuItem.Text = "SearchReoffer";
			// 
			// menuNotifyDEBUG_Browsers_ShowDialog
			// 
			this.menuNotifyDEBUG_Browsers_ShowDialog.Name = "menuNotifyDEBUG_Browsers_ShowDialog";
			this.menuNotifyDEBUG_Browsers_ShowDialog.Size = new System.Drawing.Size(201, 22);
			this.menuNotifyDEBUG_Browsers_ShowDialog.Text = "Show Dialog";
			// 
			// menuNotifyDEBUG_Browsers_ShowDialogReset
			// 
			this.menuNotifyDEBUG_Browsers_ShowDialogReset.Name = "menuNotifyDEBUG_Browsers_ShowDialogReset";
			this.menuNotifyDEBUG_Browsers_ShowDialogReset.Size = new System.Drawing.Size(201, 22);
			this.menuNotifyDEBUG_Browsers_ShowDialogReset.Text = "Show Dialog (Reset)";
			// 
			// unckecyToolStripMenuItem
			// 
			this.unckecyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotifyDEBUG_Unchecky_InstallSilentUnchecky,
            this.menuNotifyDEBUG_Unchecky_AddUninstalEntry});
			this.unckecyToolStripMenuItem.Name = "unckecyToolStripMenuItem";
			this.unckecyToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.unckecyToolStripMenuItem.Text = "Unchecky";
			// 
			// menuNotifyDEBUG_Unchecky_InstallSilentUnchecky
			// 
			this.menuNotifyDEBUG_Unchecky_InstallSilentUnchecky.Name = "menuNotifyDEBUG_Unchecky_InstallSilentUnchecky";
			this.menuNotifyDEBUG_Unchecky_InstallSilentUnchecky.Size = new System.Drawing.Size(215, 22);
			this.menuNotifyDEBUG_Unchecky_InstallSilentUnchecky.Text = "Raise Unchecky Dialog";
			// 
			// menuNotifyDEBUG_Unchecky_AddUninstalEntry
			// 
			this.menuNotifyDEBUG_Unchecky_AddUninstalEntry.Name = "menuNotifyDEBUG_Unchecky_AddUninstalEntry";
			this.menuNotifyDEBUG_Unchecky_AddUninstalEntry.Size = new System.Drawing.Size(215, 22);
			this.menuNotifyDEBUG_Unchecky_AddUninstalEntry.Text = "Raise Unckecy Dialog (Reverse)";
			// 
			// HeaderDetails
			// 
			this.HeaderDetails.Location = new System.Drawing.Point(3, 4);
			this.HeaderDetails.Name = "HeaderDetails";
			this.HeaderDetails.Size = new System.Drawing.Size(423, 26);
			this.HeaderDetails.TabIndex = 3;
			this.HeaderDetails.TabStop = false;
			this.HeaderDetails.Paint += new System.Windows.Forms.PaintEventHandler(this.HeaderDetails_Paint);
			this.HeaderDetails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Frame2_MouseDown);
			// 
			// menuNotifyDEBUG_Browsers_ViewAssets
			// 
			this.menuNotifyDEBUG_Browsers_ViewAssets.Name = "menuNotifyDEBUG_Browsers_ViewAssets";
			this.menuNotifyDEBUG_Browsers_ViewAssets.Size = new System.Drawing.Size(201, 22);
			this.menuNotifyDEBUG_Browsers_ViewAssets.Text = "View Image Assets";
			// 
			// frmMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(780, 550);
			this.Controls.Add(this.HeaderDetails);
			this.Controls.Add(this.panelFeature);
			this.Controls.Add(this.panelTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(780, 550);
			this.Name = "frmMain";
			this.Padding = new System.Windows.Forms.Padding(0, 30, 0, 1);
			this.ShowInTaskbar = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AlraVia Anti-Malware";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Shown += new System.EventHandler(this.frmMain_Shown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Frame2_MouseDown);
			this.Controls.SetChildIndex(this.panelTop, 0);
			this.Controls.SetChildIndex(this.panelFeature, 0);
			this.Controls.SetChildIndex(this.HeaderDetails, 0);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.NavLogo)).EndInit();
			this.panelTopNavScan.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TopNavScanning)).EndInit();
			this.panelTopRight.ResumeLayout(false);
			this.contextMenuNotify.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HeaderDetails)).EndInit();
			this.ResumeLayout(false);

		}
    }
}
