using System;

namespace DORVIREN.MINDASuite.Core.Domain
{
    public static class AppConstants
    {
        /// <summary>
        /// Prefix for log tags, and the first argument of every analytics event.
        /// </summary>
        public const string TAG = "MINDA";

        // Addresses of the MINDA web API and web site: the settings MINDA_API_URL and MINDA_WEB_URL, else this machine.
        public static readonly string MINDA_API_URL = Environment.GetEnvironmentVariable("MINDA_API_URL") ?? "http://127.0.0.1:5080";
        /// <summary>
        /// Read once when the type is first used. Changing the variable afterwards has no effect.
        /// </summary>
        public static readonly string MINDA_WEB_URL = Environment.GetEnvironmentVariable("MINDA_WEB_URL") ?? "http://127.0.0.1:5080/";
    }
}
