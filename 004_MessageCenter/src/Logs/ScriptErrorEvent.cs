using MessageCenter.Data;

namespace MessageCenter.Logs {
    internal sealed class ScriptErrorEvent : MessageEvent {
        internal ScriptErrorEvent(Message msg, string description, string origin, int lineNumber = 0) {
            // Create Ya Basic Event
            Initialize(msg);
            Status = "ScriptError";
            Tag2 = origin;

            // Set Error/"Line No: " Property
            if(!string.IsNullOrEmpty(description)) {
                if(lineNumber > 0)
                    Tag = ("L" + lineNumber + ": " + description);
                else
                    Tag = description;
            } else if(lineNumber > 0) {
                Tag = ("L" + lineNumber);
            }
        }
    }
}
