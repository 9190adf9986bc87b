using System.Drawing;

namespace AlraVia.GUI.BaseControls
{
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        /// <summary>
        /// The image asset shown; callers compare it with the asset they mean to show so that the
        /// picture is swapped only when it changes.
        /// </summary>
        public Image ImageAsset
        {
            get { return this.Image; }
            set { this.Image = value; }
        }
    }
}
