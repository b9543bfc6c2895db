/*
 * Event data wrapping one IMobile instance. The constructor assigns it through the Mobile
 * property, which any holder of the event can later read or replace.
 */
using System;
using MobileUtil2;
using System.Runtime.CompilerServices;

namespace MobileManagerUtil
{
    public class MobileEventArgs : EventArgs
    {
        private IMobile mMobile;
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public MobileEventArgs(IMobile mobile)
        {
            this.Mobile = mobile;
        }
        public IMobile Mobile
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return mMobile; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { mMobile = value; }
        }
    }
}
