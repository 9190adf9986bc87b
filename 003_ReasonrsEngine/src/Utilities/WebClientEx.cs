using System;
using System.Net;

namespace Reason.rsEngine.Utilities
{
    /// <summary>A WebClient whose requests time out after Timeout milliseconds.</summary>
    public class WebClientEx : WebClient
    {
        public int Timeout { get; set; } = 30000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = Timeout;
            }
            return request;
        }
    }
}
