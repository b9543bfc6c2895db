using System;
using System.Threading;

namespace Tools.AsyncTransaction
{
    /// <summary>
    /// A unit of work that ends either successful or failed; AsyncWait reports its outcome on the
    /// thread pool once it has ended, or once a timeout has passed.
    /// </summary>
    public abstract class AsyncTransaction
    {
        private const int POLL_INTERVAL = 20;

        private volatile bool successful;
        private volatile bool failed;

        public virtual bool IsSuccessful
        {
            get { return successful; }
            protected set { successful = value; }
        }

        public virtual bool IsFailed
        {
            get { return failed; }
            protected set { failed = value; }
        }

        public bool IsCommitted { get; private set; }

        public virtual void Commit()
        {
            IsCommitted = true;
        }

        public AsyncTransaction And(AsyncTransaction other)
        {
            return new AsyncTransactionAnd(this, other);
        }

        /// <summary>Calls done once the transaction has succeeded or failed.</summary>
        public static void AsyncWait(AsyncTransaction transaction, Action done)
        {
            ThreadPool.QueueUserWorkItem(c =>
            {
                while (!transaction.IsSuccessful && !transaction.IsFailed)
                {
                    Thread.Sleep(POLL_INTERVAL);
                }
                done();
            });
        }

        /// <summary>
        /// Calls done with true once the transaction has succeeded, or with false once it has
        /// failed or timeout milliseconds have passed without success.
        /// </summary>
        public static void AsyncWait(int timeout, AsyncTransaction transaction, Action<bool> done)
        {
            ThreadPool.QueueUserWorkItem(c =>
            {
                DateTime end = DateTime.Now.AddMilliseconds(timeout);
                while (!transaction.IsSuccessful && !transaction.IsFailed && DateTime.Now < end)
                {
                    Thread.Sleep(POLL_INTERVAL);
                }
                done(transaction.IsSuccessful);
            });
        }
    }
}
