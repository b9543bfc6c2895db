using System.Collections.Generic;
using System.Text;
using Tools;

namespace Adb
{
    /// <summary>Runs the adb program with one command line under the control given.</summary>
    public class AdbCommandExecutor
    {
        private ExecutorControl control;
        private string args;
        private Encoding encoding;

        public AdbCommandExecutor(ExecutorControl control, string args, Encoding encoding)
        {
            this.control = control;
            this.args = args;
            this.encoding = encoding;
        }

        /// <summary>Throws Win32Exception when the adb program cannot be started.</summary>
        public bool Start()
        {
            control.start(AdbClient.GetAdbExeName(), args, encoding, null);
            return true;
        }

        public void Cancel(object code)
        {
            control.stop(code);
        }
    }

    /// <summary>
    /// Runs the adb program with the command line it was made with and writes each input line of
    /// the current run to it; Init sets up the next run.
    /// </summary>
    public class AdbShellCommandExecutorEx
    {
        private string args;
        private Encoding encoding;
        private ExecutorControl control;
        private List<string> inputCmdList;

        public AdbShellCommandExecutorEx(string args, Encoding encoding)
        {
            this.args = args;
            this.encoding = encoding;
        }

        public void Init(ExecutorControl control, List<string> inputCmdList)
        {
            this.control = control;
            this.inputCmdList = inputCmdList;
        }

        public bool Start()
        {
            control.start(AdbClient.GetAdbExeName(), args, encoding, inputCmdList);
            return true;
        }

        public void Cancel(object code)
        {
            control.stop(code);
        }
    }
}
