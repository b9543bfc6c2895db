using Tools;

namespace Adb
{
    /// <summary>The adb client as its users hold it (TcpTunnel takes it as IAdbClient).</summary>
    public interface IAdbClient
    {
    }

    /// <summary>
    /// The public face of adb: the settings of the adb program and server, and for one phone the
    /// "bool Method(..., out errno)" forms of AdbClientCore's commands (true when the code is OK).
    /// </summary>
    public class AdbClient : IAdbClient
    {
        /// <summary>The adb server port set by ConfigPort; 0 leaves adb its own (5037 or ANDROID_ADB_SERVER_PORT).</summary>
        private static int sAdbPort;

        private AdbClientCore core;

        /// <summary>Set when the adb server running is the client's own one (002 starts it).</summary>
        public static bool IsOurAdb { get; set; }

        public string SerialNumber { get; private set; }

        public AdbClient(string serialNumber)
        {
            SerialNumber = serialNumber;
            core = new AdbClientCore(this);
        }

        /// <summary>Every later adb command talks to the server on this port.</summary>
        public static void ConfigPort(int port)
        {
            sAdbPort = port;
        }

        /// <summary>The adb program: the appSetting "adb", else adb beside the program, else adb on PATH.</summary>
        public static string GetAdbExeName()
        {
            return CommandHelper.FindTool("adb");
        }

        public static string PrefixAdbArgs(string args)
        {
            return sAdbPort > 0 ? "-P " + sAdbPort + " " + args : args;
        }

        /// <summary>Kills the adb server and starts it again; true when it started.</summary>
        public static bool RecoverAdb()
        {
            Logger.Logger.GetLogger(typeof(AdbClient)).Info("recover adb server");
            AdbClientCore.killServer();
            return new RecoverAdbErrno(AdbClientCore.startServer()).Code == AdbErrno.OK;
        }

        public static void restartAdbAction()
        {
            RecoverAdb();
        }

        /// <summary>Starts tracking the phones on the adb server, for the ADB sentry.</summary>
        public static void BeginBatchMode()
        {
            NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().start();
        }

        public static void EndBatchMode()
        {
            NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance().stop();
        }

        public bool clearLog(out ClearLogErrno errno)
        {
            errno = core.clearLog(SerialNumber);
            return errno.Code == AdbErrno.OK;
        }

        public bool broadcast(string target, string msg, out BroadcastErrno errno)
        {
            errno = core.broadcast(target, msg);
            return errno.Code == AdbErrno.OK;
        }

        public bool broadcast(string target, int port, out BroadcastErrno errno)
        {
            errno = core.broadcast(target, port);
            return errno.Code == AdbErrno.OK;
        }

        public bool bindTcpPort(int localPort, int remotePort, out BindTcpErrno errno)
        {
            errno = core.bindTcpPort(localPort, remotePort);
            return errno.Code == AdbErrno.OK;
        }

        public bool ForwardRemove(int localPort)
        {
            return core.ForwardRemove(localPort).Code == AdbErrno.OK;
        }

        public bool ForwardRemoveAll()
        {
            return core.ForwardRemoveAll().Code == AdbErrno.OK;
        }
    }
}
