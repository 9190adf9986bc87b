/*
 * Protobuf contract carrying a required sequence number and a token string, exposing the sequence
 * through ISequenceMessage and type byte 12 through IMessage.
 */
using ProtoBuf;

namespace MessageCenter.Data
{
    [ProtoContract]
    internal sealed class Registration : IMessage, ISequenceMessage
    {
        private uint sequence;
        private string token;

        [ProtoMember(1, IsRequired = true)]
        public uint Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        [ProtoMember(2, IsRequired = true)]
        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        /// <summary>
        /// Runs before writing and after reading, so a null or empty Token is rejected in both
        /// directions; Sequence is not checked, so 0 passes.
        /// </summary>
        [ProtoBeforeSerialization]
        [ProtoAfterDeserialization]
        internal void Sentinel()
        {
            if (string.IsNullOrEmpty(Token))
            {
                throw new ProtoInvalidMemberException("Token is missing");
            }
        }

        uint ISequenceMessage.GetSequence()
        {
            return Sequence;
        }

        byte IMessage.GetTypePrefix()
        {
            return 12;
        }
    }
}
