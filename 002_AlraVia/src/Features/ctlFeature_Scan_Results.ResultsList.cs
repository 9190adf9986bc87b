/*
 * Owner-draws a scan results list view and a thin loading bar, and keeps a checked-count label in
 * step with the list. The loading bar repaints only when SetLoadPercent raises the shared
 * currentLoadPercent, and its paint handler turns that percent into a filled width. The item and
 * sub-item draw handlers paint alternating row colors, a custom checkbox square and risk icons.
 * They also strike through text for items whose Name is in ScanResultsPendingRemoval. A click on
 * that same square toggles Checked, which raises ItemChecked and refreshes the counts once
 * IsLoaded is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Reason.rsEngine;
using static Reason.rsEngine.ScanManager;
using static X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ;
using AlraVia.GUI;
using AlraVia.GUI.BaseControls;
using AlraVia.GUI.Utilities;

namespace AlraVia.Features;

internal partial class ctlFeature_Scan_Results : UserControl
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetLoadPercent(int percent)
	{
		try
		{
			// Progress only moves forward: a negative percent, or one not above the current value,
			// is ignored. For example, reporting 40 and then 30 leaves the bar at 40.
			if (percent > -1 && percent > currentLoadPercent)
			{
				currentLoadPercent = percent;
				// Invalidate schedules pictLoading_Paint, which reads currentLoadPercent.
				pictLoading.Invalidate();
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void pictLoading_Paint(object sender, PaintEventArgs e)
	{
		try
		{
			// Values outside 0 to 100 draw nothing, so the starting value of -1 leaves the bar
			// empty.
			if (currentLoadPercent <= -1 || currentLoadPercent > 100)
			{
				return;
			}
			// Maps the percent onto the 354-pixel bar width: 50 gives round(177.0) = 177 pixels,
			// and 1 gives round(3.54) = 4.
			int num = (int)Math.Round(354.0 * (double)currentLoadPercent / 100.0);
			if (num > 0)
			{
				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				using (SolidBrush brush = new SolidBrush(ColorTable.ColorProgressBarDefault))
				{
					e.Graphics.FillRectangle(brush, new Rectangle(0, 0, num, 10));
				}
				using (GraphicsPath graphicsPath = new GraphicsPath())
				{
					graphicsPath.AddRectangle(new Rectangle(0, 0, 354, 10));
					// The path is shaped by SetRoundedCorners against a rounded rectangle of
					// radius 12, then filled with the footer background color at the bar's edges.
					GraphicUtils.SetRoundedCorners(graphicsPath, GraphicUtils.CreateRoundedCornersRectangle(new Rectangle(0, 0, 354, 10), 12, GraphicUtils.Corners.All), isInner: true);
					using SolidBrush brush2 = new SolidBrush(ColorTable.ColorFooterBackDefault);
					e.Graphics.FillPath(brush2, graphicsPath);
				}
				e.Graphics.SmoothingMode = SmoothingMode.None;
				using Pen pen = new Pen(ColorTable.ColorFooterBackDefault);
				using (GraphicsPath path = new GraphicsPath())
				{
					e.Graphics.DrawPath(pen, GraphicUtils.CreateRoundedCornersRectangle(new Rectangle(-1, -1, 356, 12), 12, GraphicUtils.Corners.All));
				}
				// Footer-colored strokes over the corner pixels, drawn with smoothing off so they
				// land on exact pixels.
				e.Graphics.DrawLine(pen, 0, 0, 1, 1);
				e.Graphics.DrawLine(pen, 0, 9, 1, 10);
				e.Graphics.DrawLine(pen, 353, 0, 354, 0);
				e.Graphics.DrawLine(pen, 353, 9, 354, 10);
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void listScanResults_DrawItem(object sender, DrawListViewItemEventArgs e)
	{
		try
		{
			// Selected rows are painted with the list's own back color, so a selection shows no
			// highlight. Other rows alternate between the odd and even colors by index.
			if ((e.State & ListViewItemStates.Selected) != 0)
			{
				using SolidBrush brush = new SolidBrush(listScanResults.BackColor);
				e.Graphics.FillRectangle(brush, e.Bounds);
				return;
			}
			using SolidBrush brush2 = new SolidBrush((e.ItemIndex % 2 == 1) ? ColorTable.ColorListOddDefault : ColorTable.ColorListEvenDefault);
			e.Graphics.FillRectangle(brush2, e.Bounds);
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void listScanResults_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
	{
		try
		{
			if (e.ColumnIndex <= -1)
			{
				return;
			}
			e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			Rectangle bounds = e.Bounds;
			// Every item's Tag must hold a ScanDetectionObject. A Tag of another type throws here,
			// and the empty catch leaves the cell undrawn.
			ScanDetectionObject scanDetectionObject = (ScanDetectionObject)e.Item.Tag;
			if (e.ColumnIndex == 0)
			{
				Rectangle bounds2 = e.Bounds;
				// Text starts 50 pixels in, past the checkbox square at X+23 to X+40, and stops 4
				// pixels before the cell's right edge.
				bounds = new Rectangle(bounds2.X + 50, e.Bounds.Y, e.Bounds.Width - 54, e.Bounds.Height);
				using SolidBrush brush = new SolidBrush(e.Item.ForeColor);
				using StringFormat format = new StringFormat();
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Near;
				if (ScanResultsPendingRemoval.Contains(e.Item.Name))
				{
					using Font font = new Font(base.Font, FontStyle.Strikeout);
					e.Graphics.DrawString(e.SubItem.Text, font, brush, bounds, format);
				}
				else
				{
					// File detections use FontRebootPending while live monitoring is on. Columns 1
					// and 2 repeat the same rule.
					e.Graphics.DrawString(e.SubItem.Text, (scanDetectionObject.ObjectType == ScanDetectionObject.ObjectTypes.File && AlraViaGUI.IsLiveMonitoringEnabled) ? AlraViaGUI.FontRebootPending : base.Font, brush, bounds, format);
				}
				Rectangle bounds3 = e.Bounds;
				// This 17x17 square must match the hit rectangle in listScanResults_MouseClick, or
				// clicks will miss the drawn box.
				Rectangle rect = new Rectangle(bounds3.X + 23, e.Bounds.Y + 8, 17, 17);
				using (Pen pen = new Pen(ScanResultsPendingRemoval.Contains(e.Item.Name) ? ColorTable.ColorControlBorderDisabled : ColorTable.ColorAccentDefault))
				{
					e.Graphics.DrawRectangle(pen, rect);
				}
				// The check mark is a 10x10 fill inset 4 pixels. It is hidden for items pending
				// removal even when Checked is true.
				if (e.Item.Checked && !ScanResultsPendingRemoval.Contains(e.Item.Name))
				{
					e.Graphics.FillRectangle(Brushes.DodgerBlue, new RectangleF(rect.X + 4, rect.Y + 4, 10f, 10f));
				}
			}
			else if (e.ColumnIndex == 1)
			{
				// The risk name has a default and is replaced only for High or Critical. It is
				// appended to a fixed prefix to pick the icon resource.
				string riskName = VaIJlV3URr(16018);
				if (scanDetectionObject.Risk == ScanObject.Risks.High)
				{
					riskName = VaIJlV3URr(12320);
				}
				else if (scanDetectionObject.Risk == ScanObject.Risks.Critical)
				{
					riskName = VaIJlV3URr(12268);
				}
				e.Graphics.DrawImage(Resources.GetImageBySize(VaIJlV3URr(12490) + riskName), e.Bounds.X + 3, e.Bounds.Y + 13, 8, 8);
				Rectangle bounds4 = e.Bounds;
				// Text in this column starts 16 pixels in, after the 8x8 risk icon drawn at X+3.
				bounds = new Rectangle(bounds4.X + 16, e.Bounds.Y, e.Bounds.Width - 16, e.Bounds.Height);
				using SolidBrush brush2 = new SolidBrush(e.Item.ForeColor);
				using StringFormat format2 = new StringFormat();
				format2.Trimming = StringTrimming.EllipsisCharacter;
				format2.FormatFlags = StringFormatFlags.NoWrap;
				format2.Alignment = StringAlignment.Center;
				format2.LineAlignment = StringAlignment.Near;
				e.Graphics.DrawString(e.SubItem.Text, (scanDetectionObject.ObjectType == ScanDetectionObject.ObjectTypes.File && AlraViaGUI.IsLiveMonitoringEnabled) ? AlraViaGUI.FontRebootPending : base.Font, brush2, bounds, format2);
			}
			else if (e.ColumnIndex == 2)
			{
				using SolidBrush brush3 = new SolidBrush(e.Item.ForeColor);
				using StringFormat format3 = new StringFormat();
				format3.Trimming = StringTrimming.EllipsisCharacter;
				format3.FormatFlags = StringFormatFlags.NoWrap;
				format3.Alignment = StringAlignment.Center;
				format3.LineAlignment = StringAlignment.Near;
				// Column 2 draws into the full, unadjusted cell bounds.
				e.Graphics.DrawString(e.SubItem.Text, (scanDetectionObject.ObjectType == ScanDetectionObject.ObjectTypes.File && AlraViaGUI.IsLiveMonitoringEnabled) ? AlraViaGUI.FontRebootPending : base.Font, brush3, bounds, format3);
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void listScanResults_ItemChecked(object sender, ItemCheckedEventArgs e)
	{
		// Check changes are ignored until IsLoaded is set, so no count refresh runs before loading
		// finishes.
		if (!IsLoaded)
		{
			return;
		}
		UpdateCheckedCounts();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void listScanResults_MouseClick(object sender, MouseEventArgs e)
	{
		Point pt = default(Point);
		Rectangle rect = default(Rectangle);
		try
		{
			ListViewItem listViewItem = listScanResults.GetItemAt(e.X, e.Y);
			if (listViewItem == null)
			{
				return;
			}
			pt = new Point(e.X, e.Y);
			// This is the same square as the one drawn in DrawSubItem, measured from the row's
			// bounds. Clicks elsewhere on the row do not toggle the item.
			rect = new Rectangle(listViewItem.Bounds.X + 23, listViewItem.Bounds.Y + 8, 17, 17);
			if (rect.Contains(pt) && IsLoaded)
			{
				// Setting Checked raises ItemChecked, which updates the count label.
				listViewItem.Checked = !listViewItem.Checked;
			}
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(12556), VaIJlV3URr(132), ex);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ckHeader_CheckedChanged(object sender, EventArgs e)
	{
		try
		{
			foreach (ListViewItem item in listScanResults.Items)
			{
				// Each assignment raises ItemChecked, so the counts are refreshed once per item.
				item.Checked = ckHeader.Checked;
			}
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(51246), VaIJlV3URr(132), ex);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void UpdateCheckedCounts()
	{
		try
		{
			if (!this.InvokeRequired)
			{
				lblCheckedCounts.SafeInvoke(ShowCheckedCounts);
			}
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(51296), VaIJlV3URr(132), ex);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int GetItemCount()
	{
		int count = 0;
		try
		{
			// The delegate writes the captured local count. On an exception a message box is shown
			// and 0 is returned.
			listScanResults.SafeInvoke(delegate
			{
				count = listScanResults.Items.Count;
			});
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(51338), VaIJlV3URr(132), ex);
		}
		return count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int GetCheckedItemCount()
	{
		int count = 0;
		try
		{
			listScanResults.SafeInvoke(delegate
			{
				count = listScanResults.CheckedItems.Count;
			});
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(51368), VaIJlV3URr(132), ex);
		}
		return count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void FinishLoadingResults()
	{
		try
		{
			// ShowLoadedResults runs through the control's SafeInvoke. Any exception is shown in a
			// message box rather than rethrown.
			this.SafeInvoke(ShowLoadedResults);
		}
		catch (Exception ex)
		{
			AlraViaGUI.MessageBoxEx(VaIJlV3URr(92), VaIJlV3URr(12506), VaIJlV3URr(51402), VaIJlV3URr(132), ex);
		}
	}
}
