/*
 * Records that a message started, with status "Start".
 */
using MessageCenter.Data;

namespace MessageCenter.Logs {
    internal sealed class StartMessageEvent : MessageEvent {
        internal StartMessageEvent(Message msg) {
            Initialize(msg);
            Status = "Start";
        }
    }
}
