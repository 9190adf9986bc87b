/*
 * Protobuf contract for a register message that carries a required sequence number, application
 * and user. A validation hook rejects a missing application or user when the message is written
 * and when it is read.
 */
using ProtoBuf;

namespace MessageCenter.Data
{
    [ProtoContract]
    internal sealed class Register : IMessage
    {
        private uint sequence;
        private Application application;
        private User user;

        [ProtoMember(1, IsRequired = true)]
        public uint Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        [ProtoMember(2, IsRequired = true)]
        public Application Application
        {
            get { return application; }
            set { application = value; }
        }

        [ProtoMember(3, IsRequired = true)]
        public User User
        {
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// Bound to both serialization hooks, so an instance lacking Application or User can
        /// neither be written nor survive being read. Application is checked first, so when both
        /// are null the error names Application.
        /// </summary>
        [ProtoBeforeSerialization]
        [ProtoAfterDeserialization]
        internal void Sentinel()
        {
            if (Application == null)
            {
                throw new ProtoInvalidMemberException("Application is missing");
            }
            else if (User == null)
            {
                throw new ProtoInvalidMemberException("User is missing");
            }
        }

        /// <summary>
        /// Returns the fixed byte 10 through IMessage; RegisterNak and Registration return 11 and
        /// 12.
        /// </summary>
        byte IMessage.GetTypePrefix()
        {
            return 10;
        }
    }
}
