/*
 * Describes a transaction with no parts whose outcome is set only through Succeed or Fail. Commit
 * queues the stored action on the thread pool and passes it this atom, so the action can report
 * the result later.
 */
using System.Threading;

namespace Tools.AsyncTransaction
{
    public class AsyncTransactionAtom : AsyncTransaction
    {
        public AsyncTransactionAtom()
        {
            
        }

        public AsyncTransactionAtom(System.Action<AsyncTransactionAtom> action)
        {
            this.action = action;
        }

        private System.Action<AsyncTransactionAtom> action;
        public void Succeed()
        {
            this.IsSuccessful = true;
        }

        public void Fail()
        {
            this.IsFailed = true;
        }

        public override void Commit()
        {
            base.Commit();
            // Runs asynchronously, so Commit returns before the action finishes; with no action,
            // only outside calls change the state.
            ThreadPool.QueueUserWorkItem(c =>
            {
                if (action != null)
                {
                    action(this);
                }
            });
        }
    }
}
