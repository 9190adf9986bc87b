/*
 * Tracks whether the server has messages waiting for one subscription and turns that into
 * OnReadable events and Read requests, gated by a PersistentCredit. When the Client opens, the
 * upstream flags are cleared and Renew subscribes under a fresh ID. A successful reply raises
 * OnRenew and applies the returned readable state, and any refusal closes the client. Read asks
 * for messages only when high priority is pending, or when normal priority is pending with credit
 * left, and then clears both flags. Incoming messages are acked, checked against MessageHistory
 * for duplicates, charged to the credit and handed to OnMessage, while offline messages skip the
 * ack and the duplicate check.
 */
using System;
using System.Linq;
using MessageCenter.Data;
using MessageCenter.Logs;

namespace MessageCenter {
    internal sealed class Subscription : IDisposable {
        internal event EventHandler OnReadable;
        internal event EventHandler OnRenew;
        internal event EventHandler<MessageEvent> OnMessage;

        internal sealed class MessageEvent : EventArgs {
            public readonly global::MessageCenter.Data.Message Message;
            public readonly bool HighPriority;

            public MessageEvent(global::MessageCenter.Data.Message msg, bool highPriority) {
                Message = msg;
                HighPriority = highPriority;
            }
        }

        internal readonly global::MessageCenter.Data.Application Application;
        internal readonly global::MessageCenter.Data.User User;

        /// <summary>
        /// A static counter shared by every Subscription in the process and guarded by
        /// IdSequenceLock, so no two Renew calls draw the same ID.
        /// </summary>
        private static uint IdSequence = 0;
        private static readonly object IdSequenceLock = new object();
        private readonly object IDLock = new object();
        private readonly object ReadableLock = new object();
        private readonly object DisposedLock = new object();
        private uint _id;
        /// <summary>
        /// UpstreamHigh and UpstreamNormal hold what the server last reported as waiting. Every
        /// read and write of them happens under ReadableLock.
        /// </summary>
        private Boolean UpstreamHigh;
        private Boolean UpstreamNormal;
        private readonly Client Client;
        private readonly global::MessageCenter.Util.PersistentCredit Credit;
        private readonly OrderedRegistrySet MessageHistory;
        private bool _disposed;

        private uint ID {
            get { lock (IDLock) { return _id; } }
            set { lock (IDLock) { _id = value; } }
        }

        private bool IsDisposed {
            get { lock (DisposedLock) { return _disposed; } }
            set { lock (DisposedLock) { _disposed = value; } }
        }

        /// <summary>
        /// The constructor attaches three handlers, and Dispose removes exactly these three, so a
        /// handler added here needs a matching removal there.
        /// </summary>
        internal Subscription(
            Client client,
            global::MessageCenter.Data.Application app,
            global::MessageCenter.Data.User user,
            OrderedRegistrySet hist, global::MessageCenter.Util.PersistentCredit credit) {

            Client = client;
            Application = app;
            User = user;
            MessageHistory = hist;
            Credit = credit;
            Client.OnOpen += HandleClientOpen;
            Client.OnDisconnect += HandleClientDisconnect;
            Credit.OnReset += HandleCreditReset;
        }

        /// <summary>
        /// Raises OnReadable when normal-priority data was waiting, since that data is held back
        /// while credit is zero. The current credit is not checked here, so Read still decides
        /// whether a request goes out.
        /// </summary>
        private void HandleCreditReset(object sender, EventArgs e) {
            if (IsDisposed) { return; }
            var dispatchOnReadable = false;
            lock (ReadableLock) {
                if (UpstreamNormal) {
                    dispatchOnReadable = true;
                }
            }
            if (dispatchOnReadable) {
                OnReadable.Emit(this, EventArgs.Empty);
            }
        }

        private void HandleClientOpen(object sender, EventArgs e) {
            // Flags from the previous connection are discarded before resubscribing, and the ack's
            // state then sets them afresh.
            lock (ReadableLock) {
                UpstreamHigh = false;
                UpstreamNormal = false;
            }
            Renew();
        }

        private void Renew() {
            if (!Client.IsOpen) { return; }
            uint sequence;
            lock(IdSequenceLock) {
                // The counter wraps before it is incremented, so after UInt32.MaxValue the next ID
                // is 1. The value 0 is never handed out and is what ID holds before the first
                // Renew.
                if (IdSequence == UInt32.MaxValue) {
                    IdSequence = 0;
                }
                sequence = ++IdSequence;
                ID = sequence;
            }

            // The callback receives an ack on success and a nak otherwise. Every nak closes the
            // client; for codes not listed, the close message is the code followed by ": " and the
            // reason when one is given.
            Client.Subscribe(sequence, this, (success, ack, nak) => {
                if (success) {
                    OnRenew.Emit(this, EventArgs.Empty);
                    // With accumulate set to false, the ack's state replaces any leftover flags
                    // instead of being OR-ed into them.
                    ReceiveReadable(ack.State, false);
                } else {
                    if (nak.Code == SubscribeNak.NakCode.TOO_MANY_ATTEMPTS) {
                        Client.Close(Client.AppCloseStatusCode.DISCONNECT, "TOO_MANY_ATTEMPTS");
                    } else if (nak.Code == SubscribeNak.NakCode.UNAVAILABLE) {
                        Client.Close(Client.AppCloseStatusCode.DISCONNECT, "UNAVAILABLE");
                    } else if (nak.Code == SubscribeNak.NakCode.INVALID_SUBSCRIBE) {
                        Client.Close(Client.AppCloseStatusCode.DISCONNECT, "INVALID_SUBSCRIBE");
                    } else if (nak.Code == SubscribeNak.NakCode.NOT_AUTHORIZED) {
                        Client.Close(Client.AppCloseStatusCode.DISCONNECT, "NOT_AUTHORIZED");
                    } else {
                        var reason = nak.Code + (String.IsNullOrEmpty(nak.Reason) ? "" : ": " + nak.Reason);
                        Client.Close(Client.AppCloseStatusCode.DISCONNECT, reason);
                    }
                }
            });
        }

        private void HandleClientDisconnect(object sender, EventArgs e) {
            lock (ReadableLock) {
                UpstreamHigh = false;
                UpstreamNormal = false;
            }
        }

        internal void ReceiveReadable(global::MessageCenter.Data.Subscription.ReadableState state, bool accumulate) {
            if (state == null) { return; }
            var dispatchOnReadable = false;
            var credit = Credit.Get();
            lock (ReadableLock) {
                // When accumulating, new state adds to what is already pending; otherwise it
                // replaces it. For example, pending normal true with a state where normal is false
                // gives true when accumulating and false when not.
                UpstreamHigh = (accumulate && UpstreamHigh) || state.HighPriority;
                UpstreamNormal = (accumulate && UpstreamNormal) || state.NormalPriority;
                // High priority is announced regardless of credit, but normal priority only while
                // credit is above zero.
                dispatchOnReadable = UpstreamHigh || (UpstreamNormal && credit > 0);
            }
            if (dispatchOnReadable) {
                OnReadable.Emit(this, EventArgs.Empty);
            }
        }

        internal void ReceiveMessage(global::MessageCenter.Data.Message msg, Boolean highPriority, string hash, Boolean offline = false) {
            if (!offline) {
                // Always send ack, even if dispatch was throttled
                if (!Client.Send(new global::MessageCenter.Data.Subscription.Ack { SubscriptionID = ID, Hash = hash }, "Subscription.Ack")) {
                    // If the ack cannot be sent, the message is dropped before it is recorded in
                    // history or charged to credit.
                    return;
                }

                // This check runs after the ack, so duplicates are still acknowledged. A false
                // result from Add marks a hash already recorded, and the message is logged as
                // dropped.
                if (MessageHistory != null && !MessageHistory.Add(hash)) {
                    Client.Log.AddAsync(new DropMessageEvent(msg, "Duplicate", "Message was previously rendered", $"Subscription#ReceiveMessage"));
                    return;
                }
            }

            // Offline messages reach this point directly, so they still consume credit and reach
            // OnMessage.
            Credit.Use();
            Client.Log.AddAsync(new StartMessageEvent(msg));
            // Exceptions from handlers are logged against the message instead of propagating to
            // whoever delivered it.
            try {
                OnMessage.Emit(this, new MessageEvent(msg, highPriority));
            } catch (Exception e) {
                Client.Log.AddAsync(new ErrorEvent(msg, e, "Subscription#OnMessage"));
            }
        }

        /// <summary>
        /// The final state replaces the readable flags rather than being added to them.
        /// </summary>
        internal void ReceiveEnd(global::MessageCenter.Data.Subscription.ReadableState state) {
            ReceiveReadable(state, false);
        }

        internal void Read() {
            // Negative credit is clamped to 0 before the unsigned cast, and that clamped value is
            // what the Read solicits.
            var credit = (uint) Math.Max(0, Credit.Get());
            var dispatchRead = false;
            lock (ReadableLock) {
                // Both flags are cleared before sending, so a second Read does nothing until new
                // readable state arrives.
                if (UpstreamHigh || (UpstreamNormal && credit > 0)) {
                    UpstreamHigh = false;
                    UpstreamNormal = false;
                    dispatchRead = true;
                }
            }
            if (dispatchRead) {
                Client.Send(new global::MessageCenter.Data.Subscription.Read { SubscriptionID = ID, Solicited = credit }, "Subscription.Read");
            }
        }

        /// <summary>
        /// Marks the subscription disposed and detaches the three constructor handlers; any credit
        /// reset seen afterwards emits nothing.
        /// </summary>
        public void Dispose() {
            IsDisposed = true;
            Client.OnDisconnect -= HandleClientDisconnect;
            Client.OnOpen -= HandleClientOpen;
            Credit.OnReset -= HandleCreditReset;
        }
    }
}
