/*
 * Supplies the scan panel's banner image to the HTML renderer and handles clicks on the banner
 * button by opening a download page for the current banner. Both handlers report any exception
 * through CatchExceptionReporter instead of letting it escape.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlraVia.GUI.BaseControls;
using AlraVia.Properties;
using AlraVia.GUI.HtmlRenderer;
using TheArtOfDev.HtmlRenderer.Core.Entities;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HTMLPanel_ImageLoad(object sender, HtmlImageLoadEventArgs e)
        {
            try
            {
                Image image = null;
                if (e.Src == "banner.png")
                {
                    // The first six characters of "banner.png" give the resource key "banner".
                    image = (Image)Resources.ResourceManager.GetObject(e.Src.Substring(0, 6));
                }

                // Any other source, or a missing resource, leaves the event unhandled so the
                // renderer loads the image itself.
                if (image != null)
                {
                    e.Handled = true;
                    e.Callback(image);
                }
            }
            catch (Exception exception)
            {
                CatchExceptionReporter.Report(this, MethodBase.GetCurrentMethod(), exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmdBanner_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a "Download" tag acts. A null Tag throws here, and the catch reports it.
                if (cmdBanner.Tag.ToString() == "Download")
                {
                    // The page address is the configured download address followed by
                    // currentBanner's string form.
                    Tools.OpenExternalPage(Resources.Interface_WebsiteDownlaod + currentBanner.ToString(), true, true);
                }
            }
            catch (Exception exception)
            {
                CatchExceptionReporter.Report(this, MethodBase.GetCurrentMethod(), exception);
            }
        }
    }
}
