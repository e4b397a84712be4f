/*
 * Outcome of loading paddocks: failure, an empty load, or success.
 */
namespace DORVIREN.MINDAPasture.Core.Events
{
    public enum PaddocksLoadResult
    {
        Error,
        NoPaddocksLoaded,
        Success
    }
}
