/*
 * Builds PropErrno results from "[name]: [value]" property output. newErrno returns
 * PERMISSION_DENIED when the output contains "Permission denied". Otherwise it cuts the output at
 * each CRLF, trims the pieces, and feeds them, then any unterminated tail, to ProcessNewLines.
 * Each matching line goes into a dictionary, except the two build-version lines it skips by
 * prefix. The chained device-exception and blank-output checks build results with a null
 * dictionary.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    public class PropErrnoFactory : ChainedErrnoFactory
    {
        const string OK = "OK";
        const string Fail = "Fail";
        const string PermissionDeniedString = "Permission denied";
        /// <summary>
        /// Example: "[ro.product.model]: [Pixel 7]" gives key "ro.product.model" and value "Pixel
        /// 7"; the value may be empty, as in "[x]: []".
        /// </summary>
        const string ITEM_REGEX =  @"^\[([^]]+)\]\:\s*\[(.*)\]$";
        /// <summary>
        /// Kept for the factory's lifetime and returned by every successful call, so entries
        /// accumulate across calls.
        /// </summary>
        Dictionary<string, string> _props;

        public PropErrnoFactory()
        {
            _props = new Dictionary<string, string>();
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new PropErrno(code, errno, null);
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            List<string> temp;
            int i;
            string line;

            if (errno.Output.Contains(PermissionDeniedString))
            {
                return new PropErrno(AdbErrno.PERMISSION_DENIED, errno, null);
            }

            temp = new List<string>();
            string leftover = null;
            int lastIndex = 0;
            // Only CRLF separates lines; the tail after the last CRLF is handled separately below.
            while ( (i=errno.Output.IndexOf("\x0d\x0a", lastIndex)) != -1 )//\r\n
            {
                line = errno.Output.Substring(lastIndex, i-lastIndex);
                line = line.Trim();
                temp.Add(line);

                lastIndex = i + 2;
            }
            leftover = errno.Output.Substring(lastIndex);

            ProcessNewLines(temp.ToArray());
            temp.Clear();
            if (!string.IsNullOrEmpty(leftover))
            {
                // The tail is passed untrimmed, so trailing spaces after its closing bracket stop
                // the '$' anchor from matching.
                ProcessNewLines(new string[] {leftover});
            }

            return new PropErrno(AdbErrno.OK, errno, _props);
        }

        protected void ProcessNewLines(string[] lines)
        {
            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line) 
                    && !line.StartsWith("[ro.build.version.sdk]")
                    && !line.StartsWith("[ro.build.version.release]")
                    )
                {
                    Match match = Regex.Match(line, ITEM_REGEX, RegexOptions.Compiled);
                    if (match.Success)
                    {
                        string k = match.Groups[1].Value.Trim();
                        string v = match.Groups[2].Value.Trim();
                        // Skips names that are only whitespace, since [^]]+ alone lets "[ ]: [v]"
                        // through.
                        if (k.Length > 0)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated key, whether
                            // it repeats within one output or comes again on a later call to the
                            // same instance.
                            _props.Add(k, v);
                        }
                    }
                }
            }
        }
    }
}
