using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.GUI;

namespace AlraVia
{
    /// <summary>
    /// One item of the main window's top navigation: its caption, drawn in the active colour
    /// while its feature is shown and in the hover colour under the mouse.
    /// </summary>
    internal class TopNavItem : Control
    {
        private string displayName = "";
        private bool active;
        private bool hovered;

        internal TopNavItem()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            Cursor = Cursors.Hand;
            Dock = DockStyle.Fill;
        }

        internal string DisplayName
        {
            get { return displayName; }
            set { displayName = value ?? ""; Text = displayName; }
        }

        /// <summary>True while a scan runs and another feature is shown (the Scan item only).</summary>
        internal bool IsScanning { get; set; }

        internal bool IsActive
        {
            get { return active; }
            set { active = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color color = active ? ColorTable.ColorWindowFrameHeaderForeColorNavActive
                : hovered ? ColorTable.ColorWindowFrameHeaderForeColorNavOver : ColorTable.ColorWindowFrameHeaderForeColorNav;
            TextRenderer.DrawText(e.Graphics, displayName, Font, new Rectangle(0, 30, Width, Height - 30), color, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top);
            if (active)
            {
                using (SolidBrush brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, 0, Height - 3, Width, 3);
            }
        }
    }
}
