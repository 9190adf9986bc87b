/*
 * Records a message being closed, storing the close reason's enum name, for example "Escape", as
 * the event type.
 */
using MessageCenter.Data;

namespace MessageCenter.Logs {
    internal sealed class CloseMessageEvent : MessageEvent {
        internal CloseMessageEvent(Message msg, Reason reason) {
            Initialize(msg);
            Status = "Closed";
            Type = reason.ToString();
        }
        internal enum Reason {
            Fulfill = 1, Decline, Escape, AltF4
        }
    }
}
