/*
 * Builds NIErrno results from output made of key=value lines. newErrno returns PERMISSION_DENIED
 * if the output contains "Permission denied". Otherwise it cuts the output at each CRLF, trims the
 * pieces, and passes them, then any unterminated tail, to ProcessNewLines. That method stores the
 * value of the first line whose key, with slashes removed and lower-cased, is
 * ro.product.cpu.abilist. The chained checks build NIErrno through specificErrno with a null
 * value.
 */
using System.Collections.Generic;
using Tools;

namespace Adb
{
    public class NIErrnoFactory : ChainedErrnoFactory
    {
        const string OK = "OK";
        const string Fail = "Fail";
        /// <summary>
        /// Never reset, so a later output on the same instance that lacks the key still returns the
        /// value found earlier.
        /// </summary>
        private string mie;

        public NIErrnoFactory()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new NIErrno(code, errno, null);
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            List<string> temp;
            int i;
            string line;

            if (errno.Output.Contains("Permission denied"))
            {
                return new NIErrno(AdbErrno.PERMISSION_DENIED, errno, null);
            }

            temp = new List<string>();
            string leftover = null;
            int lastIndex = 0;
            // Only CRLF ends a line here; output using bare LF stays in one piece and reaches the
            // leftover branch.
            while ( (i=errno.Output.IndexOf("\x0d\x0a", lastIndex)) != -1 )//\r\n
            {
                line = errno.Output.Substring(lastIndex, i-lastIndex);
                line = line.Trim();
                temp.Add(line);

                lastIndex = i + 2;
            }
            // With no CRLF at all, lastIndex is still 0 and the whole output becomes the leftover.
            leftover = errno.Output.Substring(lastIndex);

            ProcessNewLines(temp.ToArray());
            temp.Clear();
            if (!string.IsNullOrEmpty(leftover))
            {
                ProcessNewLines(new string[] {leftover});
            }

            return new NIErrno(AdbErrno.OK, errno, mie);
        }

        protected void ProcessNewLines(string[] lines)
        {
            foreach (string line in lines)
            {
                if (line.Trim().Length > 0)
                {
                    string[] items = line.Split('=');
                    // Example: "ro.product.cpu.abilist=arm64-v8a,armeabi" splits in two and sets
                    // mie to "arm64-v8a,armeabi"; a value holding another '=' makes three parts
                    // and is ignored.
                    if (items.Length == 2 && items[0].Replace("/","").Trim().ToLower().Equals("ro.product.cpu.abilist"))
                    {
                        mie = items[1].Trim();
                        break;
                    }
                }
            }
        }
    }
}
