/*
 * Holds a mobile brand and a mobile type as two string properties that read and write their
 * private fields directly, with no checks. Both stay null until they are assigned.
 */
using System.Runtime.CompilerServices;

namespace MobileBaseLib
{
    public class MMMobileInfo
    {
        private string _MobileBrand;
        private string _MobileType;
        public string MobileBrand
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this._MobileBrand = value; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this._MobileBrand; }
        }

        public string MobileType
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this._MobileType = value; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this._MobileType; }
        }
    }
}
