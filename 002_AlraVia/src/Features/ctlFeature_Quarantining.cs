using System.Drawing;
using System.Windows.Forms;
using AlraVia.GUI;

namespace AlraVia.Features
{
    /// <summary>
    /// The progress panel frmMain lays over the feature page while detections are removed: the
    /// current item's text and "current of max" with a bar.
    /// </summary>
    internal class ctlFeature_Quarantining : UserControl
    {
        private readonly Label lblDetails;
        private readonly Label lblCount;
        private readonly ProgressBar progress;

        internal ctlFeature_Quarantining()
        {
            BackColor = Color.White;
            lblDetails = new Label { AutoSize = false, AutoEllipsis = true, Location = new Point(40, 150), Size = new Size(700, 20), ForeColor = ColorTable.ColorFaceOnWhiteDefault, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            progress = new ProgressBar { Location = new Point(40, 180), Size = new Size(700, 12), Minimum = 0, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblCount = new Label { AutoSize = false, Location = new Point(40, 200), Size = new Size(700, 20), ForeColor = ColorTable.ColorFaceOnWhiteMedium, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            Controls.Add(lblDetails);
            Controls.Add(progress);
            Controls.Add(lblCount);
        }

        internal string DetailsText
        {
            get { return lblDetails.Text; }
            set { lblDetails.Text = value; }
        }

        internal int MaxValue
        {
            get { return progress.Maximum; }
            set { progress.Maximum = value < 0 ? 0 : value; ShowCount(); }
        }

        /// <summary>The item being removed, clamped to 0..MaxValue.</summary>
        internal int CurrentValue
        {
            get { return progress.Value; }
            set { progress.Value = value < 0 ? 0 : value > progress.Maximum ? progress.Maximum : value; ShowCount(); }
        }

        private void ShowCount()
        {
            lblCount.Text = progress.Value + " / " + progress.Maximum;
        }
    }
}
