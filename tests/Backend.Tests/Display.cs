using System;
using System.Diagnostics;

namespace Backend.Tests
{
    /// <summary>
    /// One X display for the fixtures that need one (windows and the client's Forms timers; each
    /// AppDomain reads DISPLAY once): the DISPLAY given, else an Xvfb of its own while any of them runs.
    /// </summary>
    internal static class Display
    {
        private static readonly object gate = new object();
        private static Process xvfb;
        private static int users;

        internal static void Ensure()
        {
            lock (gate)
            {
                users++;
                if (xvfb == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                {
                    xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
                    Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
                }
            }
        }

        internal static void Release()
        {
            lock (gate)
            {
                if (--users == 0 && xvfb != null)
                {
                    xvfb.Kill();
                    xvfb.WaitForExit(5000);
                    xvfb = null;
                    Environment.SetEnvironmentVariable("DISPLAY", null);
                }
            }
        }
    }
}
