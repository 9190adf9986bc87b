/*
 * Base for per-message events; subclasses call Initialize first to set the event name and copy the
 * message's transaction, campaign and variant details, with the variant language lowercased.
 */
using MessageCenter.Data;
using System;
using System.Diagnostics;

namespace MessageCenter.Logs {
    internal abstract class MessageEvent : Event {
        protected void Initialize(Message msg) {
            Eventname = "Message";
            try {
                TxID                 = msg?.TxID;
                CampaignID           = msg?.Campaign?.ID;
                VariantID            = msg?.Campaign?.Variant?.ID;
                VariantLanguage      = msg?.Campaign?.Variant?.Language?.ToLower();
            } catch(Exception e) {
                Trace.WriteLine("[MessageEvent#MessageEvent] " + e.ToString());
            }
        }
    }
}
