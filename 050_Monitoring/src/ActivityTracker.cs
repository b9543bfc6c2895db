using System.Diagnostics;

namespace Monitoring
{
    /// <summary>
    /// Times one stretch of activity (the Android connection's, from its start to the phone's
    /// information being read) and logs how long it took when stopped.
    /// </summary>
    public static class ActivityTracker
    {
        private static readonly object sLock = new object();
        private static Stopwatch sStopwatch;

        public static void Start()
        {
            lock (sLock)
            {
                sStopwatch = Stopwatch.StartNew();
            }
        }

        /// <summary>Does nothing when not started, or already stopped.</summary>
        public static void Stop()
        {
            lock (sLock)
            {
                if (sStopwatch != null)
                {
                    Logger.Logger.GetLogger(typeof(ActivityTracker)).Info("activity took " + sStopwatch.ElapsedMilliseconds + " ms");
                    sStopwatch = null;
                }
            }
        }
    }
}
