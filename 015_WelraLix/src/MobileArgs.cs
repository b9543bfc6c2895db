/*
 * Wraps one phone's VelrinixMobileInfo; only this assembly can construct it, but the field stays
 * publicly writable.
 */
using FileManager;
using Tools;
using MobileUtil2;

namespace WelraLix
{
    public class MobileArgs
    {
        public VelrinixMobileInfo MobileInfo;
        internal MobileArgs(VelrinixMobileInfo mobileInfo)
        {
            this.MobileInfo = mobileInfo;
        }

    }
}
