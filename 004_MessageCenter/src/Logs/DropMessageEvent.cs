/*
 * Records a dropped message, keeping the error type, error text and origin in Type, Tag and Tag2.
 */
using MessageCenter.Data;
using MessageCenter.Util;
using System;

namespace MessageCenter.Logs {
    internal sealed class DropMessageEvent : MessageEvent {
        internal DropMessageEvent(Message msg, string type, string message, string origin) {
            Initialize(msg);
            Status = "Drop";
            Type = type;
            Tag = message;
            Tag2 = origin;
        }

        /// <summary>
        /// For subject exceptions the origin slot receives the exception's subject as given by
        /// ExceptionSerializer.
        /// </summary>
        internal DropMessageEvent(Message msg, AbstractSubjectException e) : this(msg,
            ExceptionSerializer.GetType(e), ExceptionSerializer.GetMessage(e), ExceptionSerializer.GetSubject(e)) { }

        /// <summary>
        /// Other exceptions supply their full string form as the text, and the caller's origin is
        /// kept.
        /// </summary>
        internal DropMessageEvent(Message msg, Exception e, string origin) : this(msg,
            ExceptionSerializer.GetType(e), ExceptionSerializer.ToString(e), origin) { }
    }
}
