/*
 * Holds the home view's state-refresh and alert-text routines, plus small static wrappers that set
 * control properties. One worker updates protection, scan, alert and detection state in that
 * order, and another waits before redrawing the view. Eight alert variants each fill the same
 * header label, details label, link and details tooltip, so the text shown is whatever the last
 * variant wrote. The static helpers take object arguments and cast them to the expected control or
 * string type, so passing the wrong type throws InvalidCastException at the call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.Managers;
using AlraVia.Properties;
using System.Runtime.CompilerServices;
namespace AlraVia.Features
{
	internal partial class ctlFeature_Home : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The unused object parameter matches the WaitCallback and TimerCallback signature. The
		/// four updates run in a fixed order, and no values are passed between them here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateStateWorker(object state)
		{
			UpdateProtectionState();
			UpdateScanState();
			UpdateAlertState();
			UpdateDetectionsState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DelayedRefreshWorker(object state)
		{
			// Blocks whichever thread runs this worker for the Sleep(500) period, then redraws, so
			// the refresh lands after that delay rather than immediately.
			Sleep(500);
			RefreshView();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HideUnhandledDetectionsButton()
		{
			SetVisible(cmdUnhandledDetections, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowScanProgressPercent()
		{
			// Converts the progress value with its default ToString and appends a fixed
			// string-table suffix. For a progress of 42, the label shows "42" followed by that
			// suffix.
			SetText(lblScanProgressPercent, ConcatText(GetScanProgress().ToString(), StringTable.Get(18908)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateProtectionPicture()
		{
			// Assigns the image only when the control's current image differs from the status
			// image, so an unchanged status causes no reassignment.
			if (GetImage(pictProtecion) != GetProtectionStatusImage())
			{
				SetImage(pictProtecion, GetProtectionStatusImage());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateScanningPanel()
		{
			// Skips all work when the panel's visibility already matches the scan state. If the
			// panel is hidden and a scan is running, the check is false, so the panel is shown and
			// its picture refreshed. If the panel is visible and no scan is running, it is hidden
			// without a refresh.
			if (GetVisible(panelScanning) == IsScanRunning())
			{
				return;
			}
			SetVisible(panelScanning, IsScanRunning());
			if (IsScanRunning())
			{
				RefreshPicture(pictScanning);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType1Header()
		{
			// Every alert type uses this same header key and default, upper-cased. Only the
			// details, link and tooltip differ between types.
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType1Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(21662), StringTable.Get(21738)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType1Link()
		{
			// Link text and target are always set together. Types 1 and 7 share this target, and
			// types 5 and 8 share another.
			SetText(lnkAlert1, GetText(StringTable.Get(21788), StringTable.Get(21858)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20098));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType1ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(21882), StringTable.Get(21958)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType2Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType2Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(22174), StringTable.Get(22282)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType2Link()
		{
			// Writes an empty target instead of leaving the previous alert's target on the shared
			// link control. Type 3 does the same.
			SetText(lnkAlert1, StringTable.Get(6));
			SetLinkTarget(lnkAlert1, "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType2ToolTip()
		{
			// Builds the tooltip from three parts through ComposeText: a localized text, a raw
			// table string, and a localized text whose fallback is empty.
			SetToolTip(toolTip, lblAlert1Details, ComposeText(GetText(StringTable.Get(22354), StringTable.Get(22462)), StringTable.Get(22638), GetText(StringTable.Get(22650), "")));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType3Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType3Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(22710), StringTable.Get(22802)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType3Link()
		{
			SetText(lnkAlert1, StringTable.Get(6));
			SetLinkTarget(lnkAlert1, "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType3ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(22848), StringTable.Get(22940)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType4Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType4Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(23126), StringTable.Get(23218)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType4Link()
		{
			SetText(lnkAlert1, GetText(StringTable.Get(23306), StringTable.Get(23392)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20110));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType4ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(23428), StringTable.Get(23520)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType5Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType5Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(23652), StringTable.Get(23736)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType5Link()
		{
			SetText(lnkAlert1, GetText(StringTable.Get(23820), StringTable.Get(23898)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20164));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType5ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(23936), StringTable.Get(24020)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType6Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType6Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(24302), StringTable.Get(24380)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType6Link()
		{
			SetText(lnkAlert1, GetText(StringTable.Get(24430), StringTable.Get(24502)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20142));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType6ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(24534), StringTable.Get(24612)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType7Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType7Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(24934), StringTable.Get(25006)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType7Link()
		{
			// Uses its own text key but shares type 1's fallback text and link target.
			SetText(lnkAlert1, GetText(StringTable.Get(25066), StringTable.Get(21858)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20098));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType7ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(25132), StringTable.Get(25204)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType8Header()
		{
			SetText(lblAlert1Header, ToUpperText(GetText(StringTable.Get(14430), StringTable.Get(14496))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType8Details()
		{
			SetText(lblAlert1Details, GetText(StringTable.Get(25352), StringTable.Get(25426)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType8Link()
		{
			SetText(lnkAlert1, GetText(StringTable.Get(25522), StringTable.Get(25590)));
			SetLinkTarget(lnkAlert1, StringTable.Get(20164));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertType8ToolTip()
		{
			SetToolTip(toolTip, lblAlert1Details, GetText(StringTable.Get(25618), StringTable.Get(25692)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowAlertPanel()
		{
			// Only toggles visibility. The content comes from whichever ShowAlertType methods last
			// ran on the shared controls.
			SetVisible(panelAlert1, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HideAlertPanel()
		{
			SetVisible(panelAlert1, false);
		}

		/// <summary>
		/// DoubleBuffered is protected on Control, so it can be set from a static member of this
		/// class only after casting to ctlFeature_Home. Any other control type throws
		/// InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDoubleBuffered(object control, bool doubleBuffered)
		{
			((ctlFeature_Home)control).DoubleBuffered = doubleBuffered;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFont(object control, object font)
		{
			((System.Windows.Forms.Control)control).Font = (System.Drawing.Font)font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object control, System.Drawing.Color color)
		{
			((System.Windows.Forms.Control)control).ForeColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetText(object key, object defaultText)
		{
			// Passes the key and fallback to LanguageManager unchanged. Both are typed as object,
			// so how they are read is up to the manager.
			return LanguageManager.GetText(key, defaultText);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToUpperText(object text)
		{
			// string.ToUpper() follows the current culture's casing rules. A null text throws
			// NullReferenceException, and a non-string throws InvalidCastException.
			return ((string)text).ToUpper();
		}

		/// <summary>
		/// A null text casts without error and is handed to Control.Text. A non-string value throws
		/// InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object text)
		{
			((System.Windows.Forms.Control)control).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatText(object first, object second)
		{
			// string.Concat treats a null part as empty, so a null first or second yields just the
			// other string.
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLinkColor(object linkLabel, System.Drawing.Color color)
		{
			((System.Windows.Forms.LinkLabel)linkLabel).LinkColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetActiveLinkColor(object linkLabel, System.Drawing.Color color)
		{
			((System.Windows.Forms.LinkLabel)linkLabel).ActiveLinkColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, System.Drawing.Color color)
		{
			((System.Windows.Forms.Control)control).BackColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentLanguage()
		{
			// Returns the manager's current language as object; callers cast it to the type they
			// need.
			return LanguageManager.CurrentLanguage;
		}

		/// <summary>
		/// Throws NullReferenceException when text is null. A null other compares as not equal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool TextEquals(object text, object other, System.StringComparison comparisonType)
		{
			// The match rule comes entirely from comparisonType. For example, OrdinalIgnoreCase
			// makes "en" equal "EN", while Ordinal does not.
			return ((string)text).Equals((string)other, comparisonType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetButtonImageAlign(object button, System.Drawing.ContentAlignment imageAlign)
		{
			((AlraVia.GUI.BaseControls.Button)button).ImageAlign = imageAlign;
		}

	}
}
