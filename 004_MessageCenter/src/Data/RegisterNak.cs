/*
 * Protobuf contract for a negative registration reply: a required sequence plus an optional enum
 * code and free-text reason, exposing its sequence through ISequenceMessage and the type byte 11
 * through IMessage.
 */
using ProtoBuf;

namespace MessageCenter.Data
{
    [ProtoContract]
    internal sealed class RegisterNak : IMessage, ISequenceMessage
    {
        /// <summary>
        /// No explicit values are given, so members take 0 to 3 in declaration order, and UNKNOWN,
        /// as 0, is the C# default of an unset Code.
        /// </summary>
        public enum NakCode
        {
            [ProtoEnum]
            UNKNOWN,
            [ProtoEnum]
            TOO_MANY_ATTEMPTS,
            [ProtoEnum]
            UNAVAILABLE,
            [ProtoEnum]
            INVALID_REGISTRATION
        }

        private uint sequence;
        private NakCode code;
        private string reason;

        [ProtoMember(1, IsRequired = true)]
        public uint Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        /// <summary>
        /// Optional, and no sentinel checks it, so a message may omit Code and Reason and Reason
        /// can then stay null.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public NakCode Code
        {
            get { return code; }
            set { code = value; }
        }

        [ProtoMember(3, IsRequired = false)]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        uint ISequenceMessage.GetSequence()
        {
            return Sequence;
        }

        byte IMessage.GetTypePrefix()
        {
            return 11;
        }
    }
}
