using System;
using System.Threading;
using System.Windows.Threading;

namespace MessageCenter.Cork {
	/*
	 * Corks are similar to a recursive lock, in that it will invoke
	 * a wait action when the condition ceases to apply.
	 */
	internal abstract class Cork : IDisposable {
		private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(10);

		private DispatcherTimer Timer;
		private bool IsDisposed = false;
		private Action WaitAction = null;
		
		/// <summary>
		/// Any failure in the concrete check lets messages through instead of holding them forever.
		/// </summary>
		public bool ShouldWait() {
			try {
				return ConcreteShouldWait();
			} catch (Exception) {
				// It's better to let a message through than not.
				return false;
			}
		}
		
		/// <summary>
		/// Only the latest action is kept; a second Wait before a tick replaces the earlier one.
		/// The timer belongs to the current thread's dispatcher.
		/// </summary>
		public void Wait(Action action) {
			if (IsDisposed)
				return;
			WaitAction = action;
			if (Timer == null) {
				// Polls every 10 seconds at background priority so checks never compete with UI
				// work.
				Timer = new DispatcherTimer(DispatcherPriority.Background);
				Timer.Tick += HandleTick;
				Timer.Interval = PollInterval;
			}
			if (!Timer.IsEnabled) {
				Timer.Start();
			}
		}
		
		private void HandleTick(object sender, EventArgs e) {
			if (IsDisposed || Timer == null || !Timer.IsEnabled)
				return;
			var r = ShouldWait();
			if (!r) {
				Timer.Stop();
				// Cleared before invoking, so an action that calls Wait again registers its new
				// action cleanly.
				var action = WaitAction;
				WaitAction = null;
				if (action == null) return;
				action();
			}
		}

		public void Dispose() {
			if (IsDisposed) return;
			IsDisposed = true;
			WaitAction = null;
			if (Timer != null) {
				Timer.Stop();
				Timer = null;
			}
		}
		
		protected abstract bool ConcreteShouldWait();
	}
}
