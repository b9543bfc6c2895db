/*
 * Builds PullErrno results for file pulls; the chain holds only a device-exception check. newErrno
 * logs output and error at debug level, then returns NO_SUCH_FILE_OR_DIRECTORY when the error text
 * reports a missing remote object, and OK otherwise. ErrorStopFlag hands out a delegate that
 * returns true on the same match, letting error text be tested as it arrives.
 */
using System.Text.RegularExpressions;
using Logger;
using Tools;

namespace Adb
{
    public class PullErrnoFactory : ChainedErrnoFactory
    {
        /// <summary>
        /// Matches text like "remote object '/sdcard/a.txt' does not exist" in any letter case and
        /// with any whitespace between words; the captured path is not read here.
        /// </summary>
        public static readonly Regex REMOTE_OBJECT_DOES_NOT_EXIST = new Regex(@"remote\s+object\s+'(.+?)'\s+does\s+not\s+exist", RegexOptions.IgnoreCase);

        public PullErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            Logger.Logger.GetLogger(this).DebugFormat("output:{0}, error:{1}", errno.Output, errno.Error);
             // Only the error stream is checked, so the same message in standard output still
             // yields OK.
             if(!string.IsNullOrEmpty(errno.Error) && REMOTE_OBJECT_DOES_NOT_EXIST.Match(errno.Error).Success)
            {
                return new PullErrno(PullErrno.NO_SUCH_FILE_OR_DIRECTORY, errno);
            }
            return new PullErrno(AdbErrno.OK, errno);
        }


        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            Logger.Logger.GetLogger(this).DebugFormat("output:{0}, error:{1}", errno.Output, errno.Error);
            return new PullErrno(code, errno);
        }

        public override Tools.ExecutorControl.StopFlagDelegate ErrorStopFlag
        {
            get
            {
                return delegate(string error)
                       {
                           if (REMOTE_OBJECT_DOES_NOT_EXIST.Match(error).Success)
                           {
                               return true;
                           }
                           return  false;
                       };
            }
        }
    }
}
