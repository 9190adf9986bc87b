/*
 * Builds an error report from an exception and its origin, optionally tagged with a message's
 * transaction, campaign and variant identifiers.
 */
using MessageCenter.Data;
using MessageCenter.Util;
using System;
using System.Diagnostics;

namespace MessageCenter.Logs {
    internal class ErrorEvent : AbstractDebugEvent {
        public ErrorEvent(Exception e, string origin) {
            Message = ExceptionSerializer.ToString(e);
            Origin = origin;
        }
        public ErrorEvent(Message msg, Exception e, string origin) {
            Message = ExceptionSerializer.ToString(e);
            Origin = origin;

            // Null-conditional access leaves identifiers null when the message or its campaign is
            // missing; any other failure while reading them is traced and the report is still
            // kept.
            try {
                TxID                 = msg?.TxID;
                CampaignID           = msg?.Campaign?.ID;
                VariantID            = msg?.Campaign?.Variant?.ID;
            } catch(Exception err) {
                Trace.WriteLine("[ErrorEvent#ErrorEvent] " + err);
            }
        }
    }
}
