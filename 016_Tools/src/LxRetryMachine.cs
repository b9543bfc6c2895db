using System.Threading;

namespace Tools
{
    /// <summary>Tells from a result whether the work is to be tried again.</summary>
    public delegate bool LxPredicate(LxErrno errno);

    /// <summary>Does the work once and gives its result.</summary>
    public delegate LxErrno LxProducer();

    /// <summary>
    /// Runs a producer until the predicate no longer asks for a retry or the tries are used up,
    /// and gives the last result.
    /// </summary>
    public class LxRetryMachine
    {
        private LxPredicate retryPredicate;
        private LxProducer producer;

        public LxRetryMachine(LxPredicate retryPredicate, LxProducer producer)
        {
            this.retryPredicate = retryPredicate;
            this.producer = producer;
        }

        /// <summary>At most tryTimes runs, intervalMs apart.</summary>
        public LxErrno run(int tryTimes, int intervalMs)
        {
            LxErrno errno = producer();
            for (int i = 1; i < tryTimes && retryPredicate(errno); i++)
            {
                Thread.Sleep(intervalMs);
                errno = producer();
            }
            return errno;
        }
    }
}
