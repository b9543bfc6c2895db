/*
 * Combines two transactions into one that succeeds only when both parts have succeeded and fails
 * as soon as either part has failed.
 */
namespace Tools.AsyncTransaction
{
    public class AsyncTransactionAnd : AsyncTransaction
    {
        private AsyncTransaction left;
        private AsyncTransaction right;

        public AsyncTransactionAnd(AsyncTransaction left, AsyncTransaction right)
        {
            this.left = left;
            this.right = right;
        }
        public override bool IsSuccessful
        {
            get
            {
                return left.IsSuccessful && right.IsSuccessful;
            }
        }

        public override bool IsFailed
        {
            get
            {
                return left.IsFailed || right.IsFailed;
            }
        }

        public override void Commit()
        {
            // Commit runs the base class's own commit first, then commits the left part before the
            // right.
            base.Commit();
            left.Commit();
            right.Commit();
        }
    }
}
