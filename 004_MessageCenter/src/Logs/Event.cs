/*
 * Base for tracking events that serialize to one flat JSON object. Settings in the nested Defaults
 * struct are copied into read-only fields at construction, subclasses fill the event and
 * transaction fields in their constructors, and ToString writes both groups with each value capped
 * at 200 characters. Each instance also gets its own log ID and UTC timestamp.
 */
using MessageCenter.Util;
using System;
using System.Text;

namespace MessageCenter.Logs {
    internal abstract class Event {
        /// <summary>
        /// Events copy these only at construction, so values assigned later reach only events
        /// created afterwards, and unset ones stay null and are omitted from the JSON.
        /// </summary>
        internal struct Defaults {
            internal static string RUserID;
            internal static string Product;
            internal static string Version;
            internal static string AppVersion;
            internal static string Eventversion;
            internal static string OSVersion;
            internal static string Component;
            internal static string Language;
        }

        /// <summary>
        /// Filled by subclass constructors; a field left null or empty is omitted from the output
        /// entirely.
        /// </summary>
        internal string Eventname;
        internal string Status;
        internal string Type;
        internal string Tag;
        internal string Tag2;
        internal string TxID;
        internal string CampaignID;
        internal string VariantID;
        internal string VariantLanguage;

        // Immutable
        internal readonly string RUserID      = Defaults.RUserID;
        internal readonly string Product      = Defaults.Product;
        internal readonly string Version      = Defaults.Version;
        internal readonly string AppVersion   = Defaults.AppVersion;
        internal readonly string Eventversion = Defaults.Eventversion;
        internal readonly string OSVersion    = Defaults.OSVersion;
        internal readonly string Component    = Defaults.Component;
        internal readonly string Language     = Defaults.Language;
        /// <summary>
        /// A fresh GUID per instance, so two events with identical content still get distinct IDs.
        /// </summary>
        internal readonly string EventLogID   = Guid.NewGuid().ToString();
        /// <summary>
        /// Captured at construction and converted to UTC, so the epoch conversion in ToString,
        /// which subtracts a UTC epoch, yields true Unix seconds.
        /// </summary>
        internal readonly DateTime Datetime   = DateTime.Now.ToUniversalTime();

        public sealed override string ToString() {
            StringBuilder json = new StringBuilder("");
            json.Append("{");

            // Auxillary Properties
            StringUtils.AppendJSONKeyValue(json, "RUserID"           , RUserID                                    , 200);
            StringUtils.AppendJSONKeyValue(json, "Product"           , Product                                    , 200);
            StringUtils.AppendJSONKeyValue(json, "Version"           , Version                                    , 200);
            StringUtils.AppendJSONKeyValue(json, "hostapp_version"   , AppVersion                                 , 200);
            StringUtils.AppendJSONKeyValue(json, "Eventversion"      , Eventversion                               , 200);
            StringUtils.AppendJSONKeyValue(json, "OSVersion"         , OSVersion                                  , 200);
            StringUtils.AppendJSONKeyValue(json, "component"         , Component                                  , 200);
            StringUtils.AppendJSONKeyValue(json, "language"          , Language                                   , 200);
            StringUtils.AppendJSONKeyValue(json, "EventLogID"        , EventLogID                                 , 200);
            // Sent as whole Unix seconds in decimal text; for example one minute after the epoch
            // gives "60".
            StringUtils.AppendJSONKeyValue(json, "Datetime"          , StringUtils.ToEPOCHTimeTime(Datetime).ToString(), 200);
            // Event Properties
            StringUtils.AppendJSONKeyValue(json, "Eventname"         , Eventname                                  , 200);
            StringUtils.AppendJSONKeyValue(json, "Status"            , Status                                     , 200);
            StringUtils.AppendJSONKeyValue(json, "Type"              , Type                                       , 200);
            StringUtils.AppendJSONKeyValue(json, "Tag"               , Tag                                        , 200);
            StringUtils.AppendJSONKeyValue(json, "Tag2"              , Tag2                                       , 200);
            // Transaction Properties
            StringUtils.AppendJSONKeyValue(json, "txid"              , TxID                                       , 200);
            // The key here is "campaign", unlike the "campaign_id" key written by
            // AbstractDebugEvent.
            StringUtils.AppendJSONKeyValue(json, "campaign"          , CampaignID                                 , 200);
            StringUtils.AppendJSONKeyValue(json, "variant_id"        , VariantID                                  , 200);
            StringUtils.AppendJSONKeyValue(json, "variant_language"  , VariantLanguage                            , 200);

            // Strip the trailing comma
            json.Length -= (json.Length > 1) ? 1 : 0;
            // With no pairs written the builder held only "{", so nothing was stripped and the
            // result is "{}".
            json.Append("}");

            return json.ToString();
        }
    }
}
