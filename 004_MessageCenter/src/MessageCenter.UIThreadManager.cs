using System;
using System.Diagnostics;
using MessageCenter.Data;
using MessageCenter.Logs;
using MessageCenter.Util;
using EventLog = MessageCenter.Logs.EventLog;

namespace MessageCenter {
	/*
	 * WARNING: this class is instantiated from the tray icon's
	 * UI thread, and needs to behave as a user form even though
	 * it doesn't subclass Form. This is why it handles events
	 * from the control, and invokes event via the pump, and so
	 * on...
	 */
	internal sealed class UIThreadManager : IDisposable {
		private readonly EventLog Log;
		private readonly FormManager FormManager;
		private readonly Pump Pump;

		// Message queue. Contains messages read off the wire and
		// yet to be put in a form. We use this, instead of writing
		// directly into the wire, to control the order of messages:
		// we do not want lower priority messages to be pushed to
		// the wire before higher priority messages are written.
		//
		// The lock in the queue must be taken for the whole
		// duration of a consumer's Pull operation, or, the Pump
		// needs to be involved. This is so because OnReadable()
		// will dirty the channel if a message was pushed into the
		// queue AFTER Pull() returned, but BEFORE pushing the
		// subscription into the wire. In such case, the pump would
		// mask all subsequent events which cause subscription
		// pushes. Hence this is an invariant conditions that
		// FormManager#Pull be run in the same thread as the queue
		// events, or the queue be locked AND reading from the
		// subscription be treated synchronously.

		private readonly PriorityQueue<global::MessageCenter.Data.Message> Queue;
		private readonly Subscription Subscription;

		// Note: ctor must be called ONLY by the tray icon's UI thread!
		internal UIThreadManager(IControl control, EventLog log, int maxOpenForms, Subscription subscription, string userID) {
			Log = log;
			Queue = new PriorityQueue<global::MessageCenter.Data.Message>(log);
			Pump = new Pump(Log);
			Subscription = subscription;
			FormManager = new FormManager(control, log, Queue, userID);
			FormManager.MaxOpenForms = maxOpenForms;

			// The queue and subscription events are wired only after every field is set, because a
			// handler may fire on an IO thread as soon as it is attached.
			Queue.OnReadable += HandleReadableQueue;
			Queue.OnDrainAsync += HandleDrainedQueue;

			// A null subscription is allowed; then only the queue drives pulls and
			// HandleDrainedQueue reads nothing.
			if (Subscription != null) {
				Subscription.OnMessage += HandleSubscriptionMessage;
				Subscription.OnReadable += HandleReadableSubscription;
			}
		}

		/// <summary>
		/// Runs on an IO thread. Exceptions are logged rather than rethrown so one bad push cannot
		/// break the subscription's event loop.
		/// </summary>
		private void HandleSubscriptionMessage(object sender, Subscription.MessageEvent e) {
			// This runs in an IO thread
			try {
				Queue.Push(e.Message, e.HighPriority);
			} catch (Exception ex) {
				Log.AddAsync(new ErrorEvent(ex, "PriorityQueue#Push"));
			}
		}

		/// <summary>
		/// The subscription reports readable with no message in hand, so it only needs to trigger a
		/// pull; FormManager decides what to do from its own state.
		/// </summary>
		private void HandleReadableSubscription(object sender, EventArgs e) {
			// The subscription is empty, and there are no messages
			// in the queue. All the state actually lives in the
			// form manager. Hence we have just to dirty the queue
			// and things should follow through...
			HandleReadableQueue(this, EventArgs.Empty);
		}

		/// <summary>
		/// When the queue drains, ask the subscription for more. Reading only after a drain keeps
		/// lower priority messages from overtaking queued higher priority ones.
		/// </summary>
		private void HandleDrainedQueue(object sender, EventArgs e) {
			try {
				Subscription?.Read();
			} catch (Exception ex) {
				Log.AddAsync(new ErrorEvent(ex, "Subscription#Read"));
			}
		}

		/// <summary>
		/// Pulls are always marshalled through the pump so FormManager#Pull runs exclusively, which
		/// keeps the invariant described above the Queue field.
		/// </summary>
		private void HandleReadableQueue(object sender, EventArgs e) {
			// This runs in an IO thread
			try {
				Pump.BeginExclusiveInvoke(DoPull);
			} catch (Exception ex) {
				Log.AddAsync(new ErrorEvent(ex, "Pump#BeginExclusiveInvoke"));
			}
		}

		private void DoPull() {
			try {
				FormManager.Pull();
			} catch (Exception ex) {
				Log.AddAsync(new ErrorEvent(ex, "FormManager#Pull"));
			}
		}

		/// <summary>
		/// Handlers are detached before disposing so no event can reach a disposed queue, form
		/// manager or pump. Each dispose is isolated so one failure does not skip the rest.
		/// </summary>
		public void Dispose() {
			Queue.OnReadable -= HandleReadableQueue;
			Queue.OnDrainAsync -= HandleDrainedQueue;

			if (Subscription != null) {
				Subscription.OnMessage -= HandleSubscriptionMessage;
				Subscription.OnReadable -= HandleReadableSubscription;
			}

			try {
				Queue.Dispose();
			} catch (Exception ex) {
				Trace.WriteLine("[Queue.Dispose] " + ex.ToString());
			}

			try {
				FormManager.Dispose();
			} catch (Exception ex) {
				Trace.WriteLine("[FormManager.Dispose] " + ex.ToString());
			}

			try {
				Pump.Dispose();
			} catch (Exception ex) {
				Trace.WriteLine("[Pump.Dispose] " + ex.ToString());
			}
		}
	}
}
