using System;
using System.Threading;

namespace Tools
{
    /// <summary>
    /// A reader-writer lock taken with using: ReadLock lets readers share, WriteLock is exclusive.
    /// The same thread may take a lock again while it holds it.
    /// </summary>
    public class ReaderWriterObjectLocker
    {
        private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public IDisposable ReadLock()
        {
            locker.EnterReadLock();
            return new Releaser(locker.ExitReadLock);
        }

        public IDisposable WriteLock()
        {
            locker.EnterWriteLock();
            return new Releaser(locker.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action release;

            public Releaser(Action release)
            {
                this.release = release;
            }

            public void Dispose()
            {
                Action action = Interlocked.Exchange(ref release, null);
                if (action != null)
                {
                    action();
                }
            }
        }
    }
}
