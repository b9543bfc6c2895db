/*
 * Shows, hides and closes an on-screen keyboard. The static constructor chooses once between an
 * external keyboard program found beside the application's parent folder and the system touch
 * keyboard, and binds the three delegates to match. The external keyboard is located by its window
 * title and controlled with custom window messages. When showing it fails, a background restart
 * kills and relaunches the program, and a lock plus an atomic flag keep launches and restarts from
 * overlapping.
 */
using Logger;
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ClientUtils
{
    public class KeyBoardManager
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = false)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        const int WM_USER = 1024;
        /// <summary>
        /// WM_USER is the Windows private-message base (1024), so these are 2024 to 2027.
        /// </summary>
        const int CUSTOM_SHOW_WINDOW = WM_USER + 1000;
        const int CUSTOM_HIDE_WINDOW = WM_USER + 1001;
        const int CUSTOM_SET_WINDOW_TO_BOTTOM = WM_USER + 1002;
        const int CUSTOM_CLOSE_WINDOW = WM_USER + 1003;

        private static string sKeyboardExePath;

        /// <summary>
        /// Exact window title passed to FindWindow with no class name, used to tell whether the
        /// keyboard is running.
        /// </summary>
        private static string sKeyboardWindowName = "FZS软键盘-www.torrovo.com";

        private delegate void KeyboardAction();

        private static KeyboardAction sShowKeyBoard;
        private static KeyboardAction sHideKeyBoard;
        private static KeyboardAction sCloseKeyBoard;

        /// <summary>
        /// 0 when idle, 1 while a restart runs. It is swapped atomically so a concurrent restart
        /// request is dropped rather than queued.
        /// </summary>
        private static int mRestartKeyboardLockFlag = 0;

        /// <summary>
        /// Serializes launches, so a second caller waits through the first launch's polling of up
        /// to about 5.1 seconds.
        /// </summary>
        private static object mStartCustomKeyBoardLock = new object();

        static KeyBoardManager()
        {
            // The base directory's parent: for a base of X\bin\ this is X, and the program is
            // looked for in a subfolder of X.
            DirectoryInfo binDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            sKeyboardExePath = Path.Combine(binDir.FullName, @"DratenixKeyboard\DratenixKeyboard.exe");

            if (File.Exists(sKeyboardExePath))
            {
                sShowKeyBoard = new KeyboardAction(showCustomKeyBoard);
                sHideKeyBoard = new KeyboardAction(hideCustomKeyBoard);
                sCloseKeyBoard = new KeyboardAction(closeCustomKeyboard);
            }
            else
            {
                sShowKeyBoard = new KeyboardAction(showSystemKeyBoard);
                sHideKeyBoard = new KeyboardAction(hideSystemKeyBoard);
                // The system keyboard has no separate close, so closing kills it the same way
                // hiding does.
                sCloseKeyBoard = new KeyboardAction(hideSystemKeyBoard);
            }
        }

        /// <summary>
        /// Acts only for the external keyboard. If no window is found, a pool thread waits 15
        /// seconds and rechecks, then launches only if the window is still absent.
        /// </summary>
        public static void InitKeyBoard()
        {
            if (File.Exists(sKeyboardExePath))
            {
                IntPtr keyboard = FindWindow(null, sKeyboardWindowName);
                if (keyboard == IntPtr.Zero)
                {
                    ThreadPool.QueueUserWorkItem((_) =>
                    {
                        int times = 15;
                        while (times-- > 0)
                        {
                            Thread.Sleep(1000);
                        }
                        keyboard = FindWindow(null, sKeyboardWindowName);
                        if (keyboard == IntPtr.Zero)
                        {
                            startCustomKeyBoard();
                        }
                    });
                }
            }
        }

        private static void startCustomKeyBoard()
        {
            try
            {
                lock (mStartCustomKeyBoardLock)
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = sKeyboardExePath;
                    startInfo.CreateNoWindow = false;
                    startInfo.WindowStyle = ProcessWindowStyle.Normal;
                    Process p = new Process();
                    p.StartInfo = startInfo;
                    p.Start();
                    // A first 100 ms pause, then up to 50 more checks 100 ms apart. The method
                    // returns after the window appears or the time runs out; it does not report
                    // which.
                    Thread.Sleep(100);
                    if (FindWindow(null, sKeyboardWindowName) == IntPtr.Zero)
                    {
                        //等待5s
                        int times = 50;
                        while (times-- > 0)
                        {
                            Thread.Sleep(100);
                            if (FindWindow(null, sKeyboardWindowName) != IntPtr.Zero)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Logger.Logger.GetLogger("虚拟键盘管理").Error("启动自定义键盘异常", ex); }
        }

        private static void restartCustomKeyBoard()
        {
            // Only the caller that flips the flag from 0 to 1 restarts; the flag returns to 0 once
            // the launch attempt ends.
            if (Interlocked.Exchange(ref mRestartKeyboardLockFlag, 1) == 0)
            {
                Logger.Logger.GetLogger("虚拟键盘管理").Info("尝试重启虚拟键盘");
                //关闭已经存在的键盘
                try
                {
                    // Kills every process with the program's file name, not only the instance
                    // found by title, so a hung copy is cleared before the relaunch.
                    Process[] plist = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(sKeyboardExePath));
                    foreach (Process p in plist)
                    {
                        p.Kill();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger("虚拟键盘管理").Error("尝试关闭自定义键盘异常（关闭再重新启动键盘）", ex);
                }

                startCustomKeyBoard();

                Interlocked.Exchange(ref mRestartKeyboardLockFlag, 0);
            }
        }

        public static void ShowKeyBoard()
        {
            sShowKeyBoard();
        }

        public static void HideKeyBoard()
        {
            sHideKeyBoard();
        }

        public static void CloseKeyBoard()
        {
            sCloseKeyBoard();
        }

        private static void showCustomKeyBoard()
        {
            IntPtr keyboard = FindWindow(null, sKeyboardWindowName);
            // SendMessage waits for the keyboard to handle the message. A zero result counts as
            // success; a missing window or nonzero result triggers one restart and one retry on a
            // pool thread, so the caller never waits for it.
            if (keyboard == IntPtr.Zero || SendMessage(keyboard, CUSTOM_SHOW_WINDOW, 0, 0) != IntPtr.Zero)
            {
                ThreadPool.QueueUserWorkItem((_) =>
                {
                    //此时可能正好在重启键盘
                    Logger.Logger.GetLogger("虚拟键盘管理").Info("显示不出自定义键盘，将尝试重启它");
                    restartCustomKeyBoard();
                    keyboard = FindWindow(null, sKeyboardWindowName);
                    if (keyboard == IntPtr.Zero || SendMessage(keyboard, CUSTOM_SHOW_WINDOW, 0, 0) != IntPtr.Zero)
                    {
                        Logger.Logger.GetLogger("虚拟键盘管理").Error("显示自定义键盘异常");
                    }
                });
            }
        }

        private static void hideCustomKeyBoard()
        {
            IntPtr keyboard = FindWindow(null, sKeyboardWindowName);
            // Unlike showing, hiding and closing only log a failure and never restart the
            // keyboard.
            if (keyboard == IntPtr.Zero || SendMessage(keyboard, CUSTOM_HIDE_WINDOW, 0, 0) != IntPtr.Zero)
            {
                Logger.Logger.GetLogger("虚拟键盘管理").Error("隐藏自定义键盘异常");
            }
        }

        private static void closeCustomKeyboard()
        {
            IntPtr keyboard = FindWindow(null, sKeyboardWindowName);
            if (keyboard == IntPtr.Zero || SendMessage(keyboard, CUSTOM_CLOSE_WINDOW, 0, 0) != IntPtr.Zero)
            {
                Logger.Logger.GetLogger("虚拟键盘管理").Error("关闭自定义键盘异常");
            }
        }

        private static void showSystemKeyBoard()
        {
            try
            {
                // Builds the path from the SystemDrive variable, e.g. C:\Program Files\Common
                // Files\Microsoft Shared\ink\tabtip.exe; nothing happens if the file is missing.
                string systemKeyboardExePath = Path.Combine(Environment.GetEnvironmentVariable("SystemDrive") + @"\", @"Program Files\Common Files\Microsoft Shared\ink\tabtip.exe");
                if (File.Exists(systemKeyboardExePath))
                {
                    Process.Start(systemKeyboardExePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger("虚拟键盘管理").Error("显示系统键盘异常", ex);
            }
        }

        private static void hideSystemKeyBoard()
        {
            try
            {
                // Hiding kills every running process of the system touch keyboard.
                Process[] plist = Process.GetProcessesByName("tabtip");
                if (plist != null)
                {
                    for (int index = 0; index < plist.Length; ++index)
                    {
                        plist[index].Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger("虚拟键盘管理").Error("关闭系统键盘异常", ex);
            }
        }

    }
}
