/*
 * Records a user action for analytics, with user and herd.
 */
namespace DORVIREN.MINDASuite.Core.Services
{
    public interface IAnalyticsService
    {
        void TrackEvent(string tag, string userId, string herdBpNumber, string action, string label);
    }
}
