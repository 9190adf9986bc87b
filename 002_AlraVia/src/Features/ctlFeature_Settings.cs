using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
    /// <summary>
    /// The settings screen (Settings and its Protection, Schedules and Connections pages, each of
    /// which puts the focus on its row): real-time protection on or off through the program's
    /// activation and deactivation of the protection core; the daily scheduled scan on or off and
    /// its hour, in its setting and the Task Scheduler; and the proxy the API client and the
    /// licence check use.
    /// </summary>
    internal class ctlFeature_Settings : UserControl
    {
        private readonly frmMain.Features page;
        private readonly CheckBox chkProtection;
        private readonly CheckBox chkSchedule;
        private readonly GUI.BaseControls.ComboBox cboHour;
        private readonly GUI.BaseControls.RadioButton optProxyNone;
        private readonly GUI.BaseControls.RadioButton optProxyAutomatic;
        private readonly GUI.BaseControls.RadioButton optProxyManual;
        private readonly TextBox txtProxy;

        /// <summary>True while the controls are set from the current state, so their events change nothing.</summary>
        private bool showing;

        internal ctlFeature_Settings(frmMain.Features page)
        {
            this.page = page;
            BackColor = Color.White;
            Size = new Size(780, 459);
            Panel connections = AddRow(this, LanguageManager.GetString("Settings_Connections", "Connection"));
            Panel schedules = AddRow(this, LanguageManager.GetString("Settings_Schedules", "Scheduled scan"));
            Panel protection = AddRow(this, LanguageManager.GetString("Settings_Protection", "Real-time protection"));

            chkProtection = new CheckBox { AutoSize = true, Location = new Point(214, 19), Text = LanguageManager.GetString("Settings_ProtectionOn", "Protect this computer in real time") };
            chkProtection.CheckedChanged += chkProtection_CheckedChanged;
            protection.Controls.Add(chkProtection);

            chkSchedule = new CheckBox { AutoSize = true, Location = new Point(214, 19), Text = LanguageManager.GetString("Settings_ScheduleOn", "Scan every day at") };
            cboHour = new GUI.BaseControls.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(360, 16), Size = new Size(80, 21) };
            for (int hour = 0; hour < 24; hour++)
                cboHour.Items.Add(hour.ToString("00") + ":00");
            chkSchedule.CheckedChanged += ApplySchedule;
            cboHour.SelectedIndexChanged += ApplySchedule;
            schedules.Controls.Add(chkSchedule);
            schedules.Controls.Add(cboHour);

            connections.Height = 90;
            optProxyNone = new GUI.BaseControls.RadioButton { AutoSize = true, Location = new Point(214, 19), Text = LanguageManager.GetString("Settings_ProxyNone", "No proxy") };
            optProxyAutomatic = new GUI.BaseControls.RadioButton { AutoSize = true, Location = new Point(324, 19), Text = LanguageManager.GetString("Settings_ProxyAutomatic", "System proxy") };
            optProxyManual = new GUI.BaseControls.RadioButton { AutoSize = true, Location = new Point(454, 19), Text = LanguageManager.GetString("Settings_ProxyManual", "This proxy:") };
            txtProxy = new TextBox { Location = new Point(214, 52), Size = new Size(250, 20) };
            GUI.BaseControls.Button cmdProxyApply = new GUI.BaseControls.Button { Text = LanguageManager.GetString("Settings_Apply", "Apply"), Location = new Point(588, 28), Size = new Size(170, 34), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            optProxyManual.CheckedChanged += delegate { txtProxy.Enabled = optProxyManual.Checked; };
            cmdProxyApply.Click += cmdProxyApply_Click;
            connections.Controls.AddRange(new Control[] { optProxyNone, optProxyAutomatic, optProxyManual, txtProxy, cmdProxyApply });

            Load += ctlFeature_Settings_Load;
            Program.ProtectionUpdateEvent += ShowProtection;
        }

        /// <summary>One row of a settings-like screen: its header on the left, a separator below; the
        /// Subscription screen lays out its rows the same way.</summary>
        internal static Panel AddRow(Control screen, string header)
        {
            GUI.BaseControls.Panel row = new GUI.BaseControls.Panel { Dock = DockStyle.Top, Size = new Size(780, 56) };
            row.Controls.Add(new Label { AutoSize = true, Location = new Point(15, 22), Text = header });
            row.Paint += (sender, e) =>
            {
                using (Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f))
                    e.Graphics.DrawLine(pen, 0, row.Height - 1, row.Width, row.Height - 1);
            };
            screen.Controls.Add(row);
            return row;
        }

        protected override void Dispose(bool disposing)
        {
            Program.ProtectionUpdateEvent -= ShowProtection;
            base.Dispose(disposing);
        }

        private void ctlFeature_Settings_Load(object sender, EventArgs e)
        {
            showing = true;
            chkSchedule.Checked = Settings.getSettingString(Program.SETTING_SCHEDULED_SCAN_ENABLED) == Program.SCHEDULED_SCAN_ENABLED_VALUE;
            DateTime? start = AutomationManager.getScheduledScanStart(AutomationManager.ScheduledScanName);
            cboHour.SelectedIndex = start.HasValue ? start.Value.Hour : AutomationManager.generateDailyScanHour();
            cboHour.Enabled = chkSchedule.Checked;
            APIManager.ProxyTypes proxy = APIManager.getCurrentProxyType();
            optProxyNone.Checked = proxy == APIManager.ProxyTypes.None;
            optProxyAutomatic.Checked = proxy == APIManager.ProxyTypes.Automatic;
            optProxyManual.Checked = proxy == APIManager.ProxyTypes.Manual;
            txtProxy.Text = Settings.getSettingString("PROXY_ADDRESS");
            txtProxy.Enabled = optProxyManual.Checked;
            showing = false;
            ShowProtection();

            if (page == frmMain.Features.Settings_Protection)
                chkProtection.Select();
            else if (page == frmMain.Features.Settings_Schedules)
                chkSchedule.Select();
            else if (page == frmMain.Features.Settings_Connections)
                (optProxyManual.Checked ? optProxyManual : optProxyNone.Checked ? optProxyNone : optProxyAutomatic).Select();
        }

        public override void Refresh()
        {
            ShowProtection();
            base.Refresh();
        }

        /// <summary>The protection switch as the protection core is now; callable from any thread.</summary>
        private void ShowProtection()
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowProtection));
                return;
            }
            showing = true;
            chkProtection.Checked = ProtectionManagerClient.IsActive;
            showing = false;
        }

        /// <summary>
        /// Turns protection on (with the licence check) or off (once the user confirms; the core
        /// then stops on a worker), then shows the state that results.
        /// </summary>
        private void chkProtection_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
                return;
            if (chkProtection.Checked)
                Program.ActivateCoreAndProtection(true);
            else
                Program.DeactivateCoreAndProtection(false);
            ShowProtection();
        }

        /// <summary>The daily scan: its setting, and its task in the Task Scheduler at the chosen hour.</summary>
        private void ApplySchedule(object sender, EventArgs e)
        {
            if (showing)
                return;
            cboHour.Enabled = chkSchedule.Checked;
            if (chkSchedule.Checked)
            {
                // A new hour keeps the minute the task had (the first run took the minute of the install).
                DateTime? start = AutomationManager.getScheduledScanStart(AutomationManager.ScheduledScanName);
                Settings.setSetting(Program.SETTING_SCHEDULED_SCAN_ENABLED, Program.SCHEDULED_SCAN_ENABLED_VALUE);
                AutomationManager.createScheduledScan(AutomationManager.ScheduledScanName, AutomationManager.ScheduledScanDescription, 1, cboHour.SelectedIndex, start.HasValue ? start.Value.Minute : DateTime.Now.Minute);
            }
            else
            {
                Settings.setSetting(Program.SETTING_SCHEDULED_SCAN_ENABLED, Program.SETTING_VALUE_OFF);
                AutomationManager.removeScheduledScan(AutomationManager.ScheduledScanName);
            }
        }

        /// <summary>Stores the proxy in the settings that APIManager.getCurrentProxyType and getManualProxy read.</summary>
        private void cmdProxyApply_Click(object sender, EventArgs e)
        {
            APIManager.ProxyTypes proxy = optProxyManual.Checked ? APIManager.ProxyTypes.Manual : optProxyNone.Checked ? APIManager.ProxyTypes.None : APIManager.ProxyTypes.Automatic;
            Settings.setSetting("PROXY_TYPE", proxy.ToString());
            Settings.setSetting("PROXY_ADDRESS", txtProxy.Text.Trim());
        }
    }
}
