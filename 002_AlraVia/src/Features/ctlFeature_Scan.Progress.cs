/*
 * Tracks scan progress as a percentage and shows it both as label text and as a custom-painted
 * bar. UpdateScanProgress is the only place the stored percent, its timestamp and the repaint
 * request change. The Paint handler draws from that stored percent. The watchdog timer calls
 * UpdateScanProgress to nudge a stalled scan forward one point at a time.
 */
using AlraVia.GUI;
using AlraVia.GUI.Utilities;
using Reason;
using Reason.rsEngine;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan : UserControl
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateScanProgress(int percent)
		{
			try
			{
				if (!ScanPaused)
				{
					// Only strictly increasing values from 1 to 100 are accepted, so duplicate,
					// lower or out-of-range reports are dropped without touching the timestamp.
					if (percent > 0 && percent > currentScanPercent && percent <= 100)
					{
						currentScanPercent = percent;
						if (!IsDisposed)
						{
							// Invoke runs the text change on the label's UI thread, so this method
							// can be called from a scan worker thread.
							lblScanStatusPercent.Invoke((MethodInvoker)delegate
							{
								lblScanStatusPercent.Text = percent + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20151) + X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(38549);
							});
						}
						// The watchdog measures stalls from this tick count, so every accepted
						// update restarts its 45-second wait.
						lastScanProgressPercentTime = DateTime.Now.Ticks;
						// Invalidating queues PictScanProgress_Paint, which reads the percent
						// stored above.
						pictScanProgress.Invalidate();
					}
				}
			}
            catch (Exception ex)
            {
				Msg.Show(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(32026), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(34410), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
            }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PictScanProgress_Paint(object sender = default(object), PaintEventArgs e = default(PaintEventArgs))
		{
			try
			{
				if (currentScanPercent > 0 && currentScanPercent <= 100)
				{
					checked
					{
						// Scales the percent to a bar up to 354 pixels wide: 50 gives 177, and 1
						// gives round(3.54) = 4.
						int num = (int)Math.Round(354.0 * (double)currentScanPercent / 100.0);
						if (num > 0)
						{
							e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
							SolidBrush solidBrush = new SolidBrush(ColorTable.ColorProgressBarDefault);
							try
							{
								e.Graphics.FillRectangle(solidBrush, new Rectangle(0, 0, num, 10));
							}
							finally
							{
								if (solidBrush != null)
								{
									((IDisposable)solidBrush).Dispose();
								}
							}
							GraphicsPath graphicsPath = new GraphicsPath();
							SolidBrush solidBrush2;
							try
							{
								graphicsPath.AddRectangle(new Rectangle(0, 0, 354, 10));
								// With the path's default alternate fill mode, areas covered by
								// both the rectangle and the rounded shape cancel out. The accent
								// fill therefore lands only where the two shapes differ.
								graphicsPath.AddPath(new Rectangle(0, 0, 354, 10).ToRoundedRect(12, GraphicUtils.Corners.All), true);
								solidBrush2 = new SolidBrush(ColorTable.ColorAccentDefault);
								try
								{
									e.Graphics.FillPath(solidBrush2, graphicsPath);
								}
								finally
								{
									if (solidBrush2 != null)
									{
										((IDisposable)solidBrush2).Dispose();
									}
								}
							}
							finally
							{
								if (graphicsPath != null)
								{
									((IDisposable)graphicsPath).Dispose();
								}
							}
							// Smoothing is switched off so the outline and the short corner lines
							// are drawn on exact pixels.
							e.Graphics.SmoothingMode = SmoothingMode.None;
							Pen pen = new Pen(ColorTable.ColorAccentDefault);
							try
							{
								GraphicsPath graphicsPath2 = new GraphicsPath();
								try
								{
									e.Graphics.DrawPath(pen, new Rectangle(-1, -1, 356, 12).ToRoundedRect(12, GraphicUtils.Corners.All));
								}
								finally
								{
									if (graphicsPath2 != null)
									{
										((IDisposable)graphicsPath2).Dispose();
									}
								}
								e.Graphics.DrawLine(pen, 0, 0, 1, 1);
								e.Graphics.DrawLine(pen, 0, 9, 1, 10);
								e.Graphics.DrawLine(pen, 353, 0, 354, 0);
								e.Graphics.DrawLine(pen, 353, 9, 354, 10);
							}
							finally
							{
								if (pen != null)
								{
									((IDisposable)pen).Dispose();
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tmrWatchdog_Tick(object sender = default(object), EventArgs e = default(EventArgs))
		{
			try
			{
				if (ScanManager.IsScanning && !ScanPaused)
				{
					// The upper bound of 98 means the watchdog can push the percent to at most 99,
					// leaving 100 to a real report.
					if (currentScanPercent > 0 && currentScanPercent < 99 && lastScanProgressPercentTime > 0)
					{
						DateTime now = DateTime.Now;
						TimeSpan timeSpan = new TimeSpan(now.Ticks - lastScanProgressPercentTime);
						// For example, a scan stuck at 40 for 46 seconds moves to 41, and the next
						// nudge cannot come until another 45 seconds pass.
						if (timeSpan.TotalSeconds > (double)45)
						{
							checked
							{
								UpdateScanProgress(currentScanPercent + 1);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Msg.Show(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(32026), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(34464), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}
		}
	}
}
