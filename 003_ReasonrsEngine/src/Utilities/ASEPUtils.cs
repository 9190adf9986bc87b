using System.Collections.Generic;
using static Reason.rsEngine.StringLookup.Strings;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace Reason.rsEngine.Utilities
{
    /// <summary>
    /// The auto-start (ASEP) types that belong to each web browser, by the names the ASEP lookup
    /// takes; they are the lists the diagnostic scan reads under each browser. Edge has none.
    /// </summary>
    internal static class ASEPUtils
    {
        internal static Dictionary<WebBrowsers, List<string>> GetBrowserASEPs()
        {
            return new Dictionary<WebBrowsers, List<string>>
            {
                { WebBrowsers.InternetExplorer, new List<string> { Get(16928), Get(16996), Get(16968), Get(17028), Get(16944), Get(17092), Get(17062), Get(19438), Get(17954), Get(19416) } },
                { WebBrowsers.Firefox, new List<string> { Get(18558), Get(18596), Get(18526) } },
                { WebBrowsers.Chrome, new List<string> { Get(18436), Get(18484) } },
                { WebBrowsers.MicrosoftEdge, new List<string>() },
            };
        }
    }
}
