namespace AlraVia.GUI.BaseControls
{
    public class LinkLabel : System.Windows.Forms.LinkLabel
    {
        public LinkLabel()
        {
            this.LinkColor = ColorTable.ColorFaceLinkDefault;
            this.ActiveLinkColor = ColorTable.ColorFaceLinkDefault;
            this.VisitedLinkColor = ColorTable.ColorFaceLinkDefault;
            this.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
        }
    }
}
