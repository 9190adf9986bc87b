using AlraVia.GUI;
using AlraVia.GUI.HtmlRenderer;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace AlraVia.Features
{
    partial class ctlFeature_Scan
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowBanner(Banners b)
		{
			try
			{
				if (b == Banners.None)
				{
					this.pictBanner.Invoke(new MethodInvoker(this.ResetBannerPicture));
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(this.ResetBannerHtml));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(this.HideBannerHtml));
					}
				}
				else if (b == Banners.BuySaveTimelimit)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(41034));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(41126),
                        GetHtmlColor(15),
                        Strings.Instance.Get(28234),
                        Translate(Strings.Instance.Get(41182), Strings.Instance.Get(41272)),
                        Strings.Instance.Get(5154)
                    }));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(28418),
                        Translate(Strings.Instance.Get(41374), Strings.Instance.Get(41472)),
                        Strings.Instance.Get(41538),
                        ColorTable.HTMLAccentDefault,
                        Strings.Instance.Get(5414),
                        Translate(Strings.Instance.Get(41592), Strings.Instance.Get(41690)),
                        Strings.Instance.Get(41722)
                    }));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(41760),
                        ColorTable.HTMLFaceOnWhiteLight,
                        Strings.Instance.Get(41980),
                        Translate(Strings.Instance.Get(42026), Strings.Instance.Get(42122)),
                        Strings.Instance.Get(1878),
                        FormatDate(DateTime.Now.AddDays(2d)),
                        Strings.Instance.Get(5154)
                    }));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetSaveTimelimitPicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetSaveTimelimitButton));
					}
				}
				else if (b == Banners.BuyProtection)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(42146));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(41126),
                        GetHtmlColor(15),
                        Strings.Instance.Get(28234),
                        Translate(Strings.Instance.Get(42240), Strings.Instance.Get(42324)),
                        Strings.Instance.Get(5154)
                    }));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(42432), Translate(Strings.Instance.Get(42498), Strings.Instance.Get(42588)), Strings.Instance.Get(5318)));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetProtectionPicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetProtectionButton));
					}
				}
				else if (b == Banners.BuySchedule)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(42880));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(41126), GetHtmlColor(15), Strings.Instance.Get(42974)));
                    _ = sb.Append(Strings.Instance.Get(43104));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetSchedulePicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetScheduleButton));
					}
				}
				else if (b == Banners.BuyScan)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(43452));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(41126), GetHtmlColor(15), Strings.Instance.Get(43546)));
                    _ = sb.Append(Strings.Instance.Get(43656));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetScanPicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetScanButton));
					}
				}
				else if (b == Banners.SupportTFN)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(43988));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(28184),
                        GetHtmlColor(15),
                        Strings.Instance.Get(28234),
                        Translate(Strings.Instance.Get(44080), Strings.Instance.Get(44158)),
                        Strings.Instance.Get(5318)
                    }));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(28418), Translate(Strings.Instance.Get(44208), Strings.Instance.Get(44292)), Strings.Instance.Get(5318)));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(28732), GetHtmlColor(18), Strings.Instance.Get(28940)));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetSupportPicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetSupportButton));
					}
				}
				else if (b == Banners.FirstScan)
				{
					StringBuilder sb = new StringBuilder("");
                    _ = sb.Append(Strings.Instance.Get(44452));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(44544),
                        GetHtmlColor(15),
                        Strings.Instance.Get(28234),
                        Translate(Strings.Instance.Get(44650), Strings.Instance.Get(44726)),
                        Strings.Instance.Get(5154)
                    }));
                    _ = sb.Append(string.Concat(Strings.Instance.Get(28418), Translate(Strings.Instance.Get(44832), Strings.Instance.Get(44914)), Strings.Instance.Get(5318)));
                    _ = sb.Append(string.Concat(new string[]
                    {
                        Strings.Instance.Get(45102),
                        ColorTable.HTMLFaceOnWhiteLight,
                        Strings.Instance.Get(45146),
                        Translate(Strings.Instance.Get(45190), Strings.Instance.Get(45272)),
                        Strings.Instance.Get(5318)
                    }));
                    _ = sb.Append(Strings.Instance.Get(4838));
					if (!this.IsDisposed)
					{
						this.pictBanner.Invoke(new MethodInvoker(this.SetFirstScanPicture));
					}
					if (!this.IsDisposed)
					{
						this.htmlBanner.Invoke(new MethodInvoker(() => this.htmlBanner.Text = sb.ToString()));
					}
					if (!this.IsDisposed)
					{
						this.cmdBanner.Invoke(new MethodInvoker(this.SetFirstScanButton));
					}
				}
				this.currentBanner = b;
			}
			catch (Exception ex)
			{
				ErrorLog.Write(Strings.Instance.Get(92), Strings.Instance.Get(32026), Strings.Instance.Get(40968), Strings.Instance.Get(132), ex);
			}
		}
    }
}
