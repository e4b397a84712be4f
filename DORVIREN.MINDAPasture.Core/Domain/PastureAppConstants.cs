/*
 * App-wide constants: a log tag and the intent-extra key for paddock IDs.
 */
namespace DORVIREN.MINDAPasture.Core.Domain
{
    public static class PastureAppConstants
    {
        public const string TAG = "Pasture";
        public const string PADDOCK_ID = "PADDOCK_ID";
    }
}
