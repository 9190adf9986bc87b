using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using MessageCenter.Data;
using MessageCenter.Logs;
using MessageCenter.Util;
using EventLog = MessageCenter.Logs.EventLog;

namespace MessageCenter {
	/*
	 * The connection to the message center server: one WebSocket at a time to one of the
	 * endpoints, carrying binary frames of one type-prefix byte and a protobuf body (see
	 * Encoder). Received frames are routed to the subscription they name. After every close the
	 * next endpoint is tried, with an exponential back-off from Retry, until the client is
	 * disposed.
	 */
	internal sealed class Client : IDisposable, IConsumer {
		// WebSocket leaves close codes 4000-4999 to applications.
		internal enum AppCloseStatusCode : ushort {
			DISCONNECT = 4000,
		}

		// Not a WebSocketCloseStatus member: the connection ended without a close frame.
		private const ushort ABNORMAL_CLOSURE = 1006;

		internal event EventHandler OnOpen;
		internal event EventHandler OnDisconnect;

		internal EventLog Log { get; }

		internal bool IsOpen {
			get {
				var socket = Socket;
				return socket != null && socket.State == WebSocketState.Open;
			}
		}

		private readonly string[] Endpoints;
		private readonly Retry Retry = new Retry();
		private readonly RetryRange RetryRange = new RetryRange { Min = 1000, Max = 300000 };
		// Subscription ID -> subscription, and subscribe sequence -> reply callback. A renewed
		// subscription replaces its old ID, because the set keeps values one-to-one.
		private readonly SyncKeyValueSet<uint, Subscription> Subscriptions = new SyncKeyValueSet<uint, Subscription>();
		private readonly SyncKeyValueSet<uint, Action<bool, Data.Subscription, SubscribeNak>> Requests = new SyncKeyValueSet<uint, Action<bool, Data.Subscription, SubscribeNak>>();
		private readonly CancellationTokenSource Cancel = new CancellationTokenSource();
		private readonly object SendLock = new object();
		private readonly object StateLock = new object();
		private volatile ClientWebSocket Socket;
		private Task Loop;
		private volatile bool IsDisposed;

		internal Client(string[] endpoints, EventLog log) {
			if (endpoints == null || endpoints.Length == 0) throw new ArgumentNullException(nameof(endpoints));
			Endpoints = endpoints;
			Log = log;
			Metadata.Initialize();
		}

		public void ConnectAsync() {
			lock (StateLock) {
				if (Loop != null || IsDisposed)
					return;
				Loop = Task.Run(Run);
			}
		}

		private async Task Run() {
			for (var attempt = 0; !IsDisposed; attempt++) {
				var socket = new ClientWebSocket();
				var opened = false;
				try {
					await socket.ConnectAsync(new Uri(Endpoints[attempt % Endpoints.Length]), Cancel.Token);
					Socket = socket;
					opened = true;
					Log.AddAsync(new ConnectionStartEvent());
					OnOpen.Emit(this, EventArgs.Empty);
					await ReceiveLoop(socket);
				} catch (Exception e) {
					if (!IsDisposed)
						Log.AddAsync(new ErrorEvent(e, opened ? "Client#Receive" : "Client#ConnectAsync"));
				}

				if (opened) {
					Socket = null;
					Log.AddAsync(new ConnectionCloseEvent((ushort) (socket.CloseStatus ?? (WebSocketCloseStatus) ABNORMAL_CLOSURE), socket.CloseStatusDescription));
					Requests.Clear();
					OnDisconnect.Emit(this, EventArgs.Empty);
				}
				socket.Dispose();

				if (IsDisposed || !Retry.Increment())
					return;
				try {
					await Task.Delay(Retry.Exponential(RetryRange), Cancel.Token);
				} catch (OperationCanceledException) {
					return;
				}
			}
		}

		private async Task ReceiveLoop(ClientWebSocket socket) {
			var buffer = new byte[8192];
			using (var frame = new MemoryStream()) {
				// A close this side sent (CloseSent) still waits for the server's answer.
				while (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseSent) {
					var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), Cancel.Token);
					if (result.MessageType == WebSocketMessageType.Close) {
						// Answers the server's close, or completes one this side started.
						if (socket.State == WebSocketState.CloseReceived)
							await socket.CloseOutputAsync(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure, result.CloseStatusDescription, Cancel.Token);
						return;
					}

					frame.Write(buffer, 0, result.Count);
					if (!result.EndOfMessage)
						continue;

					var bytes = frame.ToArray();
					frame.SetLength(0);
					// One bad frame is logged and skipped; the connection stays up.
					try {
						Encoder.Receive(bytes, this);
					} catch (Exception e) {
						Log.AddAsync(new ErrorEvent(e, "Encoder#Receive"));
					}
				}
			}
		}

		public bool Send(IMessage msg, string debugHint) {
			var socket = Socket;
			if (socket == null || socket.State != WebSocketState.Open)
				return false;
			try {
				var bytes = Encoder.Encode(msg, debugHint);
				// A WebSocket takes one send at a time.
				lock (SendLock)
					socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, Cancel.Token).Wait();
				return true;
			} catch (Exception e) {
				Log.AddAsync(new ErrorEvent(e, "Client#Send(" + debugHint + ")"));
				return false;
			}
		}

		// The subscription's ID is its subscribe sequence number; the reply carries it back.
		public void Subscribe(uint seq, Subscription sub, Action<bool, Data.Subscription, SubscribeNak> cb) {
			Subscriptions.Set(seq, sub);
			Requests.Set(seq, cb);
			Send(new Subscribe { Seq = seq, SubscriptionID = seq, Application = sub.Application, User = sub.User }, "Subscribe");
		}

		// The server answers the close frame and the receive loop then reconnects.
		public void Close(AppCloseStatusCode code, string reason) {
			var socket = Socket;
			if (socket == null)
				return;
			try {
				lock (SendLock)
					socket.CloseOutputAsync((WebSocketCloseStatus) code, reason, Cancel.Token).Wait();
			} catch (Exception e) {
				Log.AddAsync(new ErrorEvent(e, "Client#Close"));
			}
		}

		public void ReceiveSubscription(Data.Subscription ack) {
			Action<bool, Data.Subscription, SubscribeNak> cb;
			if (!Requests.Get(((ISequenceMessage) ack).GetSequence(), out cb))
				return;
			// A subscription that is accepted ends the back-off.
			Retry.Reset();
			cb(true, ack, null);
		}

		public void ReceiveSubscribeNak(SubscribeNak nak) {
			Action<bool, Data.Subscription, SubscribeNak> cb;
			if (Requests.Get(((ISequenceMessage) nak).GetSequence(), out cb))
				cb(false, null, nak);
		}

		public void ReceiveSubscriptionReadable(uint subscriptionID, Data.Subscription.ReadableState state) {
			Subscription sub;
			if (Subscriptions.Get(subscriptionID, out sub))
				sub.ReceiveReadable(state, true);
		}

		public void ReceiveSubscriptionMessage(uint subscriptionID, Message msg, bool highPriority, string hash) {
			Subscription sub;
			if (Subscriptions.Get(subscriptionID, out sub))
				sub.ReceiveMessage(msg, highPriority, hash);
		}

		public void ReceiveSubscriptionEnd(uint subscriptionID, Data.Subscription.ReadableState state) {
			Subscription sub;
			if (Subscriptions.Get(subscriptionID, out sub))
				sub.ReceiveEnd(state);
		}

		public void Dispose() {
			lock (StateLock)
				IsDisposed = true;
			var socket = Socket;
			try {
				socket?.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(1000);
				// The receive loop takes the server's answer to the close before it is cancelled.
				if (socket != null)
					Loop.Wait(1000);
			} catch (Exception) {
				// The connection is going away either way.
			}
			Cancel.Cancel();
		}
	}
}
