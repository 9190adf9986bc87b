/*
 * P/Invoke declarations for user32 GetLastInputInfo, used by IdleCork, and shell32
 * SHQueryUserNotificationState, used by NotificationCork, with the struct and enums they need.
 */
using System.Runtime.InteropServices;

namespace MessageCenter {
	// http://msdn.microsoft.com/en-us/library/ms648997.aspx
	// http://www.pinvoke.net/search.aspx?search=GetLastInputInfo&namespace=[All]&type=[All]

	internal sealed class NativeMethods {
		// GetLastInputInfo()
		// http://msdn.microsoft.com/en-us/library/ms645002.aspx
		[DllImport("user32.dll")]
		internal static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

		// http://www.pinvoke.net/default.aspx/Structures/LASTINPUTINFO.html
		internal struct LASTINPUTINFO {
			/// <summary>
			/// Must be set to the struct size before the call, as IdleCork does.
			/// </summary>
			public uint cbSize;
			/// <summary>
			/// Tick count of the last input event, which IdleCork subtracts from
			/// Environment.TickCount.
			/// </summary>
			public uint dwTime;
		}

		// http://msdn.microsoft.com/en-us/library/bb762107.aspx
		internal enum HRESULT : long {
			S_FALSE = 0x0001,
			S_OK = 0x0000,
			E_INVALIDARG = 0x80070057,
			E_OUTOFMEMORY = 0x8007000E
		}

		// http://msdn.microsoft.com/en-us/library/bb762527.aspx
		[DllImport("shell32.dll")]
		internal static extern int SHQueryUserNotificationState(out QUERY_USER_NOTIFICATION_STATE pquns);

		// http://msdn.microsoft.com/en-us/library/bb762270.aspx
		internal enum QUERY_USER_NOTIFICATION_STATE {
			/// <summary>
			/// NotificationCork waits on every value except QUNS_ACCEPTS_NOTIFICATIONS.
			/// </summary>
			QUNS_NOT_PRESENT = 1,
			QUNS_BUSY = 2,
			QUNS_RUNNING_D3D_FULL_SCREEN = 3,
			QUNS_PRESENTATION_MODE = 4,
			QUNS_ACCEPTS_NOTIFICATIONS = 5,
			QUNS_QUIET_TIME = 6,
			QUNS_APP = 7
		}
	}
}
