using System;
using System.IO;
using Tools;

namespace Adb
{
    /// <summary>
    /// Result of an APK install: OK when a line of the output starts with "Success", else FAILED.
    /// Every piece of output seen while the install runs is reported to ActivityPulse.
    /// </summary>
    public class InstallErrnoFactory : ChainedErrnoFactory
    {
        private const string SUCCESS = "Success";

        public event Action ActivityPulse;

        public InstallErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputAndErrorNullOrEmptyErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            string line;
            StringReader reader = new StringReader(errno.Output ?? string.Empty);
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(SUCCESS))
                {
                    return new InstallErrno(AdbErrno.OK, errno);
                }
                if (line.Contains((string)InstallErrno.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES))
                {
                    return new InstallErrno(InstallErrno.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES, errno);
                }
            }
            return new InstallErrno(AdbErrno.FAILED, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new InstallErrno(code, errno);
        }

        public override ExecutorControl.StopFlagDelegate OutputStopFlag
        {
            get { return pulse; }
        }

        public override ExecutorControl.StopFlagDelegate ErrorStopFlag
        {
            get { return pulse; }
        }

        private bool pulse(string text)
        {
            Action handler = ActivityPulse;
            if (handler != null)
            {
                handler();
            }
            return false;
        }
    }

    public class InstallErrno : AdbErrno
    {
        /// <summary>pm's failure when the installed app is signed with another certificate.</summary>
        public static readonly object INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES = "INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES";

        public InstallErrno(object code, LxErrno errno)
            : base(code, errno)
        {
        }
    }
}
