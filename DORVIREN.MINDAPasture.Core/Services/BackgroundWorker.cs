/*
 * Runs RunRound on one background thread that the first Start creates. Between rounds the thread
 * waits for the interval to pass or for a ForceNext signal. While suspended, a wait that times out
 * skips the round, but ForceNext still runs one. An exception from a round is logged and the loop
 * goes on, so the thread never ends.
 */
using System;
using System.Threading;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDAPasture.Core.Services
{
    /// <summary>
    /// One background thread that runs a round now and then while not suspended, and at once on ForceNext.
    /// </summary>
    public abstract class BackgroundWorker
    {
        private readonly object _lock = new object();
        private readonly AutoResetEvent _force = new AutoResetEvent(false);
        private readonly TimeSpan _interval;
        /// <summary>
        /// Created at most once under _lock, so repeated Start or Resume calls only clear the
        /// suspended flag.
        /// </summary>
        private Thread _thread;
        private volatile bool _suspended;

        public event Action Suspended;

        protected BackgroundWorker(TimeSpan interval)
        {
            _interval = interval;
        }

        protected abstract void RunRound();

        public void Start()
        {
            lock (_lock)
            {
                _suspended = false;
                if (_thread == null)
                {
                    // IsBackground keeps this thread from holding the process alive.
                    _thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
                    _thread.Start();
                }
            }
        }

        public void Resume()
        {
            Start();
        }

        public void ForceNext()
        {
            _force.Set();
        }

        public void Suspend()
        {
            _suspended = true;
            if (Suspended != null)
                Suspended();
        }

        private void Run()
        {
            while (true)
            {
                // Suspended and the interval runs out: the round is skipped. Suspended and
                // ForceNext is called: the round runs. Not suspended: the round runs either way.
                if (!_force.WaitOne(_interval) && _suspended)
                    continue;
                try
                {
                    RunRound();
                }
                catch (Exception ex)
                {
                    LogHelper.Error(GetType().Name, "Round failed: {0}", ex);
                }
            }
        }
    }
}
