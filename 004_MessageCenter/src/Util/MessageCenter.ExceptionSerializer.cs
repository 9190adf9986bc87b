/*
 * Turns exceptions into strings for logging. Each read is guarded: a null exception yields null,
 * and any exception thrown while reading Name, Message, Subject or ToString yields "Illegal".
 */
using System;
using System.Globalization;
using System.Threading;

namespace MessageCenter.Util {
	internal sealed class ExceptionSerializer {
		public static string GetType(AbstractSubjectException e) {
			try {
				return e != null ? e.Name() : null;
			} catch {
				return "Illegal";
			}
		}

		public static string GetType(Exception e) {
			try {
				return e?.GetType().Name;
			} catch {
				return "Illegal";
			}
		}

		public static string GetMessage(AbstractSubjectException e) {
			try {
				return e != null ? e.Message : null;
			} catch {
				return "Illegal";
			}
		}

		public static string GetSubject(AbstractSubjectException e) {
			try {
				return e != null ? e.Subject : null;
			} catch {
				return "Illegal";
			}
		}

		public static string ToString(Exception e) {
			if (e == null)
				return null;
			// Both cultures are saved first, so the finally block restores them on every path,
			// including the "Illegal" return.
			var culture = Thread.CurrentThread.CurrentCulture;
			var uiCulture = Thread.CurrentThread.CurrentUICulture;
			try {
				// Serialize with invariant culture so messages are comparable.
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				return e.ToString();
			} catch {
				return "Illegal";
			} finally {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
			}
		}
	}
}
