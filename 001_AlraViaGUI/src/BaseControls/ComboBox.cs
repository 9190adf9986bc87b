/*
 * Owner-drawn combo box that paints its items with a configurable selection color and draws a
 * solid border over the control after every paint message. The border color depends on whether the
 * control is enabled and whether the pointer is over it. Mouse events set or clear that hover
 * state, and the color setters and state changes call Invalidate so the border is repainted.
 */
#pragma warning disable CS0169, CS0067, CS0414
namespace AlraVia.GUI.BaseControls
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public class ComboBox : System.Windows.Forms.ComboBox
	{
		private Color selectedColor;

		private Color borderColor;

		private Color borderColorHot;

		/// <summary>
		/// True while the pointer is over the control, which makes WndProc use BorderColorHot;
		/// cleared on mouse leave and on a selection change.
		/// </summary>
		private bool hot;

		internal Color SelectedColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return selectedColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				selectedColor = value;
				this.Invalidate();
			}
		}

		internal Color BorderColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return borderColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				borderColor = value;
				this.Invalidate();
			}
		}

		internal Color BorderColorHot
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return borderColorHot;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				borderColorHot = value;
				this.Invalidate();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ComboBox()
		{
			this.selectedColor = ColorTable.ColorHighlightDefault;
			this.borderColor = ColorTable.ColorControlBorderDefault;
			this.borderColorHot = ColorTable.ColorControlBorderPressedDefault;
			this.DoubleBuffered = true;
			// OwnerDrawFixed makes the base control raise OnDrawItem for each item, so the
			// override below does all item painting.
			base.DrawMode = DrawMode.OwnerDrawFixed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			try
			{
				base.OnDrawItem(e);
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					// DrawItemEventArgs cannot be changed, so a copy is built with SelectedColor
					// as back color and the Selected bit cleared by XOR. The bit is known to be
					// set here, so XOR only clears it. Without this, DrawBackground would paint
					// the system highlight instead of SelectedColor.
					e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, e.ForeColor, SelectedColor);
				}
				e.DrawBackground();
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				// Disabled controls draw text in LightGray whatever ForeColor is set.
				SolidBrush solidBrush = new SolidBrush(this.Enabled ? this.ForeColor : Color.LightGray);
				try
				{
					// Index is -1 when the edit portion paints with nothing selected, so no text is
					// drawn there.
					if (e.Index >= 0)
					{
						e.Graphics.DrawString(this.Items[e.Index].ToString(), this.Font, solidBrush, e.Bounds, StringFormat.GenericDefault);
					}
				}
				finally
				{
					if (solidBrush != null)
					{
						solidBrush.Dispose();
					}
				}
				e.DrawFocusRectangle();
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void WndProc(ref Message m)
		{
			try
			{
				base.WndProc(ref m);
				// Message 15 is WM_PAINT; the border is drawn after base painting so it lies on
				// top of the native frame.
				if (m.Msg == 15)
				{
					using (Graphics graphics = Graphics.FromHwnd(this.Handle))
					{
						Rectangle rectangle = new Rectangle(0, 0, this.Width, this.Height);
						// A disabled control gets a LightGray border even while hot.
						ControlPaint.DrawBorder(graphics, rectangle, this.Enabled ? (hot ? BorderColorHot : BorderColor) : Color.LightGray, ButtonBorderStyle.Solid);
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseEnter(EventArgs eventargs)
		{
			this.hot = true;
			base.OnMouseEnter(eventargs);
			this.Invalidate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseHover(EventArgs e)
		{
			this.hot = true;
			base.OnMouseHover(e);
			this.Invalidate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseLeave(EventArgs eventargs)
		{
			this.hot = false;
			base.OnMouseLeave(eventargs);
			this.Invalidate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Clearing hot here returns the border to its normal color after an item is picked,
			// even if the pointer is still over the control.
			this.hot = false;
			base.OnSelectedIndexChanged(e);
			this.Invalidate();
		}
	}
}
