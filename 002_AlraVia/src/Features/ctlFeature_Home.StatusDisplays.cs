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
	/// These static setters cast their object argument to the required control type; a wrong type
	/// throws InvalidCastException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxImage(object b, object e)
	{
		((PictureBox)b).Image = (Image)e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxTabIndex(object b, int e)
	{
		((PictureBox)b).TabIndex = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPictureBoxTabStop(object b, bool e)
	{
		((PictureBox)b).TabStop = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Color ColorFromRgb(int b, int e, int m)
	{
		// Each component must lie between 0 and 255, or Color.FromArgb throws ArgumentException;
		// alpha is always 255, so (255, 0, 0) gives opaque red.
		return Color.FromArgb(b, e, m);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAnchor(object b, AnchorStyles e)
	{
		((Control)b).Anchor = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDisabledLinkColor(object b, Color e)
	{
		((LinkLabel)b).DisabledLinkColor = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLinkBehavior(object b, LinkBehavior e)
	{
		((LinkLabel)b).LinkBehavior = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLabelTabStop(object b, bool e)
	{
		((Label)b).TabStop = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLabelTextAlign(object b, ContentAlignment e)
	{
		((Label)b).TextAlign = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetVisitedLinkColor(object b, Color e)
	{
		((LinkLabel)b).VisitedLinkColor = e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddLinkClickedHandler(object b, object e)
	{
		((LinkLabel)b).LinkClicked += (LinkLabelLinkClickedEventHandler)e;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAutoSize(object b, bool e)
	{
		((Control)b).AutoSize = e;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetLabelImageAlign(object b, ContentAlignment e)
    {
        ((Label)b).ImageAlign = e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddClickHandler(object b, object e)
    {
        ((Control)b).Click += (EventHandler)e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Color GetTransparentColor()
    {
        return Color.Transparent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseDownHandler(object b, object e)
    {
        ((Control)b).MouseDown += (MouseEventHandler)e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseEnterHandler(object b, object e)
    {
        ((Control)b).MouseEnter += (EventHandler)e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseLeaveHandler(object b, object e)
    {
        ((Control)b).MouseLeave += (EventHandler)e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddMouseUpHandler(object b, object e)
    {
        ((Control)b).MouseUp += (MouseEventHandler)e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetWrapContents(object b, bool e)
    {
        ((FlowLayoutPanel)b).WrapContents = e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMargin(object b, Padding e)
    {
        ((Control)b).Margin = e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetAutoEllipsis(object b, bool e)
    {
        ((Label)b).AutoEllipsis = e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetAutoScaleMode(object b, AutoScaleMode e)
    {
        ((ContainerControl)b).AutoScaleMode = e;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddLoadHandler(object b, object e)
    {
        ((UserControl)b).Load += (EventHandler)e;
    }

    /// <summary>
    /// With true, layout that piled up while suspended runs now; with false, it waits for the next
    /// layout pass. It should be paired with an earlier SuspendLayout.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResumeChildLayout(object b, bool e)
    {
        ((Control)b).ResumeLayout(e);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void PerformControlLayout(object b)
    {
        ((Control)b).PerformLayout();
    }

    /// <summary>
    /// Closes a BeginInit on the same component; property changes held back since then take effect
    /// here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void EndInitialize(object b)
    {
        ((ISupportInitialize)b).EndInit();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResumeControlLayout(object b, bool e)
    {
        ((Control)b).ResumeLayout(e);
    }

	/// <summary>
	/// Blocks the calling thread for b milliseconds; on the UI thread no window messages are
	/// handled meanwhile.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SleepFor(int b)
    {
        Thread.Sleep(b);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetToolTipText(object b, object e, object m)
    {
        ((ToolTip)b).SetToolTip((Control)e, (string)m);
    }
    
    /// <summary>
    /// Holds the text for the unhandled-detections button; Apply writes it onto that button of the
    /// owner control.
    /// </summary>
    private sealed class UnhandledDetectionsDisplay
	{
		public string display;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			// The button text is display followed by a fixed suffix. A null display counts as
			// empty in string concatenation, so the button then shows only the suffix.
			SetText(owner.cmdUnhandledDetections, Concat(display, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(4802)));
			// Apply only ever shows the button; nothing in this class hides it again.
			SetVisible(owner.cmdUnhandledDetections, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object b, object e)
		{
			return (string)b + (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object b, object e)
		{
			((Control)b).Text = (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object b, bool e)
		{
			((Control)b).Visible = e;
		}
	}

	/// <summary>
	/// One holder serves both scan labels; which label gets the text depends on whether ApplyQuick
	/// or ApplyFull is called.
	/// </summary>
	private sealed class LastScanDisplay
	{
		public string display;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyQuick()
		{
			// The text is set before the label is made visible, so it never appears with the
			// previous text.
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
		internal static void SetText(object b, object e)
		{
			((Control)b).Text = (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object b, bool e)
		{
			((Control)b).Visible = e;
		}
	}

	/// <summary>
	/// Holds the license status shown on the home screen: a bullet image, a details line and an
	/// optional action link.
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
			// The image key is a fixed prefix plus bullet, so bullet selects which status icon is
			// loaded.
			SetImage(owner.lblLicenseDetails, GetImage(Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(12490), bullet)));
			SetText(owner.lblLicenseDetails, Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(13456), details));
			SetText(owner.lnkLicense, action);
			// The link is visible only when action has at least one character. A null action
			// throws here, because its Length is read.
			SetVisible(owner.lnkLicense, (GetLength(action) > 0) ? true : false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object b, object e)
		{
			return (string)b + (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object b)
		{
			return ResourceManager.GetImage(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object b, object e)
		{
			((Label)b).Image = (Image)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object b, object e)
		{
			((Control)b).Text = (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object b)
		{
			return ((string)b).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object b, bool e)
		{
			((Control)b).Visible = e;
		}
	}

	/// <summary>
	/// Same layout as the license status, plus an actionflag that travels with the scanning link.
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
			// Each Apply replaces Tag with actionflag, so the link always carries the flag that
			// matches its current text.
			SetTag(owner.lnkScanning, actionflag);
			// As for the license link, action must not be null, and an empty action hides the
			// link.
			SetVisible(owner.lnkScanning, (GetLength(action) > 0) ? true : false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object b, object e)
		{
			return (string)b + (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object b)
		{
			return ResourceManager.GetImage(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object b, object e)
		{
			((Label)b).Image = (Image)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object b, object e)
		{
			((Control)b).Text = (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTag(object b, object e)
		{
			((Control)b).Tag = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object b)
		{
			return ((string)b).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object b, bool e)
		{
			((Control)b).Visible = e;
		}
	}

	/// <summary>
	/// Besides the bullet, details and link, this holder also writes the alert count into the
	/// protection header.
	/// </summary>
	private sealed class ProtectionStatusDisplay
	{
		public string details;

		public string bullet;

		public string action;

		public int protectionalerts;

		public ctlFeature_Home owner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Apply()
		{
			SetImage(owner.lblProtectionDetails, GetImage(Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(12490), bullet)));
			SetText(owner.lblProtectionDetails, Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(13456), details));
			SetText(owner.lnkProtection, action);
			SetVisible(owner.lnkProtection, (GetLength(action) > 0) ? true : false);
			// The header is a translated caption, a separator and protectionalerts formatted with
			// a fixed format string, joined by the three-part Concat.
			SetText(owner.lblProtectionHeaderSub, Concat(Translate(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14180), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14256)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(5310), protectionalerts.ToString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(15962))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object b, object e)
		{
			return (string)b + (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImage(object b)
		{
			return ResourceManager.GetImage(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetImage(object b, object e)
		{
			((Label)b).Image = (Image)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object b, object e)
		{
			((Control)b).Text = (string)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLength(object b)
		{
			return ((string)b).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object b, bool e)
		{
			((Control)b).Visible = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Translate(object b, object e)
		{
			return LanguageManager.GetString((string)b, (string)e);
		}

		/// <summary>
		/// Null parts count as empty, so ("A", null, "3") gives "A3".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object b, object e, object m)
		{
			return (string)b + (string)e + (string)m;
		}
	}
}
