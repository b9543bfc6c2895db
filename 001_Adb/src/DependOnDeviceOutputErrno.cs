/*
 * Combines the device, shell, exit-code and empty-output checks into one chain that builds its
 * errors with the supplied factory. Because newErrno returns null, createErrno returns null when
 * no check fires, which leaves the parsing of real output to the caller.
 */
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class DependOnDeviceOutputErrno : ChainedErrnoFactory
    {
        ISpecificErrnoFactory _specifiFactory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DependOnDeviceOutputErrno(ISpecificErrnoFactory factory)
            : base()
        {
            // Kept so that specificErrno can forward to it; the links receive the same factory
            // directly.
            _specifiFactory = factory;

            _factoryChain.Add(new DeviceExceptionErrnoFactory(factory));
            _factoryChain.Add(new ShellNotFinishedErrnoFactory(factory));
            _factoryChain.Add(new ExitCodeNotZeroErrnoFactory(factory));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(factory));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return _specifiFactory.specificErrno(code, errno);
        }
    }
}
