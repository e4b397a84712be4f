/*
 * Event data for a paddock load: whether paddocks loaded, whether an error occurred, and whether
 * it ran as a background sync. All three are fixed at construction.
 */
using System;

namespace DORVIREN.MINDAPasture.Core.Events
{
    public class PaddocksLoadedEventArgs : EventArgs
    {
        public bool PaddocksLoaded { get; private set; }
        public bool Error { get; private set; }
        public bool BackgroundSync { get; private set; }

        public PaddocksLoadedEventArgs(bool paddocksLoaded, bool error, bool backgroundSync)
        {
            PaddocksLoaded = paddocksLoaded;
            Error = error;
            BackgroundSync = backgroundSync;
        }
    }
}
