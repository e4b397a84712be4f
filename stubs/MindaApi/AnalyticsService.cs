// Stand-in for the analytics service: appends each event it is given as a line to a log file.
using System;
using System.IO;
using DORVIREN.MINDASuite.Core.Services;

namespace MindaApi
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly string _logFile;

        public AnalyticsService(string logFile)
        {
            _logFile = logFile;
        }

        public void TrackEvent(string tag, string userId, string herdBpNumber, string action, string label)
        {
            lock (this)
                File.AppendAllText(_logFile, string.Format("{0:s} {1} user={2} herd={3} {4} {5}\n", DateTime.Now, tag, userId, herdBpNumber, action, label));
        }
    }
}
