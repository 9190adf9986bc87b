/*
 * Records a closed connection, storing the numeric close code as the type and the optional reason
 * as the tag.
 */
namespace MessageCenter.Logs {
    internal sealed class ConnectionCloseEvent : Event {
        internal ConnectionCloseEvent(ushort code, string reason = null) {
            Eventname = "connection";
            Status = "closed";
            Type = code.ToString();
            Tag = reason;
        }
    }
}
