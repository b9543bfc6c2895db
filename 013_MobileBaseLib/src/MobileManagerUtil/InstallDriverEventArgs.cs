/*
 * Event data that hands an IInstaller to event handlers. The constructor stores it through the
 * Installer property, which stays publicly settable afterwards.
 */
using System;
using USB;
using System.Runtime.CompilerServices;

namespace MobileManagerUtil
{
    public class InstallDriverEventArgs : EventArgs
    {
        private IInstaller mInstaller;
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public InstallDriverEventArgs(IInstaller installer)
        {
            this.Installer = installer;
        }
        public IInstaller Installer
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return mInstaller; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { mInstaller = value; }
        }
    }
    
}
