/*
 * STAND-IN for the message center server, which this repository does not hold. It listens on
 * 127.0.0.1 only and speaks WebSocket with a hand-written handshake and framing (Mono's
 * HttpListener cannot accept WebSockets). The frames are the client's own: one type-prefix byte
 * and a protobuf body, encoded and decoded with the client's Encoder and data contracts. It
 * answers a subscribe with the state of the messages it holds for that user, announces newly held
 * messages as readable, sends held messages on a read (every high-priority one, and normal ones up
 * to the solicited count) and records each ack with its hash. An acked message is not sent to that
 * user again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MessageCenter.Data;
using Encoder = MessageCenter.Encoder;

namespace Stubs {
	internal sealed class MessageCenterServer : IDisposable {
		internal sealed class Held {
			internal Message Message;
			internal bool HighPriority;
			internal byte[] Body;
			internal string Hash;
		}

		internal sealed class AckRecord {
			internal string UserID;
			internal string CampaignID;
			internal string Hash;
		}

		private readonly TcpListener Listener;
		private readonly TextWriter Out;
		private readonly object Lock = new object();
		private readonly List<Held> Messages = new List<Held>();
		private readonly List<AckRecord> AckLog = new List<AckRecord>();
		private readonly List<Session> Sessions = new List<Session>();

		internal MessageCenterServer(int port, TextWriter output) {
			Listener = new TcpListener(IPAddress.Loopback, port);
			Out = TextWriter.Synchronized(output ?? TextWriter.Null);
		}

		internal int Port => ((IPEndPoint) Listener.LocalEndpoint).Port;

		internal AckRecord[] Acks {
			get { lock (Lock) return AckLog.ToArray(); }
		}

		internal void Start() {
			Listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		internal void Hold(Message msg, bool highPriority) {
			var body = Encoder.Encode(msg, "Message");
			Session[] sessions;
			lock (Lock) {
				Messages.Add(new Held { Message = msg, HighPriority = highPriority, Body = body, Hash = Hash(body) });
				sessions = Sessions.ToArray();
			}
			foreach (var session in sessions)
				session.Announce();
		}

		private static string Hash(byte[] body) {
			using (var md5 = MD5.Create())
				return Encoder.HexEncode(md5.ComputeHash(body));
		}

		private void Accept() {
			try {
				while (true) {
					var session = new Session(this, Listener.AcceptTcpClient());
					lock (Lock)
						Sessions.Add(session);
					new Thread(session.Run) { IsBackground = true }.Start();
				}
			} catch (SocketException) {
				// The listener was stopped.
			} catch (ObjectDisposedException) {
			}
		}

		// Held messages the session's user has not acked and that are not already on their way.
		private List<Held> Pending(Session session) {
			return Messages.Where(m => !AckLog.Any(a => a.UserID == session.UserID && a.Hash == m.Hash) && !session.InFlight.Contains(m.Hash)).ToList();
		}

		private Subscription.ReadableState StateFor(Session session) {
			lock (Lock) {
				var pending = Pending(session);
				if (pending.Count == 0)
					return null;
				return new Subscription.ReadableState { HighPriority = pending.Any(m => m.HighPriority), NormalPriority = pending.Any(m => !m.HighPriority) };
			}
		}

		private Held[] Take(Session session, uint solicited) {
			lock (Lock) {
				var pending = Pending(session);
				var taken = pending.Where(m => m.HighPriority).Concat(pending.Where(m => !m.HighPriority).Take((int) Math.Min(solicited, int.MaxValue))).ToArray();
				foreach (var held in taken)
					session.InFlight.Add(held.Hash);
				return taken;
			}
		}

		private void RecordAck(Session session, string hash) {
			Held held;
			lock (Lock) {
				held = Messages.FirstOrDefault(m => m.Hash == hash);
				AckLog.Add(new AckRecord { UserID = session.UserID, CampaignID = held?.Message.Campaign?.ID, Hash = hash });
			}
			Out.WriteLine("ack user=" + session.UserID + " campaign=" + (held?.Message.Campaign?.ID ?? "(unknown)") + " hash=" + hash);
		}

		public void Dispose() {
			Listener.Stop();
			Session[] sessions;
			lock (Lock)
				sessions = Sessions.ToArray();
			foreach (var session in sessions)
				session.Tcp.Close();
		}

		private sealed class Session {
			private const string ACCEPT_GUID = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
			private const byte OP_CONTINUATION = 0, OP_BINARY = 2, OP_CLOSE = 8, OP_PING = 9, OP_PONG = 10;

			internal readonly TcpClient Tcp;
			internal readonly HashSet<string> InFlight = new HashSet<string>();
			internal string UserID;
			private readonly MessageCenterServer Server;
			private readonly Stream Stream;
			private readonly object WriteLock = new object();
			private uint SubscriptionID;
			private bool Subscribed;

			internal Session(MessageCenterServer server, TcpClient tcp) {
				Server = server;
				Tcp = tcp;
				Stream = tcp.GetStream();
			}

			internal void Run() {
				try {
					if (!Handshake())
						return;
					while (true) {
						byte opcode;
						var payload = ReadMessage(out opcode);
						if (opcode == OP_CLOSE) {
							// Echo the close code and reason back, which completes the close.
							Server.Out.WriteLine("close " + (payload.Length >= 2 ? (payload[0] << 8 | payload[1]) + " " + Encoding.UTF8.GetString(payload, 2, payload.Length - 2) : ""));
							WriteFrame(OP_CLOSE, payload);
							break;
						}
						if (opcode == OP_PING)
							WriteFrame(OP_PONG, payload);
						else if (opcode == OP_BINARY)
							Receive(payload);
					}
				} catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
					// The client went away (EndOfStreamException is an IOException).
				} catch (Exception e) {
					Server.Out.WriteLine("session error: " + e);
				} finally {
					lock (Server.Lock)
						Server.Sessions.Remove(this);
					Tcp.Close();
				}
			}

			private void Receive(byte[] frame) {
				switch (frame[0]) {
					case Subscribe.PREFIX: {
						var subscribe = Encoder.Decode<Subscribe>(frame, "Subscribe");
						lock (Server.Lock) {
							UserID = subscribe.User.ID;
							SubscriptionID = subscribe.SubscriptionID;
							InFlight.Clear();
						}
						Server.Out.WriteLine("subscribe seq=" + subscribe.Seq + " app=" + subscribe.Application.Product + "/" + subscribe.Application.Version + " user=" + UserID);
						Send(new Subscription { Seq = subscribe.Seq, State = Server.StateFor(this) });
						Subscribed = true;
						break;
					}
					case Subscription.Read.PREFIX: {
						var read = Encoder.Decode<Subscription.Read>(frame, "Subscription.Read");
						var taken = Server.Take(this, read.Solicited);
						Server.Out.WriteLine("read solicited=" + read.Solicited + " sending=" + taken.Length);
						foreach (var held in taken)
							Send(new Subscription.Message { SubscriptionID = SubscriptionID, Body = held.Body, HighPriority = held.HighPriority });
						Send(new Subscription.End { SubscriptionID = SubscriptionID, State = Server.StateFor(this) });
						break;
					}
					case Subscription.Ack.PREFIX:
						Server.RecordAck(this, Encoder.Decode<Subscription.Ack>(frame, "Subscription.Ack").Hash);
						break;
					default:
						Server.Out.WriteLine("unsupported frame type " + frame[0]);
						break;
				}
			}

			internal void Announce() {
				if (!Subscribed)
					return;
				var state = Server.StateFor(this);
				if (state != null)
					Send(new Subscription.Readable { SubscriptionID = SubscriptionID, State = state });
			}

			private void Send(IMessage msg) {
				WriteFrame(OP_BINARY, Encoder.Encode(msg, msg.GetType().Name));
			}

			private bool Handshake() {
				var request = new StringBuilder();
				while (!request.ToString().EndsWith("\r\n\r\n")) {
					var b = Stream.ReadByte();
					if (b < 0)
						return false;
					request.Append((char) b);
				}
				var key = request.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None)
					.Select(line => line.Split(new[] { ':' }, 2))
					.Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase))
					.Select(pair => pair[1].Trim()).FirstOrDefault();
				string response;
				if (key == null) {
					response = "HTTP/1.1 400 Bad Request\r\nConnection: close\r\nContent-Length: 0\r\n\r\n";
				} else {
					string accept;
					using (var sha1 = SHA1.Create())
						accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + ACCEPT_GUID)));
					response = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n";
				}
				var bytes = Encoding.ASCII.GetBytes(response);
				Stream.Write(bytes, 0, bytes.Length);
				return key != null;
			}

			// Reads one whole message, joining continuation frames; control frames come alone.
			private byte[] ReadMessage(out byte opcode) {
				opcode = 0;
				using (var data = new MemoryStream()) {
					while (true) {
						var head = ReadExactly(2);
						var fin = (head[0] & 0x80) != 0;
						var op = (byte) (head[0] & 0x0f);
						long length = head[1] & 0x7f;
						if (length >= 126) {
							var extended = ReadExactly(length == 126 ? 2 : 8);
							length = 0;
							foreach (var b in extended)
								length = length << 8 | b;
						}
						var mask = (head[1] & 0x80) != 0 ? ReadExactly(4) : null;
						var bytes = ReadExactly((int) length);
						for (var i = 0; mask != null && i < bytes.Length; i++)
							bytes[i] ^= mask[i % 4];

						if (op >= OP_CLOSE) {
							opcode = op;
							return bytes;
						}
						if (op != OP_CONTINUATION)
							opcode = op;
						data.Write(bytes, 0, bytes.Length);
						if (fin)
							return data.ToArray();
					}
				}
			}

			private byte[] ReadExactly(int count) {
				var buffer = new byte[count];
				for (var read = 0; read < count; ) {
					var n = Stream.Read(buffer, read, count - read);
					if (n <= 0)
						throw new EndOfStreamException();
					read += n;
				}
				return buffer;
			}

			private void WriteFrame(byte opcode, byte[] payload) {
				var frame = new MemoryStream();
				frame.WriteByte((byte) (0x80 | opcode));
				if (payload.Length < 126) {
					frame.WriteByte((byte) payload.Length);
				} else if (payload.Length <= ushort.MaxValue) {
					frame.WriteByte(126);
					frame.WriteByte((byte) (payload.Length >> 8));
					frame.WriteByte((byte) payload.Length);
				} else {
					frame.WriteByte(127);
					for (var shift = 56; shift >= 0; shift -= 8)
						frame.WriteByte((byte) ((long) payload.Length >> shift));
				}
				frame.Write(payload, 0, payload.Length);
				lock (WriteLock)
					Stream.Write(frame.GetBuffer(), 0, (int) frame.Length);
			}
		}
	}
}
