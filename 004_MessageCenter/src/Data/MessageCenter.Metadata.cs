/*
 * Defines the protobuf contracts for the wire protocol: the subscribe request and its rejection,
 * application and user identity, subscription frames, and the displayable message with its
 * campaign and constraints. Each top-level frame type returns a one-byte type prefix through
 * IMessage, which the encoder writes ahead of the body. Validate hooks run both before
 * serialization and after deserialization, and throw ProtoInvalidMemberException when a required
 * value is empty. The public constructors of Application and User run the same checks and rethrow
 * them as ArgumentException.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace MessageCenter.Data {
	internal sealed class Metadata {
		/// <summary>
		/// Builds the protobuf-net serializer for each contract type ahead of first use; nested
		/// Subscription types are listed separately because each is its own contract.
		/// </summary>
		public static void Initialize() {
			Serializer.PrepareSerializer<Subscribe>();
			Serializer.PrepareSerializer<SubscribeNak>();
			Serializer.PrepareSerializer<Application>();
			Serializer.PrepareSerializer<User>();
			Serializer.PrepareSerializer<Subscription>();
			Serializer.PrepareSerializer<Subscription.Readable>();
			Serializer.PrepareSerializer<Subscription.ReadableState>();
			Serializer.PrepareSerializer<Subscription.Read>();
			Serializer.PrepareSerializer<Subscription.Message>();
			Serializer.PrepareSerializer<Subscription.Ack>();
			Serializer.PrepareSerializer<Subscription.End>();
			Serializer.PrepareSerializer<Message>();
			Serializer.PrepareSerializer<Constraint>();
			Serializer.PrepareSerializer<Campaign>();
			Serializer.PrepareSerializer<CampaignVariant>();
		}
	}

	/// <summary>
	/// Raised by the Validate hooks; the public constructors turn it into ArgumentException.
	/// </summary>
	[Serializable]
	internal sealed class ProtoInvalidMemberException : Exception {
		public ProtoInvalidMemberException(string message) : base(message) {}
	}

	[ProtoContract]
	internal sealed class Subscribe : IMessage {
		/// <summary>
		/// Written as the first byte of the encoded frame by Encoder.Encode, ahead of the protobuf
		/// body.
		/// </summary>
		internal const byte PREFIX = 1;
		byte IMessage.GetTypePrefix() { return Subscribe.PREFIX; }

		[ProtoMember(1, IsRequired = true)]
		public uint Seq { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public uint SubscriptionID { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public Application Application { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public User User { get; set; }

		/// <summary>
		/// Because this runs on both send and receive, a Subscribe without Application or User can
		/// neither go out nor be accepted.
		/// </summary>
		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (Application == null) throw new ProtoInvalidMemberException("Subscribe.Application is required");
			if (User == null) throw new ProtoInvalidMemberException("Subscribe.User is required");
		}
	}

	[ProtoContract]
	internal sealed class SubscribeNak : IMessage, ISequenceMessage {
		internal const byte PREFIX = 2;
		byte IMessage.GetTypePrefix() { return SubscribeNak.PREFIX; }
		uint ISequenceMessage.GetSequence() { return Seq; }

		/// <summary>
		/// Codes 3 and 4 are not defined, so the wire values are not contiguous; when Code is
		/// absent, the property keeps its default of 0, which is UNKNOWN.
		/// </summary>
		public enum NakCode {
			[ProtoEnum] UNKNOWN = 0,
			[ProtoEnum] TOO_MANY_ATTEMPTS = 1,
			[ProtoEnum] UNAVAILABLE = 2,
			[ProtoEnum] INVALID_SUBSCRIBE = 5,
			[ProtoEnum] NOT_AUTHORIZED = 6,
		}

		[ProtoMember(1, IsRequired = true)]
		public uint Seq { get; set; }
		
		[ProtoMember(2, IsRequired = false)]
		public NakCode Code { get; set; }
		
		[ProtoMember(3, IsRequired = false)]
		public string Reason { get; set; }
	}

	[ProtoContract]
	public sealed class Application {
		[ProtoMember(1, IsRequired = true)]
		public string Product { get; internal set; }

		[ProtoMember(2, IsRequired = true)]
		public string Version { get; internal set; }

		[ProtoMember(3, IsRequired = true)]
		public string Key { get; internal set; }

		/// <summary>
		/// Values are checked at once, so a bad argument fails at construction; for example, a key
		/// of "" throws ArgumentException("Application.Key is required").
		/// </summary>
		public Application(string product, string version, string key) {
			Product = product;
			Version = version;
			Key = key;
			try {
				Validate();
			} catch (ProtoInvalidMemberException e) {
				throw new ArgumentException(e.Message);
			}
		}
		
		/// <summary>
		/// Parameterless constructor for deserialization; the checks then run in the
		/// after-deserialization hook instead.
		/// </summary>
		internal Application() {}

		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(Product)) throw new ProtoInvalidMemberException("Application.Product is required");
			if (string.IsNullOrEmpty(Version)) throw new ProtoInvalidMemberException("Application.Version is required");
			if (string.IsNullOrEmpty(Key)) throw new ProtoInvalidMemberException("Application.Key is required");
		}
	}

	[ProtoContract]
	public sealed class User {
		[ProtoMember(1, IsRequired = true)]
		public string ID { get; internal set; }

		/// <summary>
		/// Language and OSVersion carry no ProtoMember, so they are never serialized and are
		/// checked only by the public constructor.
		/// </summary>
		public string Language { get; internal set; }

		public string OSVersion { get; internal set; }

		/// <summary>
		/// Checks run in order: ID through Validate, then Language, then OSVersion, then the casing
		/// of pt-BR. For example, "PT-BR" lowercases to "pt-br" but is not "pt-BR", so it is
		/// rejected; "en-us" skips the casing test.
		/// </summary>
		public User(string id, string language, string osVersion) {
			ID = id;
			Language = language;
			OSVersion = osVersion;
			
			try {
				Validate();
			} catch (ProtoInvalidMemberException e) {
				throw new ArgumentException(e.Message);
			}
			
			if (string.IsNullOrEmpty(Language))
				throw new ArgumentException("User.Language is required");
			
			if (string.IsNullOrEmpty(OSVersion))
				throw new ArgumentException("User.OSVersion is required");
			
			// The language is a case-sensitive BCP 47 tag, so a wrongly
			// cased Brazilian Portuguese tag (e.g. pt-br) is rejected.
			
			if (Language.ToLower() == "pt-br" && Language != "pt-BR")
				throw new ArgumentException("User.Language is a case-sensitive BCP 47 tag. Expected 'pt-BR'");
		}

		/// <summary>
		/// A User built by deserialization never has Language or OSVersion set, since neither is on
		/// the wire.
		/// </summary>
		internal User() {}

		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(ID)) throw new ProtoInvalidMemberException("User.ID is required");
		}
	}

	[ProtoContract]
	internal sealed class Message : IMessage {
		/// <summary>
		/// Subscription.Message.Validate requires its Body to start with this byte.
		/// </summary>
		internal const byte PREFIX = 30;
		byte IMessage.GetTypePrefix() { return Message.PREFIX; }

		[ProtoMember(1, IsRequired = true)]
		internal string Template { get; set; }

		[ProtoMember(2, IsRequired = false)]
		internal bool NoEscape { get; set; }

		[ProtoMember(3, IsRequired = false)]
		internal Campaign Campaign { get; set; }

		[ProtoMember(4, IsRequired = false)]
		internal Constraint[] Constraints { get; set; }
		
		/// <summary>
		/// _TxID is created lazily under this lock, so concurrent first reads of TxID get the same
		/// GUID string.
		/// </summary>
		private readonly object _TxIDLock = new Object();
		private String _TxID;
		
		/// <summary>
		/// TxID is not a ProtoMember, so every deserialized instance gets its own new GUID on first
		/// read.
		/// </summary>
		internal String TxID {
			get { lock (_TxIDLock) {
				if (_TxID == null)
					_TxID = Guid.NewGuid().ToString();
				return _TxID;
			}}
		}

		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(Template)) throw new ProtoInvalidMemberException("Message.Template is required");
		}
	}
	
	[ProtoContract]
	internal sealed class Constraint {
		internal enum OperatorEnum {
			[ProtoEnum] UNKNOWN = 0,
			[ProtoEnum] GT = 1,
			[ProtoEnum] GTE = 2,
			[ProtoEnum] LT = 3,
			[ProtoEnum] LTE = 4,
			[ProtoEnum] EQ = 5,
			[ProtoEnum] NEQ = 6,
			[ProtoEnum] EXISTS = 7,
		}
		
		internal enum TypeEnum {
			[ProtoEnum] UNKNOWN = 0,
			[ProtoEnum] FLOAT = 1,
			[ProtoEnum] STRING = 2,
			[ProtoEnum] BOOL = 3,
		}

		[ProtoMember(1, IsRequired = true)]
		internal string Key { get; set; }

		[ProtoMember(2, IsRequired = true)]
		internal OperatorEnum Operator { get; set; }
		
		[ProtoMember(3, IsRequired = true)]
		internal TypeEnum Type { get; set; }

		[ProtoMember(4, IsRequired = false)]
		internal float FloatValue { get; set; }

		/// <summary>
		/// StringValue starts as "" and Validate turns null back into "", so after validation it is
		/// never null.
		/// </summary>
		[ProtoMember(5, IsRequired = false)]
		internal string StringValue { get; set; } = "";

		[ProtoMember(6, IsRequired = false)]
		internal bool BoolValue { get; set; }
		
		override public string ToString() {
			return "Constraint(" + ToExpression() + ")";
		}
		
		/// <summary>
		/// Builds "type key operator value" in lowercase. For example, FLOAT, "age", GTE and 18
		/// give "float age gte 18". EXISTS stops before the value, an empty Key shows as "?", and
		/// an UNKNOWN type appends "?" with no space. Any exception returns "?".
		/// </summary>
		public string ToExpression() {
			try {
				var lhs = Type.ToString().ToLower() + " " + (string.IsNullOrEmpty(Key) ? "?" : Key);
				var op = Operator.ToString().ToLower();
				var expr = lhs + " " + op;
				if (Operator == OperatorEnum.EXISTS)
					return expr;
				if (Type == TypeEnum.FLOAT)
					return expr + " " + FloatValue.ToString();
				if (Type == TypeEnum.STRING)
					return expr + " " + StringLiteral(StringValue);
				if (Type == TypeEnum.BOOL)
					return expr + " " + (BoolValue ? "true" : "false");
				return expr + "?";
			} catch (Exception) {
				return "?";
			}
		}
		
		/// <summary>
		/// A null string shows as the bare word null; anything else is wrapped in double quotes.
		/// </summary>
		private string StringLiteral(string str) {
			return ((str != null) ? "\"" + str + "\"" : "null");
		}

		/// <summary>
		/// Key, Operator and Type are checked in that order, so the first missing one names the
		/// error.
		/// </summary>
		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(Key)) throw new ProtoInvalidMemberException("Constraint.Key is required");
			if (Operator == OperatorEnum.UNKNOWN) throw new ProtoInvalidMemberException("Constraint.Operator is required");
			if (Type == TypeEnum.UNKNOWN) throw new ProtoInvalidMemberException("Constraint.Type is required");
			if (StringValue == null) StringValue = "";
		}
	}

	/// <summary>
	/// Campaign ID is required, while Variant may be absent.
	/// </summary>
	[ProtoContract]
	internal sealed class Campaign {
		[ProtoMember(1, IsRequired = true)]
		public string ID { get; set; }

		[ProtoMember(2, IsRequired = false)]
		public CampaignVariant Variant { get; set; }
		
		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(ID)) throw new ProtoInvalidMemberException("Campaign.ID is required");
		}
	}

	/// <summary>
	/// Variant ID is required, while Language may be absent.
	/// </summary>
	[ProtoContract]
	internal sealed class CampaignVariant {
		[ProtoMember(1, IsRequired = true)]
		public string ID { get; set; }

		[ProtoMember(2, IsRequired = false)]
		public string Language { get; set; }
		
		[ProtoBeforeSerialization, ProtoAfterDeserialization]
		internal void Validate() {
			if (string.IsNullOrEmpty(ID)) throw new ProtoInvalidMemberException("CampaignVariant.ID is required");
		}
	}

	/*
	 * Subscription messages. Note that this is mostly protocol stuff --
	 * the right semantic abstraction for a queue is in the
	 * MessageCenter.Subscription class.
	 */
	[ProtoContract]
	internal sealed class Subscription : IMessage, ISequenceMessage {
		internal const byte PREFIX = 3;
		byte IMessage.GetTypePrefix() { return Subscription.PREFIX; }
		uint ISequenceMessage.GetSequence() { return Seq; }

		/// <summary>
		/// Frame carrying a subscription ID and an optional ReadableState.
		/// </summary>
		[ProtoContract]
		internal sealed class Readable : IMessage {
			internal const byte PREFIX = 20;
			byte IMessage.GetTypePrefix() { return Subscription.Readable.PREFIX; }

			[ProtoMember(1, IsRequired = true)]
			public uint SubscriptionID { get; set; }

			// If there are no backlog of messages to be read, this will be null.
			[ProtoMember(2, IsRequired = false)]
			public ReadableState State { get; set; }
		}

		[ProtoMember(1, IsRequired = true)]
		public uint Seq { get; set; }

		// If there are no backlog of messages to be read, there's no state associated.
		[ProtoMember(2, IsRequired = false)]
		public ReadableState State { get; set; }

		/// <summary>
		/// One flag for each priority level.
		/// </summary>
		[ProtoContract]
		internal sealed class ReadableState {
			[ProtoMember(1, IsRequired = true)]
			public bool HighPriority { get; set; }

			[ProtoMember(2, IsRequired = true)]
			public bool NormalPriority { get; set; }
		}

		[ProtoContract]
		internal sealed class Read : IMessage {
			internal const byte PREFIX = 21;
			byte IMessage.GetTypePrefix() { return Subscription.Read.PREFIX; }

			[ProtoMember(1, IsRequired = true)]
			public uint SubscriptionID { get; set; }

			[ProtoMember(2, IsRequired = true)]
			public uint Solicited { get; set; }
		}
		
		/// <summary>
		/// Body holds a complete encoded Data.Message, including its own prefix byte, which the
		/// encoder hashes and then decodes.
		/// </summary>
		[ProtoContract]
		internal sealed class Message : IMessage {
			internal const byte PREFIX = 22;
			byte IMessage.GetTypePrefix() { return Subscription.Message.PREFIX; }

			[ProtoMember(1, IsRequired = true)]
			public uint SubscriptionID { get; set; }
			
			[ProtoMember(2, IsRequired = true)]
			public byte[] Body { get; set; }

			[ProtoMember(3, IsRequired = false)]
			public bool HighPriority {get; set; }

			/// <summary>
			/// Rejects a null or empty Body and any body whose first byte is not
			/// Data.Message.PREFIX (30), so Encoder.Decode can safely skip that byte.
			/// </summary>
			[ProtoBeforeSerialization, ProtoAfterDeserialization]
			internal void Validate() {
				if (Body == null || Body.Length == 0) throw new ProtoInvalidMemberException("Subscription.Message.Body is required");
				if (Body.Length < 1) throw new ProtoInvalidMemberException("Subscription.Message.Body requires a prefix");
				if (Body[0] != Data.Message.PREFIX) throw new ProtoInvalidMemberException("Subscription.Message.Body has unsupported type prefix");
			}
		}
		
		/// <summary>
		/// Carries a subscription ID and a Hash, which must be non-empty.
		/// </summary>
		[ProtoContract]
		internal sealed class Ack : IMessage {
			internal const byte PREFIX = 23;
			byte IMessage.GetTypePrefix() { return Subscription.Ack.PREFIX; }

			[ProtoMember(1, IsRequired = true)]
			public uint SubscriptionID { get; set; }
			
			[ProtoMember(2, IsRequired = true)]
			public string Hash { get; set; }

			[ProtoBeforeSerialization, ProtoAfterDeserialization]
			internal void Validate() {
				if (string.IsNullOrEmpty(Hash)) throw new ProtoInvalidMemberException("Subscription.Ack.Hash is required");
			}
		}

		/// <summary>
		/// Carries a subscription ID and an optional ReadableState.
		/// </summary>
		[ProtoContract]
		internal sealed class End : IMessage {
			internal const byte PREFIX = 24;
			byte IMessage.GetTypePrefix() { return Subscription.End.PREFIX; }

			[ProtoMember(1, IsRequired = true)]
			public uint SubscriptionID { get; set; }

			[ProtoMember(2, IsRequired = false)]
			public ReadableState State { get; set; }
		}
	}
}
