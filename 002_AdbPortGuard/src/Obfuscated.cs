namespace B0Gd5Xvcb9xGfrtLVL
{
    /// <summary>Stand-in for the obfuscator's startup guard base class: it does nothing.</summary>
    internal class GuardBase
    {
    }
}

namespace AdbPortGuard
{
    /// <summary>
    /// The adb recovery contract: start the client's own adb server, stop it, restart it; each
    /// true when it worked.
    /// </summary>
    internal interface IAdbRecovery
    {
        bool StartAdb();

        bool StopAdb();

        bool RestartAdb();
    }
}

namespace ResourceStrings
{
    /// <summary>
    /// Stand-in for a hidden-string table: every string lookup gives string.Empty (the strings are
    /// not recovered). NA4w1JbHJ is an obfuscator switch answering, per index, the value under which
    /// the code it guards does its job.
    /// </summary>
    public static class H41JbHoJN89LA1o12Y
    {
        public static string n89BLA1o1(int index)
        {
            return string.Empty;
        }

        /// <summary>Index 12 guards the work of AdbRecoveryWorker.KillOwnAdb: true.</summary>
        public static bool NA4w1JbHJ(int index)
        {
            return index == 12;
        }
    }

    /// <summary>Stand-in for a hidden-string table: every lookup gives string.Empty.</summary>
    public static class StringLookup
    {
        public static string aVaR0aaJej(int index)
        {
            return string.Empty;
        }
    }
}
