// Stand-in: no served package renders HTML in WinForms, so this tooltip shows the HTML's text
// without its tags.
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AlraVia.GUI.HtmlRenderer
{
    public class HtmlToolTip : ToolTip
    {
        public HtmlToolTip()
        {
            this.BackColor = ColorTable.ColorTooltipBackDefault;
            this.ForeColor = ColorTable.ColorTooltipFaceDefault;
        }

        public new void Show(string html, IWin32Window window, Point point, int duration)
        {
            string text = Regex.Replace(html ?? "", "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = System.Net.WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            base.Show(text, window, point, duration);
        }
    }
}
