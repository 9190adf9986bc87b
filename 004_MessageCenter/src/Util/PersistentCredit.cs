using System;
using System.IO.IsolatedStorage;

using System.Security.Cryptography;


using MessageCenter.Util;

namespace MessageCenter.Util {
	///<summary>Key-value credit pool with rate window reset timer</summary>
	internal sealed class PersistentCredit : IDisposable {

		static long MIN_RATE_WINDOW = 5L; //seconds, floor for the reset timer

		private int  Credit;
		private long ResetTimestamp;

		private readonly object CreditLock    = new object();
		private readonly object DisposedLock  = new object();

		private System.Timers.Timer ResetTimer;

		private readonly RegistryWrapper RegistryKey;
		private readonly string RegCreditValue;
		private readonly int RateLimit;
		private readonly long RateWindow;

		private bool _disposed;
		internal event EventHandler OnReset;

		private bool IsDisposed {
			get {
				lock(DisposedLock) { return _disposed; }
			}
			set {
				lock(DisposedLock) { _disposed = value; }
			}
		}

		public PersistentCredit(RegistryWrapper reg, string valueName, int rateLimit, TimeSpan rateWindow) {
			RegistryKey = reg;
			RegCreditValue = valueName;
			RateLimit  = Math.Max(1, rateLimit);
			// Windows shorter than 5 seconds are raised to 5.
			RateWindow = Math.Max(MIN_RATE_WINDOW, (long)rateWindow.TotalSeconds);

			ResetTimer               = new System.Timers.Timer(); //Start timer after construction
			ResetTimer.Elapsed      += new System.Timers.ElapsedEventHandler(HandleResetTimer);
			// One-shot timer; each firing sets a fresh interval from the new ResetTimestamp.
			ResetTimer.AutoReset     = false;
			ResetTimer.Enabled       = false;

			// Order matters: load, then refill or clamp, then schedule from the resulting
			// timestamp.
			LoadFromRegistry();
			//Reset immediately on load if the window has already elapsed
			MaybeReset(force: false);
			ScheduleReset();
		}

		private void HandleResetTimer(object sender, System.Timers.ElapsedEventArgs e) {
			if(IsDisposed) { return; }
			// Forced because the timer fires only when the window ends.
			MaybeReset(force: true);
			// Listener exceptions are swallowed so the next reset still gets scheduled.
			try { OnReset.Emit(this, System.EventArgs.Empty); } catch(Exception) { }
			//schedule next reset after firing
			ScheduleReset();
		}

		///<summary>Thread-safe credit getter</summary>
		public int Get() {
			lock(CreditLock) { return Credit; }
		}

		///<summary>Thread-safe credit deduction (decrement by 1)</summary>
		public void Use() {
			lock(CreditLock) {
				PersistToRegistry(--Credit, ResetTimestamp);
			}
		}

		///<summary>Thread-safe credit setter, persists the supplied credit</summary>
		internal void Set(int credit) {
			lock(CreditLock) {
				Credit = credit;
				PersistToRegistry(Credit, ResetTimestamp);
			}
		}

		///<summary>Refill credit if the current window has expired; always clamps to RateLimit ceiling.</summary>
		private void MaybeReset(bool force = false) {
			long now = UnixSeconds();
			lock(CreditLock) {
				if(force || ResetTimestamp <= now) {
					//Window elapsed - full refill
					Credit         = RateLimit;
					ResetTimestamp = now + RateWindow;
					PersistToRegistry(Credit, ResetTimestamp);
				} else if(Credit > RateLimit) {
					//Window still active but persisted credit exceeds the current
					//config RateLimit - clamp it down so the new governance kicks in.
					Credit = RateLimit;
					PersistToRegistry(Credit, ResetTimestamp);
				}
			}
		}

		///<summary>Schedule the reset-timer from the current ResetTimestamp</summary>
		private void ScheduleReset() {
			long ts;
			lock(CreditLock) { ts = ResetTimestamp; }
			// A timestamp already past or under 5 seconds away still waits MIN_RATE_WINDOW; 2
			// seconds remaining gives a 5000 ms interval.
			long secsRemaining = Math.Max(MIN_RATE_WINDOW, ts - UnixSeconds());
			lock(DisposedLock) {
				if(_disposed) { return; }
				ResetTimer.Interval = secsRemaining * 1000L;
				ResetTimer.Enabled  = true;
			}
		}

		private static long UnixSeconds() => ToEPOCHTimeTime(DateTime.Now.ToUniversalTime());
		private static long ToEPOCHTimeTime(DateTime date) {
			DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return Convert.ToInt64((date - dtDateTime).TotalSeconds);
		}

		private void LoadFromRegistry() {
			string[] credits = RegistryKey.TryGetMultiValue(RegCreditValue);
			// A missing or malformed value leaves Credit and ResetTimestamp at 0, so the following
			// MaybeReset sees an expired window and refills to RateLimit.
			if(credits != null && credits.Length == 2) {
				int credit;
				if(int.TryParse(credits[0], out credit)) { Credit = credit; }
				long unixTime;
				if(long.TryParse(credits[1], out unixTime)) { ResetTimestamp = unixTime; }
			}
		}

		private void PersistToRegistry(int credit, long timestamp) {
			// Credit first, timestamp second, matching the order LoadFromRegistry reads.
			string[] credits = { credit.ToString(), timestamp.ToString() };
			RegistryKey.TrySetValue(RegCreditValue, credits);
		}

		public void Dispose() {
			IsDisposed = true;
			OnReset = null;
			ResetTimer.Dispose();
			ResetTimer = null;
		}
	}
}
