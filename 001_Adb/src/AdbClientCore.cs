/*
 * Drives the adb command-line tool for one device: each operation formats an adb or shell command,
 * pairs it with a result factory, and returns the factory's typed errno. Most calls go through
 * ExecuteAdbCommand, which adds the device serial, then repeatedly runs executeOnce and runCommand
 * under an LxRetryMachine until the retry rule stops. Server errors restart adb and retry, and
 * shell errors and launch failures are retried too. Installs use their own retry rule, and
 * installApkInMobile feeds its command into an interactive shell executor that is kept and reused.
 * An InstallRobot, created on first use, may tap the screen during installs depending on
 * RobotConfig.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Adb.Results;
using Adb.Parsers;

using Tools;
using Logger;

namespace Adb
{
    public class AdbClientCore
    {
        /// <summary>
        /// Device wrapper whose SerialNumber picks the target of every instance command; the static
        /// server commands do not use it.
        /// </summary>
        internal AdbClient client;
        /// <summary>
        /// Built on the first runCommandEx call and kept for later calls; each call re-initialises
        /// it with a new control and input list before starting it.
        /// </summary>
        private AdbShellCommandExecutorEx shellExecutorEx;
        /// <summary>
        /// Built on first use by tapAtAsync or tapAtAsyncNew; until then stopTapping does nothing.
        /// </summary>
        private InstallRobot installRobot;

        /// <summary>
        /// Local adb server port, read only by the two Netport checks near the end of the class.
        /// </summary>
        private const int ADB_PORT = 5037;
        private const string FORWARD_CMD = "forward tcp:{0} tcp:{1}";
        private const string UNINSTALL_CMD = "uninstall {0}";
        private const string START_ACTIVITY_CMD = "am start -a {0}";
        private const string START_ACTIVITY_WITH_DATA_CMD = "am start -a {0} -d http:///{1}";
        private const string START_ACTIVITY_WITH_NUMBER_CMD = "am start -a {0} --ei number {1}";
        private const string START_SERVICE_CMD = "am startservice -a {0}";
        private const string LIST_PACKAGES_CMD = "pm list packages -f";
        private const string GET_IMEI_CMD = "dumpsys iphonesubinfo";
        private const string GET_CID_CMD = "\"cat /sys/class/block/mmcblk0/device/cid\"";
        private const string GET_PROP_CMD = "getprop";
        private const string OUR_SERVER_VERSION_PREFIX = "Torrovo";
        private const string MOVE_APP_CMD = "\"su -c \"export CLASSPATH=/sdcard/pm.jar && export LD_LIBRARY_PATH=/vendor/lib:/system/lib && exec app_process /system/bin com.selbeto.move_app/Pm move {0} {1}\"\"";
        private const string KILL_PROCESS_CMD = "kill -9 {0}";
        private const string GET_ABI_CMD = "getprop ro.product.cpu.abi";

        /// <summary>
        /// Timeout sentinel: runCommand and runCommandEx call waitDone with no limit when they see
        /// it.
        /// </summary>
        public const int INDEFINITELY = -1;
        /// <summary>
        /// Timeouts in milliseconds; TEN_SEC is the per-attempt limit for most short commands.
        /// </summary>
        public const int ONE_MIN = 60000;
        public const int TEN_SEC = 10000;
        public const int ONE_SEC = 1000;

        /// <summary>
        /// Only stores the client; no adb command runs until a method is called.
        /// </summary>
        public AdbClientCore(AdbClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Read from the client on every access, so a serial change on the client reaches the next
        /// command.
        /// </summary>
        public string SerialNumber
        {
            // NoInlining keeps this getter a real call rather than letting the JIT inline the
            // field read.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return client.SerialNumber; }
        }

        /// <summary>
        /// Like the other adb-level helpers, runs through ExecuteAdbCommand with a ten-second limit
        /// per attempt and five tries; the as-cast yields null if the factory returns a different
        /// errno type.
        /// </summary>
        internal GetInstanceIdErrno getInstanceId(string serialNumber)
        {
            string cmd = "";
            return ExecuteAdbCommand(SerialNumber, new GetInstanceIdErrnoFactory(), cmd, TEN_SEC, 5, null) as GetInstanceIdErrno;
        }

        internal BindTcpErrno bindTcpPort(int localPort, int remotePort)
        {
            // Example: localPort 8000 and remotePort 9000 give "forward tcp:8000 tcp:9000";
            // ExecuteAdbCommand then adds the serial prefix.
            string cmd = string.Format(FORWARD_CMD, localPort, remotePort);
            return ExecuteAdbCommand(SerialNumber, new BindTcpErrnoFactory(), cmd, TEN_SEC, 5, null) as BindTcpErrno;
        }

        internal BindTcpErrno ForwardRemove(int local_port)
        {
            string cmd = string.Format("", local_port);
            return ExecuteAdbCommand(SerialNumber, new BindTcpErrnoFactory(), cmd, TEN_SEC, 5, null) as BindTcpErrno;
        }

        internal BindTcpErrno ForwardRemoveAll()
        {
            string cmd = "";
            return ExecuteAdbCommand(SerialNumber, new BindTcpErrnoFactory(), cmd, TEN_SEC, 5, null) as BindTcpErrno;
        }

        /// <summary>
        /// The MountResult helpers pass INDEFINITELY and a try count of 1 instead of the
        /// ten-second, five-try pair, so runCommand waits for the shell with no time limit.
        /// </summary>
        internal MountResult GetApkPath(string app_name)
        {
            string cmd = string.Format("", app_name);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        internal MountResult ChattrIA(string apkPath)
        {
            string cmd = string.Format("", apkPath);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        internal MountResult Chmod(string path, string mod)
        {
            string cmd = string.Format("", path, mod);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        /// <summary>
        /// The caller's arguments are sent as an adb command (not a shell command), with only the
        /// serial prefix added.
        /// </summary>
        internal CommonNotOutputErrno JustExecuteAdbCommand(string args)
        {
            return ExecuteAdbCommand(SerialNumber, new CommonNotOutputErrnoFactory(), args, TEN_SEC, 5, null) as CommonNotOutputErrno;
        }

        internal MountResult Mount()
        {
            string cmd = "";
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        internal MountResult RemountAsReadWrite(string device)
        {
            string cmd = string.Format("", device);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        internal MountResult RemountAsReadOnly(string device)
        {
            string cmd = string.Format("", device);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        internal MountResult RemoveSystemApp(string apk_path)
        {
            string cmd = string.Format("", apk_path);
            return ExecuteShellCommand(new MountParser(), cmd, INDEFINITELY, 1, null) as MountResult;
        }

        /// <summary>
        /// Wraps the caller's command in a format string and parses the output with MountParser
        /// like the other mount helpers.
        /// </summary>
        internal MountResult ExecCmdBySuperUser(string cmd)
        {
            string command = string.Format("", cmd);
            return ExecuteShellCommand(new MountParser(), command, INDEFINITELY, 1, null) as MountResult;
        }

        /// <summary>
        /// Adds the serial prefix itself because executeWithRetry goes straight to executeOnce and
        /// skips ExecuteAdbCommand, so nothing else would add it.
        /// </summary>
        internal InstallErrno install(string apkPath, bool isToSdCard, bool isToOverlap, bool isWithL, bool isWithF, CancelTrigger cancelTrigger, Action onActivityPulse)
        {
            string installArgs = buildInstallArgs(apkPath, isToSdCard, isToOverlap, isWithL, isWithF);
            string cmd = prefixSerialNumber(SerialNumber, installArgs);
            // Starts the robot before the blocking install command runs, with no callback and
            // times 0; tapAtAsync raises times to 10 in Always mode.
            if (RobotConfig.Mode != AutoClickMode.None)
            {
                tapAtAsync(null, 0);
            }
            InstallErrnoFactory factory = new InstallErrnoFactory();
            // The caller's pulse handler is attached to this factory only, so a fresh factory per
            // install keeps handlers from piling up.
            factory.ActivityPulse += onActivityPulse;
            // This rule retries on SHELL_ERROR or FAILED, does not restart adb on SERVER_ERROR,
            // and has no Win32Exception catch, so a launch failure reaches the caller.
            return executeWithRetry(factory, cmd, INDEFINITELY, 5, new LxPredicate(o_errno =>
            {
                AdbErrno errno = o_errno as AdbErrno;
                return errno.Code == AdbErrno.SHELL_ERROR || errno.Code == AdbErrno.FAILED;
            }), cancelTrigger) as InstallErrno;
        }

        /// <summary>
        /// Copies the APK to the device with pushByAdb, then installs the copy with
        /// installApkInMobile; the remote path is built from the local file name only.
        /// </summary>
        internal InstallErrno installByPush(string apkPath, bool isToSdCard, bool isToOverlap, bool isWithL, bool isWithF, CancelTrigger cancelTrigger, Action onActivityPulse)
        {
            string e = null;
            string remotePath;
            PushErrno pushErrno;
            try
            {
                // Path.GetFileName can throw on a malformed path; that case is logged and returned
                // as FAILED before anything is pushed.
                e = Path.GetFileName(apkPath);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("" + apkPath, ex);
                return new InstallErrno(AdbErrno.FAILED, null);
            }
            remotePath = "" + e;
            // No progress callback, and pushByAdb uses no timeout, so a large APK push is not cut
            // off.
            pushErrno = pushByAdb(apkPath, remotePath, null);
            if (pushErrno.Code == AdbErrno.OK)
            {
                InstallErrno installErrno = installApkInMobile(remotePath, isToSdCard, isToOverlap, isWithL, isWithF, cancelTrigger, onActivityPulse);
                // A failed install is logged with the push's inner error string and returned
                // unchanged; the caller gets the install errno, not a wrapped one.
                if (installErrno.Code != AdbErrno.OK)
                {
                    Logger.Logger.GetLogger(this).Error("" + apkPath + "" + remotePath + "" + pushErrno.InnerErrnoStr);
                }
                return installErrno;
            }
            // A failed push yields a FAILED InstallErrno with no inner errno; the push code
            // appears only in the log.
            Logger.Logger.GetLogger(this).Error("" + apkPath + "" + remotePath + "" + PushErrno.ErrorCodeToString((string)pushErrno.Code));
            return new InstallErrno(AdbErrno.FAILED, null);
        }

        /// <summary>
        /// Opens a shell session on the device and sends the install line as input through the
        /// reused shellExecutorEx rather than as a command-line argument.
        /// </summary>
        internal InstallErrno installApkInMobile(string apkPath, bool isToSdCard, bool isToOverlap, bool isWithL, bool isWithF, CancelTrigger cancelTrigger, Action onActivityPulse)
        {
            string installArgs = buildInstallArgs(apkPath, isToSdCard, isToOverlap, isWithL, isWithF);
            List<string> inputCmdList = new List<string>();
            string cmd = prefixSerialNumber(SerialNumber, "");
            inputCmdList.Add(string.Format("", installArgs));
            if (RobotConfig.Mode != AutoClickMode.None)
            {
                tapAtAsync(null, 0);
            }
            InstallErrnoFactory factory = new InstallErrnoFactory();
            factory.ActivityPulse += onActivityPulse;
            // Same retry rule as install: SHELL_ERROR or FAILED repeat the attempt, up to five
            // tries, with the caller's cancel trigger attached to each run.
            return executeExWithRetry(factory, cmd, inputCmdList, INDEFINITELY, 5, new LxPredicate(o_errno =>
            {
                AdbErrno errno = o_errno as AdbErrno;
                return errno.Code == AdbErrno.SHELL_ERROR || errno.Code == AdbErrno.FAILED;
            }), cancelTrigger) as InstallErrno;
        }

        /// <summary>
        /// The SD card, F and L options exclude each other in that order of priority, while the
        /// overlap option is added on its own; the path always comes last. Example: isToSdCard and
        /// isWithF both true add only the SD card option.
        /// </summary>
        private string buildInstallArgs(string apkPath, bool isToSdCard, bool isToOverlap, bool isWithL, bool isWithF)
        {
            string args = "";
            if (isToSdCard)
            {
                args += "";
            }
            else if (isWithF)
            {
                args += "";
            }
            else if (isWithL)
            {
                args += "";
            }
            if (isToOverlap)
            {
                args += "";
            }
            args += string.Format("", apkPath);
            return args;
        }

        internal UninstallErrno uninstall(string packageName)
        {
            // Example: packageName "com.example.app" gives "uninstall com.example.app", sent as an
            // adb command rather than through the shell.
            string cmd = string.Format(UNINSTALL_CMD, packageName);
            return ExecuteAdbCommand(SerialNumber, new UninstallErrnoFactory(), cmd, TEN_SEC, 5, null) as UninstallErrno;
        }

        internal StartActivityErrno startActivity(string action, string msg, bool isToWait)
        {
            string cmd = null;
            if (msg == null)
            {
                cmd = string.Format(START_ACTIVITY_CMD, action);
            }
            else
            {
                cmd = string.Format(START_ACTIVITY_WITH_DATA_CMD, action, msg);
            }
            return ExecuteShellCommand(new StartActivityErrnoFactory(), cmd, TEN_SEC, 5, null) as StartActivityErrno;
        }

        internal StartActivityErrno startActivityByAmStartN(string component)
        {
            string cmd = string.Format("", component);
            return ExecuteShellCommand(new StartActivityErrnoFactory(), cmd, TEN_SEC, 5, null) as StartActivityErrno;
        }

        internal StartActivityErrno startActivityWithNumber(string action, string number)
        {
            string cmd = null;
            // The number goes in as an integer extra (--ei), so am rejects text it cannot read as
            // an integer.
            cmd = string.Format(START_ACTIVITY_WITH_NUMBER_CMD, action, number);
            return ExecuteShellCommand(new StartActivityErrnoFactory(), cmd, TEN_SEC, 5, null) as StartActivityErrno;
        }

        internal StartServiceErrno startService(string action)
        {
            string cmd = string.Format(START_SERVICE_CMD, action);
            return ExecuteShellCommand(new StartServiceErrnoFactory(), cmd, TEN_SEC, 5, null) as StartServiceErrno;
        }

        internal PackageErrno getPackages(string serialNumber, string option)
        {
            // pm list packages -f prints each package together with the path of its APK file.
            string cmd = LIST_PACKAGES_CMD;
            return ExecuteShellCommand(new PackageErrnoFactory(), cmd, TEN_SEC, 5, null) as PackageErrno;
        }

        internal NIErrno getImei(string serialNumber)
        {
            string cmd = GET_IMEI_CMD;
            // Kept as LxErrno so the type test can decide whether to log; a different errno type
            // makes the method return null.
            LxErrno o_errno = ExecuteShellCommand(new NIErrnoFactory(), cmd, TEN_SEC, 5, null);
            if (o_errno is NIErrno)
            {
                Logger.Logger.GetLogger(typeof(AdbClientCore)).Info("callprefix_IMEI: " + (o_errno as NIErrno).IMEI);
            }
            return o_errno as NIErrno;
        }

        internal CIDErrno getCID(string serialNumber)
        {
            string cmd = GET_CID_CMD;
            CIDErrno errno = ExecuteShellCommand(new CIDErrnoFactory(), cmd, TEN_SEC, 5, null) as CIDErrno;
            // Logs the CID only on a non-null result; a null is returned as is.
            if (errno != null)
            {
                Logger.Logger.GetLogger(typeof(AdbClientCore)).Info("" + errno.CID);
            }
            return errno;
        }

        internal PropErrno getProp(string serialNumber)
        {
            string cmd = GET_PROP_CMD;
            return ExecuteShellCommand(new PropErrnoFactory(), cmd, TEN_SEC, 5, null) as PropErrno;
        }

        /// <summary>
        /// True only when the version check returns OK and its version code starts with the prefix
        /// constant; errno is set on every call so the caller can inspect a failure.
        /// </summary>
        internal bool isOurServerRunning(out CheckVersionErrno errno)
        {
            errno = checkVersion();
            return errno.Code == AdbErrno.OK && errno.VersionCode.StartsWith(OUR_SERVER_VERSION_PREFIX);
        }

        internal CheckVersionErrno checkVersion()
        {
            string cmd = "";
            return ExecuteAdbCommand(SerialNumber, new CheckVersionErrnoFactory(), cmd, TEN_SEC, 5, null) as CheckVersionErrno;
        }

        /// <summary>
        /// A null serial makes prefixSerialNumber leave the arguments alone, so the command goes to
        /// the adb server itself, not to a device.
        /// </summary>
        public static StartServerErrno startServer()
        {
            return ExecuteAdbCommand(null, new StartServerErrnoFactory(), "start-server", TEN_SEC, 5, null) as StartServerErrno;
        }

        public static KillServerErrno killServer()
        {
            return ExecuteAdbCommand(null, new KillServerErrnoFactory(), "kill-server", TEN_SEC, 5, null) as KillServerErrno;
        }

        internal CatErrno remove(string path)
        {
            string cmd = string.Format("", path);
            return ExecuteShellCommand(new CatErrnoFactory(), cmd, TEN_SEC, 5, null) as CatErrno;
        }

        internal CatErrno cat(string path)
        {
            string cmd = string.Format("", path);
            return ExecuteShellCommand(new CatErrnoFactory(), cmd, TEN_SEC, 5, null) as CatErrno;
        }

        /// <summary>
        /// Same as pushByAdb without a progress callback.
        /// </summary>
        internal PushErrno push(string localPath, string remotePath)
        {
            return pushByAdb(localPath, remotePath, null);
        }

        internal PushErrno pushByAdb(string localPath, string remotePath, PushErrnoCallback callback = null)
        {
            string cmd = string.Format("", localPath, remotePath);
            // No time limit and five tries; the optional callback goes to the factory, not to the
            // executor.
            return ExecuteAdbCommand(SerialNumber, new PushErrnoFactory(callback), cmd, INDEFINITELY, 5, null) as PushErrno;
        }

        /// <summary>
        /// After adb reports OK, polls up to 50 times with 100 ms sleeps, about five seconds, for
        /// the local file or directory to appear; if it is still missing the result becomes
        /// LOCAL_NOT_DONE. A non-OK result returns at once without polling.
        /// </summary>
        internal PullErrno pull(string remotePath, string localPath, bool isTargetDir = false)
        {
            PullErrno errno = doPull(remotePath, localPath, isTargetDir);
            // The check is chosen once, so a directory pull tests Directory.Exists and a file pull
            // tests File.Exists.
            Func<bool> isLocalDone = isTargetDir
                ? new Func<bool>(() => Directory.Exists(localPath))
                : new Func<bool>(() => File.Exists(localPath));
            if (errno.Code != AdbErrno.OK)
            {
                return errno;
            }
            int tries = 50;
            while (tries > 0 && !isLocalDone())
            {
                tries--;
                Thread.Sleep(100);
            }
            if (!isLocalDone())
            {
                return new PullErrno(PullErrno.LOCAL_NOT_DONE, null);
            }
            return errno;
        }

        internal PullErrno doPull(string remotePath, string localPath, bool isTargetDir = false)
        {
            // Forwards to pullByAdb.
            return pullByAdb(remotePath, localPath);
        }

        internal PullErrno pullByAdb(string remotePath, string localPath)
        {
            string cmd = string.Format("", remotePath, localPath);
            // No time limit and five tries, like pushByAdb.
            return ExecuteAdbCommand(SerialNumber, new PullErrnoFactory(), cmd, INDEFINITELY, 5, null) as PullErrno;
        }

        internal ClearLogErrno clearLog(string serialNumber)
        {
            string cmd = "";
            return ExecuteShellCommand(new ClearLogErrnoFactory(), cmd, TEN_SEC, 5, null) as ClearLogErrno;
        }

        internal BroadcastErrno broadcast(string target, string msg)
        {
            string cmd = string.Format("", target, msg);
            // The factory also receives the command text it is parsing the result of.
            return ExecuteShellCommand(new BroadcastErrnoFactory(cmd), cmd, TEN_SEC, 5, null) as BroadcastErrno;
        }

        internal BroadcastErrno broadcast(string target, int port)
        {
            string cmd = string.Format("", target, port);
            return ExecuteShellCommand(new BroadcastErrnoFactory(cmd), cmd, TEN_SEC, 5, null) as BroadcastErrno;
        }

        internal GetBatteryInfoErrno getBatteryInfo(string serialNumber)
        {
            string cmd = "";
            return ExecuteShellCommand(new GetBatteryInfoErrnoFactory(), cmd, TEN_SEC, 5, null) as GetBatteryInfoErrno;
        }

        internal GetMemoryInfoErrno getMemoryInfo(string serialNumber)
        {
            string cmd = "";
            return ExecuteShellCommand(new GetMemoryInfoErrnoFactory(), cmd, TEN_SEC, 5, null) as GetMemoryInfoErrno;
        }

        /// <summary>
        /// If the first command does not report OK, a second command runs, and its result is
        /// returned whatever its code.
        /// </summary>
        internal GetSdInfoErrno getSdInfo(string serialNumber)
        {
            string cmd = "";
            GetSdInfoErrno errno = ExecuteShellCommand(new GetSdInfoErrnoFactory(), cmd, TEN_SEC, 5, null) as GetSdInfoErrno;
            if (errno.Code != AdbErrno.OK)
            {
                cmd = "";
                errno = ExecuteShellCommand(new GetSdInfoErrnoFactory(), cmd, TEN_SEC, 5, null) as GetSdInfoErrno;
            }
            return errno;
        }

        /// <summary>
        /// moveApp uses this to decide whether its helper file must be pushed first.
        /// </summary>
        internal FileExistsErrno fileExists(string file)
        {
            string cmd = string.Format("", file);
            return ExecuteShellCommand(new FileExistsErrnoFactory(), cmd, TEN_SEC, 5, null) as FileExistsErrno;
        }

        internal CaptureScreenErrno captureScreenIntoTmp()
        {
            string cmd = "";
            return ExecuteShellCommand(new CaptureScreenErrnoFactory(), cmd, TEN_SEC, 5, null) as CaptureScreenErrno;
        }

        internal CommonNotOutputErrno tapAt(string x, string y)
        {
            // Both coordinates are strings put into the command as given; no range or number check
            // is done here.
            string cmd = string.Format("", x, y);
            return excuteShellCmdForCommonNotOutputErrno(cmd);
        }

        internal DumpUIErrno dump(string remotePath)
        {
            string cmd = string.Format("", remotePath);
            return ExecuteShellCommand(new DumpUIErrnoFactory(), cmd, TEN_SEC, 5, null) as DumpUIErrno;
        }

        internal void stopTapping()
        {
            // Does nothing if no robot was created yet.
            if (installRobot != null)
            {
                installRobot.stop();
            }
        }

        /// <summary>
        /// Creates the robot on first call with a path under the application base directory. Always
        /// mode forces times to 10, and RenewAsync runs only when AutoClickType is set and equals
        /// the compared string, so otherwise the robot exists but is not started.
        /// </summary>
        internal void tapAtAsync(Action installSeemsFinished = null, int times = 0)
        {
            if (installRobot == null)
            {
                installRobot = new InstallRobot(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ""), this);
            }
            if (RobotConfig.Mode == AutoClickMode.Always)
            {
                times = 10;
            }
            if (!string.IsNullOrEmpty(RobotConfig.AutoClickType) && RobotConfig.AutoClickType == "")
            {
                installRobot.RenewAsync(times);
            }
        }

        internal void tapAtAsyncNew()
        {
            if (installRobot == null)
            {
                installRobot = new InstallRobot(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ""), this);
            }
            // Inverse test of tapAtAsync: for a set AutoClickType, at most one of the two methods
            // starts the robot.
            if (!string.IsNullOrEmpty(RobotConfig.AutoClickType) && RobotConfig.AutoClickType != "")
            {
                installRobot.StartNewAutoClick();
            }
        }

        /// <summary>
        /// Public route for shell commands with no expected output: ten-second limit per attempt
        /// and five tries.
        /// </summary>
        public CommonNotOutputErrno excuteShellCmdForCommonNotOutputErrno(string args)
        {
            return ExecuteShellCommand(new CommonNotOutputErrnoFactory(), args, TEN_SEC, 5, null) as CommonNotOutputErrno;
        }

        /// <summary>
        /// The move runs from a helper file on the device; it is pushed only when fileExists does
        /// not report OK, and a failed push returns FAILED wrapping the push errno without running
        /// the move.
        /// </summary>
        internal MoveAppErrno moveApp(string pakcageName, bool isMovingToInternal = false)
        {
            string moveFlag = isMovingToInternal ? "" : "";
            string cmd;
            if (fileExists("").Code != AdbErrno.OK)
            {
                PushErrno pushErrno;
                if ((pushErrno = push("", "")).Code != AdbErrno.OK)
                {
                    return new MoveAppErrno(AdbErrno.FAILED, pushErrno);
                }
            }
            // Fills in the move flag chosen from isMovingToInternal, then the package name; the
            // command runs under su with no time limit.
            cmd = string.Format(MOVE_APP_CMD, moveFlag, pakcageName);
            return ExecuteShellCommand(new MoveAppErrnoFactory(), cmd, INDEFINITELY, 5, null) as MoveAppErrno;
        }

        internal KillProcessErrno killProcess(string pid)
        {
            // kill -9 sends SIGKILL, so the process cannot catch or ignore it.
            string cmd = string.Format(KILL_PROCESS_CMD, pid);
            return ExecuteShellCommand(new KillProcessErrnoFactory(), cmd, TEN_SEC, 5, null) as KillProcessErrno;
        }

        /// <summary>
        /// Unlike ExecuteAdbCommand, adds no serial prefix and catches no Win32Exception; the
        /// caller gives the retry rule and must already have prefixed args.
        /// </summary>
        private LxErrno executeWithRetry(ChainedErrnoFactory factory, string args, int timeout, int tryTimes, LxPredicate retryPredicate, CancelTrigger cancelTrigger)
        {
            LxProducer producer = new LxProducer(() => executeOnce(factory, args, timeout, cancelTrigger));
            return new LxRetryMachine(retryPredicate, producer).run(tryTimes, 100) as AdbErrno;
        }

        /// <summary>
        /// Instance shortcut that supplies this device's SerialNumber to the static shell path.
        /// </summary>
        private LxErrno ExecuteShellCommand(ChainedErrnoFactory factory, string args, int timeout, int tryTimes, CancelTrigger cancelTrigger = null)
        {
            return ExecuteAdbShellCommand(SerialNumber, factory, args, timeout, tryTimes, cancelTrigger);
        }

        public static LxErrno ExecuteAdbShellCommand(string serialNumber, ChainedErrnoFactory factory, string args, int timeout, int tryTimes, CancelTrigger cancelTrigger = null)
        {
            // Adds the shell prefix first, so ExecuteAdbCommand later puts the serial in front of
            // the whole shell command.
            return ExecuteAdbCommand(serialNumber, factory, "" + args, timeout, tryTimes, cancelTrigger);
        }

        public static LxErrno ExecuteAdbCommand(string serialNumber, ChainedErrnoFactory factory, string args, int timeout, int tryTimes, CancelTrigger cancelTrigger = null)
        {
            // The serial prefix is added once, outside the producer, so each retry reuses the same
            // argument string.
            args = prefixSerialNumber(serialNumber, args);
            LxPredicate retryPredicate = new LxPredicate(o_errno =>
            {
                AdbErrno errno = o_errno as AdbErrno;
                // A server error restarts adb before asking for another attempt, so the retry runs
                // against a new server.
                if (errno.Code == AdbErrno.SERVER_ERROR)
                {
                    AdbClient.restartAdbAction();
                    return true;
                }
                // Only shell errors and shell exceptions retry; OK, FAILED and other codes end the
                // loop and are returned.
                return errno.Code == AdbErrno.SHELL_ERROR || errno.Code == AdbErrno.SHELL_EXCEPTION;
            });
            LxProducer producer = new LxProducer(() =>
            {
                try
                {
                    return executeOnce(factory, args, timeout, cancelTrigger);
                }
                catch (Win32Exception ex)
                {
                    Logger.Logger.GetLogger(typeof(AdbClientCore)).Error(args, ex);
                    return factory.createErrno(new CommandErrno(AdbErrno.SHELL_EXCEPTION, int.MaxValue));
                }
            });
            return new LxRetryMachine(retryPredicate, producer).run(tryTimes, 100) as AdbErrno;
        }

        private static LxErrno executeOnce(ChainedErrnoFactory factory, string args, int timeout, CancelTrigger cancelTrigger = null)
        {
            // The factory decides when output reading stops and, if its chain contains a
            // WaitOutputFinishedErrnoFactory, whether to wait for output to finish.
            CommandErrno commandErrno = runCommand(args, timeout, factory.OutputStopFlag, factory.ErrorStopFlag, factory.contains(typeof(WaitOutputFinishedErrnoFactory)), cancelTrigger);
            return factory.createErrno(commandErrno);
        }

        private static CommandErrno runCommand(string args, int timeout, ExecutorControl.StopFlagDelegate outputStopFlag, ExecutorControl.StopFlagDelegate errorStopFlag, bool isToWaitOutputFinished, CancelTrigger cancelTrigger = null)
        {
            // The adb prefix goes on here, after the serial and shell prefixes added earlier, so
            // it leads the final argument string.
            args = AdbClient.PrefixAdbArgs(args);
            Logger.Logger.GetLogger(typeof(AdbClientCore)).Debug("" + args);
            AdbExecutorControl control = new AdbExecutorControl(args);
            control.setOutputStopFlag(outputStopFlag);
            control.setErrorStopFlag(errorStopFlag);
            AdbCommandExecutor executor = new AdbCommandExecutor(control, args, null);
            EventHandler<CancelTrigger.CancelEventArgs> cancelHandler = null;
            // The cancel handler is attached before Start so a cancel during the wait reaches the
            // executor.
            if (cancelTrigger != null)
            {
                cancelHandler = (sender, cancelArgs) =>
                {
                    object cancelCode = cancelArgs.CancelCode;
                    Logger.Logger.GetLogger(typeof(AdbClientCore)).Info("" + args + "" + cancelCode);
                    executor.Cancel(cancelCode);
                };
                cancelTrigger.OnCancel += cancelHandler;
            }
            if (executor.Start())
            {
                // With a timeout, waitDone returns after at most that time, and the control's
                // ShellErrno is read whatever state the command is in.
                if (timeout == INDEFINITELY)
                {
                    control.waitDone();
                }
                else
                {
                    control.waitDone(timeout);
                }
                // Detached after the wait so a later cancel cannot reach an executor that has
                // finished.
                if (cancelTrigger != null)
                {
                    cancelTrigger.OnCancel -= cancelHandler;
                }
                // The output-finished wait happens only if the process exited and the factory
                // asked for it; the non-short-circuit & still reads both values.
                if (control.IsExited & isToWaitOutputFinished)
                {
                    control.waitUtilOutputFinished();
                }
                return control.ShellErrno;
            }
            // If the executor cannot start, STOPPED is returned without waiting.
            return new CommandErrno(CommandErrno.STOPPED, int.MaxValue);
        }

        /// <summary>
        /// Interactive version of executeWithRetry: same caller-given rule and no serial prefix or
        /// exception catch added.
        /// </summary>
        private LxErrno executeExWithRetry(ChainedErrnoFactory factory, string args, List<string> inputCmdList, int timeout, int tryTimes, LxPredicate retryPredicate, CancelTrigger cancelTrigger)
        {
            LxProducer producer = new LxProducer(() => executeExOnce(factory, args, inputCmdList, timeout, cancelTrigger));
            return new LxRetryMachine(retryPredicate, producer).run(tryTimes, 100) as AdbErrno;
        }

        /// <summary>
        /// Same retry rule and Win32Exception handling as ExecuteAdbCommand, but each attempt goes
        /// through the interactive executor; it is an instance method because it uses
        /// shellExecutorEx.
        /// </summary>
        public LxErrno ExecuteAdbCommandEx(string serialNumber, ChainedErrnoFactory factory, string args, List<string> inputCmdList, int timeout, int tryTimes, CancelTrigger cancelTrigger = null)
        {
            args = prefixSerialNumber(serialNumber, args);
            LxPredicate retryPredicate = new LxPredicate(o_errno =>
            {
                AdbErrno errno = o_errno as AdbErrno;
                if (errno.Code == AdbErrno.SERVER_ERROR)
                {
                    AdbClient.restartAdbAction();
                    return true;
                }
                return errno.Code == AdbErrno.SHELL_ERROR || errno.Code == AdbErrno.SHELL_EXCEPTION;
            });
            LxProducer producer = new LxProducer(() =>
            {
                try
                {
                    return executeExOnce(factory, args, inputCmdList, timeout, cancelTrigger);
                }
                catch (Win32Exception ex)
                {
                    Logger.Logger.GetLogger(typeof(AdbClientCore)).Error(args, ex);
                    return factory.createErrno(new CommandErrno(AdbErrno.SHELL_EXCEPTION, int.MaxValue));
                }
            });
            return new LxRetryMachine(retryPredicate, producer).run(tryTimes, 100) as AdbErrno;
        }

        private LxErrno executeExOnce(ChainedErrnoFactory factory, string args, List<string> inputCmdList, int timeout, CancelTrigger cancelTrigger = null)
        {
            // Gets stop flags and the output-finished choice from the factory, as executeOnce
            // does.
            CommandErrno commandErrno = runCommandEx(args, inputCmdList, timeout, factory.OutputStopFlag, factory.ErrorStopFlag, factory.contains(typeof(WaitOutputFinishedErrnoFactory)), cancelTrigger);
            return factory.createErrno(commandErrno);
        }

        private CommandErrno runCommandEx(string args, List<string> inputCmdList, int timeout, ExecutorControl.StopFlagDelegate outputStopFlag, ExecutorControl.StopFlagDelegate errorStopFlag, bool isToWaitOutputFinished, CancelTrigger cancelTrigger = null)
        {
            args = AdbClient.PrefixAdbArgs(args);
            Logger.Logger.GetLogger(typeof(AdbClientCore)).Debug("" + args);
            AdbExecutorControl control = new AdbExecutorControl(args);
            control.setOutputStopFlag(outputStopFlag);
            control.setErrorStopFlag(errorStopFlag);
            // The executor is built with the args of the first call only; later calls pass just a
            // new control and input list through Init.
            if (shellExecutorEx == null)
            {
                shellExecutorEx = new AdbShellCommandExecutorEx(args, null);
            }
            shellExecutorEx.Init(control, inputCmdList);
            AdbShellCommandExecutorEx executor = shellExecutorEx;
            EventHandler<CancelTrigger.CancelEventArgs> cancelHandler = null;
            if (cancelTrigger != null)
            {
                cancelHandler = (sender, cancelArgs) =>
                {
                    object cancelCode = cancelArgs.CancelCode;
                    Logger.Logger.GetLogger(typeof(AdbClientCore)).Info("" + args + "" + cancelCode);
                    executor.Cancel(cancelCode);
                };
                cancelTrigger.OnCancel += cancelHandler;
            }
            // From here on, the steps match runCommand: wait with or without a limit, detach the
            // cancel handler, optionally wait for output, and return the control's errno.
            if (executor.Start())
            {
                if (timeout == INDEFINITELY)
                {
                    control.waitDone();
                }
                else
                {
                    control.waitDone(timeout);
                }
                if (cancelTrigger != null)
                {
                    cancelTrigger.OnCancel -= cancelHandler;
                }
                if (control.IsExited & isToWaitOutputFinished)
                {
                    control.waitUtilOutputFinished();
                }
                return control.ShellErrno;
            }
            return new CommandErrno(CommandErrno.STOPPED, int.MaxValue);
        }

        internal bool isAdbPortAvailable()
        {
            // Checks whether the adb server port is free for TCP on this machine.
            return Netport.isTcpPortAvailable(ADB_PORT);
        }

        internal int getProcessIdListeningOnAdbPort()
        {
            // Returns the id of the process that Netport finds listening on the adb port.
            return Netport.getProcessIdListeningOnPort(Netport.MyProtocolType.TCP, ADB_PORT);
        }

        /// <summary>
        /// A null serial returns args unchanged for server-level commands; otherwise the serial is
        /// put in front of args.
        /// </summary>
        private static string prefixSerialNumber(string serialNumber, string args)
        {
            if (serialNumber == null)
            {
                return args;
            }
            return "" + serialNumber + "" + args;
        }

        internal AbiErrno getABI()
        {
            // getprop ro.product.cpu.abi prints the device's primary CPU ABI.
            string cmd = GET_ABI_CMD;
            LxErrno o_errno = ExecuteShellCommand(new AbiErrnoFactory(), cmd, TEN_SEC, 5, null);
            if (o_errno is AbiErrno)
            {
                Logger.Logger.GetLogger(typeof(AdbClientCore)).Info("" + (o_errno as AbiErrno).Abi);
            }
            return o_errno as AbiErrno;
        }
    }
}
