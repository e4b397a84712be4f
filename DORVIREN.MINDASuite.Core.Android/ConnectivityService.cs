/*
 * Reports whether the device is online by asking the system's connectivity manager for the active
 * network on every read; no active network counts as offline.
 */
using Android.Content;
using Android.Net;

namespace DORVIREN.MINDASuite.Core.Android
{
    public class ConnectivityService
    {
        private readonly Context _context;

        public ConnectivityService(Context context)
        {
            _context = context;
        }

        public bool IsConnected
        {
            get
            {
                var network = ((ConnectivityManager)_context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
                return network != null && network.IsConnected;
            }
        }
    }
}
