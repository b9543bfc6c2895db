using Tools;

namespace Adb
{
    public class UninstallErrno : AdbErrno
    {
        public UninstallErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
        }
    }

    public class CaptureScreenErrno : AdbErrno
    {
        public CaptureScreenErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
        }
    }

    public class GetBatteryInfoErrno : AdbErrno
    {
        /// <summary>The battery level in percent, as the phone printed it; null when not read.</summary>
        public string Level { get; private set; }

        public GetBatteryInfoErrno(object code, string level, CommandErrno errno)
            : base(code, errno)
        {
            Level = level;
        }

        public GetBatteryInfoErrno(object code, CommandErrno errno)
            : this(code, null, errno)
        {
        }
    }

    /// <summary>kill prints only when it fails: OK for blank output, else FAILED.</summary>
    public class KillProcessErrnoFactory : ChainedErrnoFactory
    {
        public KillProcessErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new KillProcessErrno(string.IsNullOrEmpty(errno.Output) || errno.Output.Trim().Length == 0 ? AdbErrno.OK : AdbErrno.FAILED, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new KillProcessErrno(code, errno);
        }
    }

    public class KillProcessErrno : AdbErrno
    {
        public KillProcessErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
        }
    }

    /// <summary>kill-server: the server is gone whatever adb printed.</summary>
    public class KillServerErrnoFactory : ChainedErrnoFactory
    {
        public KillServerErrnoFactory()
        {
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new KillServerErrno(AdbErrno.OK, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new KillServerErrno(code, errno);
        }
    }

    public class KillServerErrno : AdbErrno
    {
        public KillServerErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
        }
    }

    /// <summary>The answer is the output itself: blank output is a SHELL_ERROR.</summary>
    public class GetMemoryInfoErrnoFactory : ChainedErrnoFactory
    {
        public GetMemoryInfoErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new GetMemoryInfoErrno(AdbErrno.OK, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new GetMemoryInfoErrno(code, errno);
        }
    }

    public class GetMemoryInfoErrno : AdbErrno
    {
        /// <summary>What the phone printed, for the caller to read the sizes from.</summary>
        public string Output { get; private set; }

        public GetMemoryInfoErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
            Output = errno == null ? null : errno.Output;
        }
    }

    /// <summary>The answer is the output itself: blank output is a SHELL_ERROR.</summary>
    public class GetSdInfoErrnoFactory : ChainedErrnoFactory
    {
        public GetSdInfoErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new GetSdInfoErrno(AdbErrno.OK, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new GetSdInfoErrno(code, errno);
        }
    }

    public class GetSdInfoErrno : AdbErrno
    {
        /// <summary>What the phone printed, for the caller to read the sizes from.</summary>
        public string Output { get; private set; }

        public GetSdInfoErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
            Output = errno == null ? null : errno.Output;
        }
    }

    /// <summary>The answer is the output itself: blank output is a SHELL_ERROR.</summary>
    public class GetInstanceIdErrnoFactory : ChainedErrnoFactory
    {
        public GetInstanceIdErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            return new GetInstanceIdErrno(AdbErrno.OK, errno);
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new GetInstanceIdErrno(code, errno);
        }
    }

    public class GetInstanceIdErrno : AdbErrno
    {
        public GetInstanceIdErrno(object code, CommandErrno errno)
            : base(code, errno)
        {
        }
    }
}
