using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlraVia.GUI.BaseControls
{
    /// <summary>
    /// Radio button drawn as a flat circle that fills with ColorControlFilled and shows the check
    /// mark when checked.
    /// </summary>
    public class RadioButton : System.Windows.Forms.RadioButton
    {
        private Color colorControlFilled = ColorTable.ColorControlFilled;

        public Color ColorControlFilled
        {
            get { return this.colorControlFilled; }
            set
            {
                this.colorControlFilled = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int size = 16;
            Rectangle circle = new Rectangle(0, (this.Height - size) / 2, size - 1, size - 1);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush back = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(back, new Rectangle(0, 0, size + 1, this.Height));
            }
            if (this.Checked)
            {
                using (SolidBrush fill = new SolidBrush(this.Enabled ? this.colorControlFilled : ColorTable.ColorControlFilledDisabled))
                {
                    g.FillEllipse(fill, circle);
                }
                Bitmap check = AlraVia.GUI.Properties.Resources.check;
                if (check != null)
                {
                    g.DrawImage(check, circle);
                }
            }
            else
            {
                using (Pen border = new Pen(this.Enabled ? ColorTable.ColorControlBorderDefault : ColorTable.ColorControlBorderDisabled))
                {
                    g.DrawEllipse(border, circle);
                }
            }
        }
    }
}
