/*
 * Keeps one daily Windows shutdown time and whether it is armed, persists both as a small JSON
 * file beside the application, and shuts the machine down when the clock reaches that time.
 * InitTask starts a one-second timer once, then loads the file into memory. AddShutdownTask and
 * CancelShutdownTask write the file first and change the shared static state only after the write
 * succeeds. Reads and writes of sShutTime and IsShutdown go through sShutTimeLocker, so the timer
 * callback sees a matching pair. ShutdownByCmd and RebootWindowsByCmd run the system shutdown
 * command.
 */
using Logger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Tools;

namespace ClientUtils
{
    /// <summary>
    /// task for win client
    /// </summary>
    public class WinTaskForShutdown
    {
        // 读关机时间对象的锁
        private static ReaderWriterObjectLocker sShutTimeLocker = new ReaderWriterObjectLocker();
        // 定时关机时间
        private static ShutdownTime sShutTime;
        // 配置文件的绝对路径
        private static string sFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "winTask.txt");
        // 定时间隔时间
        private static TimeSpan sIntervalTimeSpan = new TimeSpan(0, 0, 5);
        // 定时器
        private static System.Timers.Timer sTimer;

        /// <summary>
        /// 是否是关机状态
        /// </summary>
        public static bool IsShutdown { get; private set; } = false;
        /// <summary>
        /// 获取关机时间
        /// </summary>
        /// <returns>关机时间</returns>
        public static ShutdownTime GetShutdownTime()
        {
            // The read lock is held only while the reference is returned; callers get the shared
            // ShutdownTime object itself.
            using (sShutTimeLocker.ReadLock())
            {
                return sShutTime;
            }
        }
        /// <summary>
        /// 初始化任务：
        /// 1 读取关机时间到内存
        /// 2 启动定时器
        /// </summary>
        public static void InitTask()
        {
            // The timer is built only on the first call; later calls skip straight to reloading
            // the file.
            if (sTimer == null)
            {
                sTimer = new System.Timers.Timer(1000);
                sTimer.Enabled = true;
                sTimer.Elapsed += new System.Timers.ElapsedEventHandler((Object o, System.Timers.ElapsedEventArgs e) => {
                    // The check window runs from five seconds before now to five seconds after, so
                    // a one-second tick cannot step over the target second. For example, with a
                    // target of 23:00:00, a tick at 22:59:57 has a window of 22:59:52 to 23:00:02
                    // and fires.
                    DateTime lastTime = DateTime.Now - sIntervalTimeSpan;
                    using (sShutTimeLocker.ReadLock())
                    {
                        if (IsShutdown && sShutTime != null)
                        {
                            DateTime curTime = DateTime.Now + sIntervalTimeSpan;
                            // The target is placed on the date of lastTime, so the comparison only
                            // uses today's time of day and the schedule repeats every day.
                            DateTime shutTime = new DateTime(lastTime.Year, lastTime.Month, lastTime.Day, sShutTime.Hour, sShutTime.Minute, sShutTime.Second);
                            if (lastTime <= shutTime && shutTime <= curTime)
                            {
                                ShutdownWindows();
                            }
                        }
                    }
                });
                // Until the file has been loaded below, IsShutdown is false and the callback does
                // nothing.
                sTimer.Start();
            }
            // 重置关机时间
            if (File.Exists(sFilePath))
            {
                Exception ex = null;
                bool isShutdown = false;
                // An empty first line gives a null time and false with no exception, which clears
                // any armed state held in memory.
                ShutdownTime readShutTime = readShutdownTime(sFilePath, out isShutdown, out ex);
                if (ex == null)
                {
                    using (sShutTimeLocker.WriteLock())
                    {
                        IsShutdown = isShutdown;
                        sShutTime = readShutTime;
                    }
                }
                else
                {
                    // If the read fails, the in-memory state is left as it was.
                    Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error("初始化关机模块中，读关机时间历史失败", ex);
                }
            }
        }
        /// <summary>
        /// 设置/重置定时关机任务
        /// </summary>
        /// <param name="shutdownTime">关机时间</param>
        /// <param name="isShutdown">true为关机状态，false为取消关机状态</param>
        /// <param name="error">错误信息</param>
        public static void AddShutdownTask(ShutdownTime shutdownTime, bool isShutdown, out string error)
        {
            // A null time throws instead of reporting through error; invalid fields are reported
            // through error instead.
            if (shutdownTime == null)
            {
                throw new ArgumentNullException("关闭时间对象为null");
            }
            error = null;
            // The ShutdownTime constructor does not check ranges, so this check is what keeps the
            // stored value decodable.
            if (shutdownTime.Hour < 0 || shutdownTime.Hour > 23 || shutdownTime.Minute < 0 || shutdownTime.Minute > 59 || shutdownTime.Second < 0 || shutdownTime.Second > 59)
            {
                error = "时间值超过正常时间范围";
                return;
            }

            // 保存关机时间
            Exception ex = null;
            // The file is written before memory changes, so on a failed save neither the file nor
            // the running schedule takes the new time.
            saveShutdownTime(sFilePath, shutdownTime, isShutdown, out ex);
            if (ex != null)
            {
                error = "保存关机时间出错";
                Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error(error, ex);
                return;
            }
            using (sShutTimeLocker.WriteLock())
            {
                IsShutdown = isShutdown;
                sShutTime = shutdownTime;
            }
        }
        /// <summary>
        /// 取消定时关机任务
        /// </summary>
        public static bool CancelShutdownTask()
        {
            // The whole save runs under the write lock, so the timer cannot act on the old state
            // while the file is being changed.
            using (sShutTimeLocker.WriteLock())
            {
                Exception ex = null;
                // The current time is written back unchanged; only the armed flag is cleared.
                saveShutdownTime(sFilePath, sShutTime, false, out ex);
                if (ex == null)
                {
                    IsShutdown = false;
                    return true;
                }
                else
                {
                    Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error("取消关机失败", ex);
                    return false;
                }
            }
        }
        /// <summary>
        /// 关机
        /// </summary>
        public static bool ShutdownWindows()
        {
            // The command gets a ten-second delay before Windows shuts down.
            bool result = ShutdownByCmd(10);
            if (result == false)
            {
                Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error("尝试关机不成功");
            }
            return result;
        }
        private static void saveShutdownTime(string path, ShutdownTime shutdownTime, bool isShutdown, out Exception ex)
        {
            ex = null;
            try
            {
                using (StreamWriter sw = new StreamWriter(sFilePath, false))
                {
                    // Packs the time as HHMMSS in one integer; for example, 23:05:09 becomes
                    // 230509. A null time is stored as 0.
                    int hms = shutdownTime == null ? 0 : shutdownTime.Hour * 10000 + shutdownTime.Minute * 100 + shutdownTime.Second;
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("time", hms.ToString());
                    data.Add("isShutdown", isShutdown.ToString());
                    // The file holds one JSON object whose two fields are strings, for example
                    // {"time":"230509","isShutdown":"True"}.
                    string jason = JsonConvert.SerializeObject(data);
                    sw.Write(jason);
                    sw.Flush();
                }
            }
            catch (Exception e)
            {
                // Any I/O or serialisation error is handed back through ex instead of being
                // thrown.
                ex = e;
            }
        }
        private static ShutdownTime readShutdownTime(string path, out bool isShutdown, out Exception ex)
        {
            isShutdown = false;
            ex = null;
            try
            {
                using (StreamReader sr = new StreamReader(sFilePath))
                {
                    ShutdownTime shutTime = null;
                    // Only the first line is read, which matches the single line the save method
                    // writes.
                    string read = sr.ReadLine();
                    if (!string.IsNullOrEmpty(read))
                    {
                        Dictionary<string, string> data = JsonConvert.DeserializeObject<Dictionary<string, string>>(read);
                        // If either key is missing, the indexer throws, and the catch reports it
                        // through ex.
                        string saveTime = data["time"];
                        string saveIsShutdown = data["isShutdown"];

                        int hms = Convert.ToInt32(saveTime);
                        // Reverses the HHMMSS packing: for 230509, hour is 23, minute is (230509 -
                        // 230000) / 100 = 5, and second is 509 - 500 = 9.
                        int hour = hms / 10000;
                        int minute = (hms - hour * 10000) / 100;
                        int second = (hms - hour * 10000 - minute * 100);
                        // Matches bool.ToString output ignoring case; any other text reads as not
                        // armed.
                        isShutdown = saveIsShutdown.Equals("True", StringComparison.OrdinalIgnoreCase);
                        shutTime = new ShutdownTime(hour, minute, second);
                    }
                    return shutTime;
                }
            }
            catch (Exception e)
            {
                ex = e;
                return null;
            }
        }
        /// <summary>
        /// 使用cmd命令关机
        /// </summary>
        /// <param name="secs">等待秒数</param>
        /// <returns>true：成功，false：失败</returns>
        public static bool ShutdownByCmd(int secs)
        {
            bool result = false;
            // A negative delay is clamped to zero, which means shut down immediately.
            if (secs < 0)
                secs = 0;
            Process shutdown = null;
            try
            {
                shutdown = new Process();
                shutdown.EnableRaisingEvents = true;
                shutdown.StartInfo.FileName = "shutdown";
                // The -s switch requests a shutdown and -t sets the delay in seconds.
                shutdown.StartInfo.Arguments = "-s -t " + secs;
                shutdown.StartInfo.CreateNoWindow = true;
                shutdown.StartInfo.UseShellExecute = false;
                shutdown.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                shutdown.Start();
                // True only means the process started; the command's own exit code is never
                // checked.
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error("关闭系统异常", ex);
                result = false;
            }
            finally
            {
                if (shutdown != null)
                {
                    // Disposing releases the process handle without waiting for the command to
                    // finish.
                    shutdown.Dispose();
                    shutdown = null;
                }
            }
            return result;
        }
        /// <summary>
        /// 使用cmd命令重启
        /// </summary>
        /// <param name="secs">等待秒数</param>
        /// <returns>true：成功，false：失败</returns>
        public static bool RebootWindowsByCmd(int secs)
        {
            bool result = false;
            if (secs < 0)
                secs = 0;
            Process shutdown = null;
            try
            {
                shutdown = new Process();
                shutdown.EnableRaisingEvents = true;
                shutdown.StartInfo.FileName = "shutdown";
                // Same as ShutdownByCmd except -r, which requests a restart instead of a shutdown.
                shutdown.StartInfo.Arguments = "-r -t " + secs;
                shutdown.StartInfo.CreateNoWindow = true;
                shutdown.StartInfo.UseShellExecute = false;
                shutdown.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                shutdown.Start();
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(WinTaskForShutdown)).Error("重启系统异常", ex);
                result = false;
            }
            finally
            {
                if (shutdown != null)
                {
                    shutdown.Dispose();
                    shutdown = null;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Holds a time of day as three plain integers, with no range checks.
    /// </summary>
    public class ShutdownTime
    {
        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public ShutdownTime(int hour, int minute, int second)
        {
            Hour = hour;
            Minute = minute;
            Second = second;
        }
    }
}
