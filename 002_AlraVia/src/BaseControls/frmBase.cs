using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.GUI;

namespace AlraVia.BaseControls
{
    /// <summary>
    /// Base of the program's windows: borderless, with a 30 px header strip that holds the close
    /// control and drags the window. The style setters record the look its subclasses ask for.
    /// </summary>
    public class frmBase : Form
    {
        private const int HeaderHeight = 30;
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 2;

        private readonly System.Windows.Forms.Label btnControlClose;
        private bool _IsDraggable = true;

        public frmBase()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 8.25f);
            this.btnControlClose = new System.Windows.Forms.Label();
            this.btnControlClose.Text = "\u2715";
            this.btnControlClose.TextAlign = ContentAlignment.MiddleCenter;
            this.btnControlClose.Size = new Size(HeaderHeight, HeaderHeight);
            this.btnControlClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnControlClose.ForeColor = ColorTable.ColorWindowFrameHeaderControlForeColorOnWhite;
            this.btnControlClose.Cursor = Cursors.Hand;
            this.btnControlClose.Click += new EventHandler(this.btnControlClose_Click);
            this.Controls.Add(this.btnControlClose);
        }

        /// <summary>
        /// While true, a press on the header or on a control that forwards its MouseDown moves the
        /// window.
        /// </summary>
        internal bool IsDraggable
        {
            get { return _IsDraggable; }
            set { _IsDraggable = value; }
        }

        internal bool ShowLogo { get; private set; }
        internal bool Fill { get; private set; }
        internal bool Inherit { get; private set; }
        internal int MinWidth { get; private set; }
        internal int MinHeight { get; private set; }
        internal int ControlSize { get; private set; }
        internal int FocusOffset { get; private set; }
        internal int EdgeRounding { get; private set; }
        internal Color ColorFocused { get; private set; }
        internal Color ColorUp { get; private set; }
        internal Color ColorHot { get; private set; }
        internal Color ColorPressed { get; private set; }

        internal void setMovable(bool movable) { IsDraggable = movable; }
        internal void setInherit(bool inherit) { Inherit = inherit; }
        internal void setAutoScale(bool autoScale) { AutoScaleMode = autoScale ? AutoScaleMode.Font : AutoScaleMode.None; }
        internal void setShowLogo(bool showLogo) { ShowLogo = showLogo; }
        internal void setFill(bool fill) { Fill = fill; }
        internal void setMinWidth(int width) { MinWidth = width; }
        internal void setMinHeight(int height) { MinHeight = height; }
        internal void setSize(int size) { ControlSize = size; }
        internal void setFocusOffset(int offset) { FocusOffset = offset; }
        internal void setEdgeRounding(int rounding) { EdgeRounding = rounding; }
        internal void setColorFocused(Color color) { ColorFocused = color; }
        internal void setColorUp(Color color) { ColorUp = color; }
        internal void setColorHot(Color color) { ColorHot = color; }
        internal void setColorPressed(Color color) { ColorPressed = color; }

        /// <summary>
        /// The header's close control. A subclass that must report how it was closed overrides it.
        /// </summary>
        internal virtual void btnControlClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            this.btnControlClose.Location = new Point(this.ClientSize.Width - HeaderHeight, 0);
            this.btnControlClose.BringToFront();
            base.OnLoad(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && e.Y < HeaderHeight)
                StartDrag();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator, 1))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }

        /// <summary>
        /// Hands the press to the system as one on a title bar, so it moves the window. Off Windows
        /// the user32 calls throw and the window stays where it is.
        /// </summary>
        internal void StartDrag()
        {
            if (!IsDraggable)
                return;
            try
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
            }
            catch
            {
            }
        }

        internal static bool ReleaseCapture()
        {
            return NativeMethods.ReleaseCapture();
        }

        internal static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.SendMessage(hWnd, msg, wParam, lParam);
        }
    }
}
