/*
 * Frames protocol messages as one type-prefix byte followed by a protobuf body, and routes
 * received frames by that byte to IConsumer callbacks. Encode writes the prefix and then
 * serializes. Decode skips the first byte. For Subscription.Message frames, Receive hashes the
 * inner body and decodes it again as a Message before handing it on.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MessageCenter.Data;
using ProtoBuf;

namespace MessageCenter {
	internal sealed class Encoder {
		public static byte[] Encode(IMessage msg, string debugHint) {
			using (var outputStream = new MemoryStream()) {
				outputStream.WriteByte(msg.GetTypePrefix());
				Serializer.Serialize(outputStream, msg);
				return outputStream.ToArray();
			}
		}

		public static T Decode<T>(byte[] msg, string debugHint) where T : IMessage {
			// The stream starts at index 1, past the prefix; protobuf parse errors become
			// MalformedMessageException.
			using (var inputStream = new MemoryStream(msg, 1, msg.Length-1 /* skip prefix */)) {
				try {
					return Serializer.Deserialize<T>(inputStream);
				} catch (ProtoException pe) {
					throw new MalformedMessageException(pe.Message, pe);
				}
			}
		}

		public static void Receive(byte[] msg, IConsumer consumer) {
			// Prefixes without a case, including Subscribe, Read and Ack, throw
			// UnsupportedTypeException.
			var type = msg[0];
			switch (type) {
				// Protocol <-> Client
				case Data.Subscription.PREFIX:
					consumer.ReceiveSubscription(Decode<Data.Subscription>(msg, "Subscription"));
					break;
				case SubscribeNak.PREFIX:
					consumer.ReceiveSubscribeNak(Decode<SubscribeNak>(msg, "SubscribeNak"));
					break;
				
				// Client <-> Subscription
				case Data.Subscription.Readable.PREFIX: {
					var builtin = Decode<Data.Subscription.Readable>(msg, "Subscription.Readable");
					consumer.ReceiveSubscriptionReadable(builtin.SubscriptionID, builtin.State);
					break; 
				}
				case Data.Subscription.Message.PREFIX: {
					/*
					 * Subscription.Message contained serialized in a
					 * Subscription.Message.Body is identical to a
					 * Message. This nested encoding is necessary to
					 * associate an MD5 to a Subscription.Message instance,
					 * as the queue eats up the input and discards it
					 * internally.
					 */
					var builtin = Decode<Data.Subscription.Message>(msg, "Subscription.Message");
					// The MD5 is taken over the whole Body, prefix byte included, and before the
					// inner decode, so it is computed even for a body that then fails to parse.
					string hash;
					try {
						using (var md5 = MD5.Create()) {
							hash = HexEncode(md5.ComputeHash(builtin.Body));
						}
					} catch (Exception e) {
						throw new MD5Exception(
							"Could not compute Subscription.Message hash",
							e
						);
					}
					var m = Decode<Data.Message>(builtin.Body, "Message");
					consumer.ReceiveSubscriptionMessage(builtin.SubscriptionID, m, builtin.HighPriority, hash);
					break;
				}
				case Data.Subscription.End.PREFIX: {
					var builtin = Decode<Data.Subscription.End>(msg, "Subscription.End");
					consumer.ReceiveSubscriptionEnd(builtin.SubscriptionID, builtin.State);
					break;
				}
				default:
					throw new UnsupportedTypeException();
			}
		}

		/// <summary>
		/// Writes two lowercase hex digits per byte; for example, {0x0A, 0xFF} becomes "0aff".
		/// </summary>
		internal static string HexEncode(byte[] bytes) {
			var builder = new StringBuilder();
			foreach (byte b in bytes) {
				builder.Append(b.ToString("x2"));
			}
			return builder.ToString();
		}
	}

	[Serializable]
	internal sealed class UnsupportedTypeException : Exception {}
}
