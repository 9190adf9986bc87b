/*
 * Records that a message was shown, with status "Shown".
 */
using MessageCenter.Data;

namespace MessageCenter.Logs {
    internal sealed class ShowMessageEvent : MessageEvent {
        internal ShowMessageEvent(Message msg) {
            Initialize(msg);
            Status = "Shown";
        }
    }
}
