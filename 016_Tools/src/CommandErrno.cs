namespace Tools
{
    /// <summary>
    /// What one run of a program gave: how it ended (Code), its exit code and what it wrote to
    /// standard output and standard error.
    /// </summary>
    public class CommandErrno : LxErrno
    {
        /// <summary>The program was stopped (by a stop flag or a time limit) or never started.</summary>
        public static readonly object STOPPED = "STOPPED";

        /// <summary>The program ran to its end.</summary>
        internal static readonly object EXITED = "EXITED";

        public object Code { get; private set; }

        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        public string Error { get; private set; }

        public CommandErrno(object code, int exitCode)
            : this(code, exitCode, null, null)
        {
        }

        internal CommandErrno(object code, int exitCode, string output, string error)
            : base(null)
        {
            Code = code;
            ExitCode = exitCode;
            Output = output;
            Error = error;
        }

        public override string ToString()
        {
            return string.Format("code: {0}, exit code: {1}, output: {2}, error: {3}", Code, ExitCode, Output, Error);
        }
    }
}
