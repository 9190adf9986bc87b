using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Features
{
    /// <summary>
    /// The subscription screen (Subscription, Subscription_Buy, Subscription_Activate): the status
    /// and days remaining that SubscriptionManager gives, Buy, which opens the purchase page, and
    /// activation, which has SubscriptionManager validate a code and then shows the status that
    /// results. Opened as Subscription_Buy it opens the purchase page at once; opened as
    /// Subscription_Activate the code box has the focus.
    /// </summary>
    internal class ctlFeature_Subscription : UserControl
    {
        private readonly frmMain.Features page;
        private readonly Label lblStatus;
        private readonly TextBox txtCode;
        private readonly GUI.BaseControls.Button cmdActivate;
        private readonly Label lblResult;

        internal ctlFeature_Subscription(frmMain.Features page)
        {
            this.page = page;
            BackColor = Color.White;
            Size = new Size(780, 459);
            Panel activation = ctlFeature_Settings.AddRow(this, LanguageManager.GetString("Subscription_Activation", "Activation code"));
            Panel status = ctlFeature_Settings.AddRow(this, LanguageManager.GetString("Subscription_Status", "Subscription"));

            lblStatus = new Label { AutoSize = true, Location = new Point(214, 22), ForeColor = ColorTable.ColorFaceOnWhiteMedium };
            GUI.BaseControls.Button cmdBuy = new GUI.BaseControls.Button { Text = LanguageManager.GetString("Buy_Now", "Buy Now"), Location = new Point(588, 11), Size = new Size(170, 34), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cmdBuy.Click += delegate { OpenPurchasePage(); };
            status.Controls.Add(lblStatus);
            status.Controls.Add(cmdBuy);

            activation.Height = 90;
            txtCode = new TextBox { Location = new Point(214, 18), Size = new Size(250, 20), CharacterCasing = CharacterCasing.Upper };
            cmdActivate = new GUI.BaseControls.Button { Text = LanguageManager.GetString("Subscription_Activate", "Activate"), Location = new Point(588, 11), Size = new Size(170, 34), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cmdActivate.Click += cmdActivate_Click;
            lblResult = new Label { AutoSize = true, Location = new Point(214, 54), ForeColor = ColorTable.ColorFaceOnWhiteMedium };
            activation.Controls.Add(txtCode);
            activation.Controls.Add(cmdActivate);
            activation.Controls.Add(lblResult);

            Load += ctlFeature_Subscription_Load;
        }

        private void ctlFeature_Subscription_Load(object sender, EventArgs e)
        {
            ShowStatus();
            if (page == frmMain.Features.Subscription_Buy)
                OpenPurchasePage();
            else if (page == frmMain.Features.Subscription_Activate)
                txtCode.Select();
        }

        public override void Refresh()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Refresh));
                return;
            }
            ShowStatus();
            base.Refresh();
        }

        /// <summary>The status and, for a running trial or subscription, the days it has left.</summary>
        private void ShowStatus()
        {
            SubscriptionManager.SubscriptionStatuses status = SubscriptionManager.getSubscriptionStatus();
            string text;
            int days = -1;
            switch (status)
            {
                case SubscriptionManager.SubscriptionStatuses.Trial:
                    text = LanguageManager.GetString("Trial_Version", "Trial version");
                    days = SubscriptionManager.getTrialDaysRemaining();
                    break;
                case SubscriptionManager.SubscriptionStatuses.Registered:
                    text = LanguageManager.GetString("Subscription_Active", "Subscription active");
                    days = SubscriptionManager.getSubscriptionDaysRemaining();
                    break;
                case SubscriptionManager.SubscriptionStatuses.TrialExpired:
                case SubscriptionManager.SubscriptionStatuses.RegisteredExpired:
                    text = LanguageManager.GetString("LicenseExpired", "Your license has expired");
                    break;
                default:
                    text = LanguageManager.GetString("LicenseNotProtected", "Not protected");
                    break;
            }
            if (days >= 0)
                text += " " + (days == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : string.Format(LanguageManager.GetString("Days", "{0} days left"), days));
            lblStatus.Text = text;
        }

        /// <summary>The purchase page, with the install's parameters, in the web browser.</summary>
        private static void OpenPurchasePage()
        {
            ProcessesUtils.executeProcessWebBrowser(Program.getReportUrl(Properties.Resources.PurchaseLinkName, Properties.Resources.PurchaseLinkSource), true, true);
        }

        /// <summary>
        /// Has SubscriptionManager validate the code on a worker (it asks the licence server), then
        /// brings the program's status up to date and shows the status that results.
        /// </summary>
        private void cmdActivate_Click(object sender, EventArgs e)
        {
            string code = txtCode.Text;
            cmdActivate.Enabled = false;
            lblResult.Text = LanguageManager.GetString("Subscription_Checking", "Checking the code...");
            ThreadPool.QueueUserWorkItem(delegate
            {
                bool connectionError = false;
                SubscriptionManager.SubscriptionStatuses status = SubscriptionManager.SubscriptionStatuses.None;
                try
                {
                    status = SubscriptionManager.validateSubscription(code, out connectionError, false);
                    Program.UpdateSubscriptionStatus(true, false);
                }
                catch (Exception ex)
                {
                    LogManager.logError(Program.moduleName, "ctlFeature_Subscription", "cmdActivate_Click", "", ex);
                }
                if (IsDisposed || !IsHandleCreated)
                    return;
                BeginInvoke((MethodInvoker)delegate
                {
                    ShowStatus();
                    lblResult.Text = status == SubscriptionManager.SubscriptionStatuses.Registered
                        ? LanguageManager.GetString("Subscription_Activated", "The code is accepted.")
                        : connectionError
                            ? LanguageManager.GetString("Subscription_Offline", "The licence server could not be reached.")
                            : LanguageManager.GetString("Subscription_Refused", "The code is not accepted.");
                    cmdActivate.Enabled = true;
                });
            });
        }
    }
}
