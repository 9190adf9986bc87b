/*
 * Holds diagnostic fields for an error report and serializes them to a flat JSON object through
 * StringUtils. Version and OSVersion are copied from Event.Defaults when the instance is
 * constructed.
 */
using MessageCenter.Util;
using System.Text;

namespace MessageCenter.Logs {

    internal abstract class AbstractDebugEvent {
        internal string Message;
        internal string Origin;

        internal string TxID;
        internal string CampaignID;
        internal string VariantID;

        internal readonly string Version    = Event.Defaults.Version;
        internal readonly string OSVersion  = Event.Defaults.OSVersion;

        public sealed override string ToString() {
            // Message is written with limit 0, which Trim treats as no limit; every other value is
            // cut to 1000 characters, and null or empty values are left out.
            StringBuilder json = new StringBuilder("");
            json.Append("{");

            // Auxillary Properties
            StringUtils.AppendJSONKeyValue(json, "message"    , Message       , 0);
            StringUtils.AppendJSONKeyValue(json, "origin"     , Origin        , 1000);
            StringUtils.AppendJSONKeyValue(json, "version"    , Version       , 1000);
            StringUtils.AppendJSONKeyValue(json, "osversion"  , OSVersion     , 1000);

            // Transaction Properties
            StringUtils.AppendJSONKeyValue(json, "txid"       , TxID          , 1000);
            StringUtils.AppendJSONKeyValue(json, "campaign_id", CampaignID    , 1000);
            StringUtils.AppendJSONKeyValue(json, "variant_id" , VariantID     , 1000);

            // Drops the comma after the last pair; when nothing was appended only "{" remains, so
            // the result is "{}".
            json.Length -= (json.Length > 1) ? 1 : 0;
            json.Append("}");
            return json.ToString();
        }
    }
}
