/*
 * Sets up the Home feature's controls and status areas through small static wrappers and four
 * nested display classes. Most wrappers cast their object arguments to a WinForms type and then
 * set one property, attach one event handler, or run one layout or init call. Each display class
 * holds a few strings plus an `owner` reference to a ctlFeature_Home. Its Apply methods write
 * those strings onto the owner's labels and link labels, then show or hide the link. Callers must
 * fill the fields before calling Apply, because Apply reads them and reaches the controls through
 * `owner`.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Managers;

namespace AlraVia.Features;

internal partial class ctlFeature_Home : UserControl
{
	/// <summary>
	/// Like most wrappers here, it casts its object arguments to the needed WinForms type, so an
	/// argument of another type throws InvalidCastException at the cast. NoInlining keeps each
	/// wrapper a separate call instead of letting the JIT fold it into the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxImage(object pictureBox, object image)
	{
		((PictureBox)pictureBox).Image = (Image)image;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxTabIndex(object pictureBox, int tabIndex)
	{
		((PictureBox)pictureBox).TabIndex = tabIndex;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxTabStop(object pictureBox, bool tabStop)
	{
		((PictureBox)pictureBox).TabStop = tabStop;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Color ColorFromRgb(int red, int green, int blue)
	{
		// The three-component overload fixes alpha at 255, so (0, 120, 215) gives an opaque color
		// with A = 255. Any component outside 0–255 throws ArgumentException.
		return Color.FromArgb(red, green, blue);
	}

	/// <summary>
	/// AnchorStyles is a flags value: for example, Top | Right keeps the control's distance to its
	/// parent's top and right edges fixed when the parent resizes.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAnchor(object control, AnchorStyles anchor)
	{
		((Control)control).Anchor = anchor;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDisabledLinkColor(object linkLabel, Color color)
	{
		((LinkLabel)linkLabel).DisabledLinkColor = color;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLinkBehavior(object linkLabel, LinkBehavior linkBehavior)
	{
		((LinkLabel)linkLabel).LinkBehavior = linkBehavior;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLabelTabStop(object label, bool tabStop)
	{
		((Label)label).TabStop = tabStop;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLabelTextAlign(object label, ContentAlignment textAlign)
	{
		((Label)label).TextAlign = textAlign;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetVisitedLinkColor(object linkLabel, Color color)
	{
		((LinkLabel)linkLabel).VisitedLinkColor = color;
	}

	/// <summary>
	/// The handler must be a LinkLabelLinkClickedEventHandler; another delegate type fails the
	/// cast. A null handler casts fine and leaves the event unchanged. Adding the same handler
	/// twice makes it run twice per click.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddLinkClickedHandler(object linkLabel, object handler)
	{
		((LinkLabel)linkLabel).LinkClicked += (LinkLabelLinkClickedEventHandler)handler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAutoSize(object control, bool autoSize)
	{
		((Control)control).AutoSize = autoSize;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetLabelImageAlign(object label, ContentAlignment imageAlign)
    {
        ((Label)label).ImageAlign = imageAlign;
    }

    /// <summary>
    /// Click and MouseEnter/MouseLeave take a plain EventHandler, while MouseDown/MouseUp need a
    /// MouseEventHandler. Delegate types don't convert into each other, so swapping them throws at
    /// the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddClickHandler(object control, object handler)
    {
        ((Control)control).Click += (EventHandler)handler;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Color GetTransparentColor()
    {
        return Color.Transparent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseDownHandler(object control, object handler)
    {
        ((Control)control).MouseDown += (MouseEventHandler)handler;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseEnterHandler(object control, object handler)
    {
        ((Control)control).MouseEnter += (EventHandler)handler;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseLeaveHandler(object control, object handler)
    {
        ((Control)control).MouseLeave += (EventHandler)handler;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseUpHandler(object control, object handler)
    {
        ((Control)control).MouseUp += (MouseEventHandler)handler;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetWrapContents(object panel, bool wrapContents)
    {
        ((FlowLayoutPanel)panel).WrapContents = wrapContents;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMargin(object control, Padding margin)
    {
        ((Control)control).Margin = margin;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetAutoEllipsis(object label, bool autoEllipsis)
    {
        ((Label)label).AutoEllipsis = autoEllipsis;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetAutoScaleMode(object container, AutoScaleMode autoScaleMode)
    {
        ((ContainerControl)container).AutoScaleMode = autoScaleMode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddLoadHandler(object userControl, object handler)
    {
        ((UserControl)userControl).Load += (EventHandler)handler;
    }

    /// <summary>
    /// ResumeLayout(false) lifts the suspension without running the pending layout.
    /// PerformControlLayout can force that layout afterwards, and ResumeControlLayout makes the
    /// same call as this method.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResumeChildLayout(object control, bool performLayout)
    {
        ((Control)control).ResumeLayout(performLayout);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void PerformControlLayout(object control)
    {
        ((Control)control).PerformLayout();
    }

    /// <summary>
    /// Works only on objects implementing ISupportInitialize, such as PictureBox, and closes an
    /// earlier BeginInit on the same object.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void EndInitialize(object initializable)
    {
        ((ISupportInitialize)initializable).EndInit();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResumeControlLayout(object control, bool performLayout)
    {
        ((Control)control).ResumeLayout(performLayout);
    }

	/// <summary>
	/// Blocks the calling thread for the given milliseconds; on the UI thread no window messages
	/// are handled meanwhile.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SleepFor(int milliseconds)
    {
        // Zero gives up the rest of the time slice, and -1 blocks indefinitely. Other negative
        // values throw ArgumentOutOfRangeException.
        Thread.Sleep(milliseconds);
    }

	/// <summary>
	/// The text is cast to string, and the tooltip then shows it whenever the pointer rests on that
	/// control.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetToolTipText(object toolTip, object control, object text)
    {
        ((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
    }
    
    /// <summary>
    /// Holds the text for cmdUnhandledDetections. Apply never hides the button, only shows it, and
    /// a null `owner` throws NullReferenceException there.
    /// </summary>
    private sealed class UnhandledDetectionsDisplay
	{
		public string display;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			// The suffix returned by VaIJlV3URr(4802) follows `display`. Because Concat treats
			// null as empty, a null `display` leaves just the suffix on the button.
			SetText(owner.cmdUnhandledDetections, Concat(display, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4802)));
			SetVisible(owner.cmdUnhandledDetections, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second)
		{
			// C# string concatenation treats a null operand as empty, so Concat(null, "x") gives
			// "x" and the result is never null.
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}
	}

	/// <summary>
	/// One display string serves both the quick and full last-scan labels; the caller picks
	/// ApplyQuick or ApplyFull. Each method only shows its own label and never hides the other.
	/// </summary>
	private sealed class LastScanDisplay
	{
		public string display;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyQuick()
		{
			SetText(owner.lblLastScanQuick, display);
			SetVisible(owner.lblLastScanQuick, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyFull()
		{
			SetText(owner.lblLastScanFull, display);
			SetVisible(owner.lblLastScanFull, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}
	}

	/// <summary>
	/// Apply picks the status bullet image from `bullet` and prefixes `details` for the details
	/// label. It writes `action` as the link text, and that text alone decides whether the link
	/// shows. ScanningStatusDisplay and ProtectionStatusDisplay follow the same steps for their own
	/// controls.
	/// </summary>
	private sealed class LicenseStatusDisplay
	{
		public string details;

		public string bullet;

		public string action;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			// The resource name is the string from VaIJlV3URr(12490) followed by `bullet`.
			// ResourceManager.GetImage looks it up, and SetImage casts the result to Image, so a
			// non-Image result throws InvalidCastException.
			SetImage(owner.lblLicenseDetails, GetImage(Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(12490), bullet)));
			SetText(owner.lblLicenseDetails, Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(13456), details));
			SetText(owner.lnkLicense, action);
			// An empty `action` has length 0 and hides the link, while a five-character action
			// shows it. A null `action` throws NullReferenceException in GetLength after the label
			// and link text have already changed.
			SetVisible(owner.lnkLicense, (GetLength(action) > 0) ? true : false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second)
		{
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object name)
		{
			return ResourceManager.GetImage(name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object label, object image)
		{
			((Label)label).Image = (Image)image;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		/// <summary>
		/// Callers pass a non-null string here, since the cast keeps null and `.Length` then
		/// throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}
	}

	/// <summary>
	/// Works like LicenseStatusDisplay, but it also stores `actionflag` on the scanning link's Tag.
	/// </summary>
	private sealed class ScanningStatusDisplay
	{
		public string details;

		public string bullet;

		public string action;

		public string actionflag;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			SetImage(owner.lblScanningDetails, GetImage(Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(12490), bullet)));
			SetText(owner.lblScanningDetails, Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(13456), details));
			SetText(owner.lnkScanning, action);
			// The Tag is set before visibility is decided, so the link keeps this flag even when
			// an empty `action` hides it.
			SetTag(owner.lnkScanning, actionflag);
			SetVisible(owner.lnkScanning, (GetLength(action) > 0) ? true : false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second)
		{
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object name)
		{
			return ResourceManager.GetImage(name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object label, object image)
		{
			((Label)label).Image = (Image)image;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTag(object control, object tag)
		{
			((Control)control).Tag = tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}
	}

	private sealed class ProtectionStatusDisplay
	{
		public string details;

		public string bullet;

		public string action;

		/// <summary>
		/// The count shown in the protection header's sub-label, formatted as the last part of that
		/// text.
		/// </summary>
		public int protectionalerts;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			SetImage(owner.lblProtectionDetails, GetImage(Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(12490), bullet)));
			SetText(owner.lblProtectionDetails, Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(13456), details));
			SetText(owner.lnkProtection, action);
			SetVisible(owner.lnkProtection, (GetLength(action) > 0) ? true : false);
			// The header text has three parts. First comes the result of Translate for the key and
			// fallback strings, then the separator from VaIJlV3URr(5310). Last comes
			// `protectionalerts` formatted with the format string from VaIJlV3URr(15962) under the
			// current culture. An invalid format string throws FormatException before any text is
			// set.
			SetText(owner.lblProtectionHeaderSub, Concat(Translate(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14180), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14256)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(5310), protectionalerts.ToString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15962))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second)
		{
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object name)
		{
			return ResourceManager.GetImage(name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object label, object image)
		{
			((Label)label).Image = (Image)image;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object control, bool visible)
		{
			((Control)control).Visible = visible;
		}

		/// <summary>
		/// Returns whatever LanguageManager.GetString gives for the key and fallback, both cast to
		/// string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Translate(object key, object defaultValue)
		{
			return LanguageManager.GetString((string)key, (string)defaultValue);
		}

		/// <summary>
		/// This overload joins the three header parts; null parts count as empty, just as in the
		/// two-part version.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second, object third)
		{
			return (string)first + (string)second + (string)third;
		}
	}
}
