/*
 * Records an action taken on a message; its arguments are joined with commas, so {"a","b"} becomes
 * "a,b".
 */
using MessageCenter.Data;

namespace MessageCenter.Logs {
    internal sealed class MessageActionEvent : MessageEvent {
        internal MessageActionEvent(Message msg, string action, string[] args) {
            Initialize(msg);
            Status = "Action";
            Tag = action;
            Tag2 = args == null ? null : string.Join(",", args);
        }
    }
}
