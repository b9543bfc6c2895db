using System;
using System.Diagnostics;

namespace MobileConnector
{
    /// <summary>
    /// Connects one phone: Start begins, and the outcome comes back through ConnectSucceeded or
    /// ConnectFailed. ConsumedTime is the time from Start to the outcome, in milliseconds.
    /// </summary>
    public abstract class MobileConnector
    {
        private Stopwatch mStopwatch = new Stopwatch();

        public event EventHandler<ConnectSucceededArgs> ConnectSucceeded;

        public event EventHandler<ConnectFailedArgs> ConnectFailed;

        /// <summary>True while Stop tears the connection down.</summary>
        public bool IsStoping { get; protected set; }

        public long ConsumedTime
        {
            get { return mStopwatch.ElapsedMilliseconds; }
        }

        public virtual void Start(string msg = null)
        {
            mStopwatch.Reset();
            mStopwatch.Start();
        }

        public virtual void Stop()
        {
            mStopwatch.Stop();
        }

        /// <summary>
        /// Readies the connector for a new phone: the previous phone's handlers are dropped and the
        /// time is cleared.
        /// </summary>
        public void Reset()
        {
            ConnectSucceeded = null;
            ConnectFailed = null;
            mStopwatch.Reset();
        }

        protected void onConnectSucceeded(object sender, ConnectSucceededArgs e)
        {
            mStopwatch.Stop();
            EventHandler<ConnectSucceededArgs> handler = ConnectSucceeded;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected void onConnectFailed(object sender, ConnectFailedArgs e)
        {
            mStopwatch.Stop();
            EventHandler<ConnectFailedArgs> handler = ConnectFailed;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
