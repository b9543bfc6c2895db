/*
 * Builds FileExistsErrno results for a file-existence check. Device errors and empty output are
 * checked first. Then the output is searched for the missing-file message, and its absence counts
 * as the file existing.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class FileExistsErrnoFactory : ChainedErrnoFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileExistsErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            // Case-sensitive substring test. Output that contains the message anywhere gets
            // NO_SUCH_FILE_OR_DIRECTORY, and any other output reaching this point is OK.
            if (errno.Output.Contains("No such file or directory"))
            {
                return new FileExistsErrno(FileExistsErrno.NO_SUCH_FILE_OR_DIRECTORY, errno);
            }

            return new FileExistsErrno(AdbErrno.OK, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new FileExistsErrno(code, errno);
        }
    }

    public class FileExistsErrno : AdbErrno
    {
        public static object NO_SUCH_FILE_OR_DIRECTORY = "no such file or directory";
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileExistsErrno(object code, LxErrno errno)
            : base(code, errno)
        {

        }
    }
}
