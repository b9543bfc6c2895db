/*
 * Builds MoveAppErrno results for an app-move command. The constructor registers a
 * device-exception check and a blank-output check, both given this factory so they build
 * MoveAppErrno through specificErrno. newErrno reads the output line by line and reports OK if any
 * line begins with "Success", FAILED otherwise.
 */
using System.IO;
using Tools;

namespace Adb
{
    public class MoveAppErrnoFactory : ChainedErrnoFactory
    {
        public MoveAppErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new MoveAppErrno(code, errno);
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            object code;
            string line;
            bool isSuccess = false;
            StringReader reader = new StringReader(errno.Output);
            while ((line=reader.ReadLine())!=null)
            {
                // StartsWith matches only at the very start, so "Success" after leading spaces
                // counts as failure; the first match stops the scan.
                if (line.StartsWith("Success"))
                {
                    isSuccess = true;
                    break;
                }
            }
            if (isSuccess)
            {
                code = AdbErrno.OK;
            }
            else
            {
                code = AdbErrno.FAILED;
            }
            return new MoveAppErrno(code, errno);
        }
    }
}
