/*
 * Holds messages back while the user has given no keyboard or mouse input for more than five
 * minutes, measured with the Windows last-input tick.
 */
using System;
using System.Runtime.InteropServices;

namespace MessageCenter.Cork {
	internal sealed class IdleCork : Cork {
		internal static readonly int MAX_IDLE_MS = (int) TimeSpan.FromMinutes(5).TotalMilliseconds;
		
		protected override bool ConcreteShouldWait() {
			return IdleCork.GetIdleTimeMs() > MAX_IDLE_MS;
		}

		private static int GetIdleTimeMs() {
			// From http://msdn.microsoft.com/en-us/library/ms648998.aspx
			var lastInput = new NativeMethods.LASTINPUTINFO();
			lastInput.cbSize = (uint) Marshal.SizeOf(lastInput);
			// The result is the milliseconds elapsed since that input; if the call fails, zero
			// means the user counts as active.
			return NativeMethods.GetLastInputInfo(ref lastInput) ? (Environment.TickCount - (int) lastInput.dwTime) : 0;
		}
	}
}
