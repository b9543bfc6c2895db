/*
 * Plain holder for a free amount and a total amount, set directly by callers.
 */
namespace IphoneMobileCore
{
    public class Capacity
    {
        public long mFree;
        public long mTotal;
        public Capacity()
        {
            ;
        }
    }
}
