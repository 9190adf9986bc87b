using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlraVia.GUI.UserControls;
using AlraVia.GUI.BaseControls;
using AlraVia.GUI.HtmlRenderer;
using AlraVia.GUI.HtmlRenderer.Core.Entities;
using ByteFence.LevelsOfProtection;
using ByteFence.Scans;
using CustomControls;
using OmniBar;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void timerBanners_Tick()
        {
            try
            {
                // The button, the banner HTML and the refresh run in this order, each finishing
                // before the next, since Invoke is synchronous.
                if (!InvokeRequired)
                {
                    cmdBanner.Invoke(new MethodInvoker(UpdateBannerButton));
                }

                if (!InvokeRequired)
                {
                    htmlBanner.Invoke(new MethodInvoker(UpdateBannerHtml));
                }

                if (!InvokeRequired)
                {
                    htmlBanner.Invoke(new MethodInvoker(RefreshBannerHtml));
                }

                // Stopping, disposing and nulling the timer makes the banner refresh run once; the
                // null check keeps a later tick from touching a disposed timer.
                if (timerBanners != null)
                {
                    timerBanners.Stop();
                    timerBanners.Dispose();
                    timerBanners = null;
                }
            }
            catch (Exception exception)
            {
                CatchExceptionReporter.Report(this, MethodBase.GetCurrentMethod(), exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HTMLPanel_ImageLoad(object sender, HtmlImageLoadEventArgs e)
        {
            try
            {
                Image image = null;
                if (e.Src == "banner.png")
                {
                    image = (Image)Resources.ResourceManager.GetObject(e.Src.Substring(0, 9));
                }

                // Handled is set only when an image was found, so any other source is left to the
                // renderer's own loading.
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
                // Only a "Download" tag opens a page; any other tag does nothing.
                if (cmdBanner.Tag.ToString() == "Download")
                {
                    // The current banner's text is appended to the download address.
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
