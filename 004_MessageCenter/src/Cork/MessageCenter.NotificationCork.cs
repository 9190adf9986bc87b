/*
 * Holds messages back while the shell reports any notification state other than accepting
 * notifications; before OS major version 6, or when the query fails, nothing waits.
 */
using System;

namespace MessageCenter.Cork {
	internal sealed class NotificationCork : Cork {
		private static bool HasQueryStateSupport = Environment.OSVersion.Version.Major >= 6;
		
		protected override bool ConcreteShouldWait() {
			NativeMethods.QUERY_USER_NOTIFICATION_STATE notifState;
			return HasQueryStateSupport && NativeMethods.SHQueryUserNotificationState(out notifState) == 0 && notifState != NativeMethods.QUERY_USER_NOTIFICATION_STATE.QUNS_ACCEPTS_NOTIFICATIONS;
		}
	}
}
