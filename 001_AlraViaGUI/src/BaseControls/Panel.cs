using System.Windows.Forms;

namespace AlraVia.GUI.BaseControls
{
    /// <summary>
    /// Double-buffered panel, so the screens that repaint it often do not flicker.
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
    {
        public Panel()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
