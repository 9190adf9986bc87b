/*
 * Wraps the WinForms flow layout panel with buffered, composited painting and a custom wheel
 * event. WndProc unpacks each WM_MOUSEWHEEL message and hands it through OnMouseWheelScroll to
 * MouseWheelScroll subscribers before the base class scrolls. Focus changes keep the scroll
 * position, scrolling repaints the panel, and getInternalHeight totals child heights.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AlraVia.GUI.BaseControls
{
    public class FlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel
    {
        private System.ComponentModel.IContainer components;

        public event EventHandler MouseWheelScroll;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FlowLayoutPanel()
        {
            // With the styles below, painting goes through an off-screen buffer and happens only
            // in WM_PAINT, which reduces flicker while scrolling.
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current display origin keeps the scroll position when a child gets
            // focus, instead of scrolling that child into view.
            return DisplayRectangle.Location;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message message)
        {
            try
            {
                if (message.Msg == 0x20a)
                {
                    MouseButtons middle = MouseButtons.None;
                    int x = unchecked((int)message.LParam.ToInt64()) & 0xffff;
                    int y = unchecked((int)message.LParam.ToInt64()) >> 16;
                    // The arithmetic shift keeps the delta's sign: a high word of 0xFF88 gives
                    // -120, one notch toward the user.
                    int wheelClicks = unchecked((int)message.WParam.ToInt64()) >> 16;
                    int linesToScrollH = unchecked((int)message.WParam.ToInt64()) & 65535;                    
                    // The low word holds key-state flags, and only the exact values 2, 16 and 1
                    // map to a button, so a combination such as 3 leaves None.
                    if (linesToScrollH == 2)
                    {
                        middle = MouseButtons.Right;
                    }
                    if (linesToScrollH == 16)
                    {
                        middle = MouseButtons.Middle;
                    }                    
                    else if (linesToScrollH == 1)
                    {
                        middle = MouseButtons.Left;
                    }
                    // Subscribers get the event before base.WndProc performs the default scroll,
                    // and the coordinates are screen-based.
                    this.OnMouseWheelScroll(new MouseEventArgs(middle, 0, x, y, wheelClicks));
                }
                base.WndProc(ref message);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnMouseWheelScroll(MouseEventArgs e)
        {
            try
            {
                if (MouseWheelScroll != null)
                {
                    this.MouseWheelScroll(this, e);
                }
            }
            catch
            {
            }
        }

        protected override CreateParams CreateParams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds WS_EX_COMPOSITED, so the window and its children are painted together in
                // one buffer.
                cp.ExStyle = cp.ExStyle | 0x02000000;
                return cp;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnScroll(ScrollEventArgs se)
        {
            try
            {
                Invalidate();
                base.OnScroll(se);
            }
            catch
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int getInternalHeight()
        {
            // Sums child heights and ignores margins and wrapping: children of 20, 30 and 50 give
            // 100, and no children give 0.
            int intHeight = 0;
            foreach (Control c in this.Controls)
            {
                intHeight += c.Height;
            }
            return intHeight;
        }
    }
}
