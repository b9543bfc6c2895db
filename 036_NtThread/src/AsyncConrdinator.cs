/*
 * Admits one thread at a time between Enter and Leave: an interlocked count of callers decides who
 * blocks on an auto-reset event, and Leave releases one.
 */
using System;
using System.Threading;

namespace Nt.Thread
{
    public class AsyncConrdinator : IDisposable
    {
        private int m_waiters = 0;
        public AsyncConrdinator()
        {

        }

        AutoResetEvent m_waiterLock = new AutoResetEvent(false);

        public void Dispose()
        {
            m_waiterLock.Close();
        }

        public void Enter()
        {
            //只有当前线程一个线程 （可以正常执行）
            //第二个线程 GO_WAITING 等待 无法继续执行
            if (Interlocked.Increment(ref m_waiters) != 1)
            {
                m_waiterLock.WaitOne();
            }
        }

        public void Leave()
        {
            //如果有第二个挂起的线程
            //继续执行 GO_RUNABLE 可以继续执行
            if (Interlocked.Decrement(ref m_waiters) != 0)
            {
                // An auto-reset event lets one blocked Enter through per Set, then resets.
                m_waiterLock.Set();
            }
        }
    }
}
