/*
 * Builds PackageErrno results from "package:X=Y" listing output. newErrno returns
 * PERMISSION_DENIED when the output contains "Permission denied". Otherwise it cuts the output at
 * each CRLF, trims the pieces, and feeds them, then any unterminated tail, to ProcessNewLines.
 * Each matching line is stored keyed by the text after the first '=', with the text between
 * "package:" and that '=' as the value. The chained device-exception and blank-output checks build
 * results with a null dictionary.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    public class PackageErrnoFactory : ChainedErrnoFactory
    {
        const string OK = "OK";
        const string Fail = "Fail";
        const string PermissionDeniedString = "Permission denied";
        /// <summary>
        /// Example: "package:/data/app/base.apk=com.example" gives group 1 "/data/app/base.apk" and
        /// group 2 "com.example"; the lazy first group stops at the first '='.
        /// </summary>
        const string ITEM_REGEX = "^package:(.+?)=(.+)$";
        /// <summary>
        /// Created once per factory and never cleared, so every call adds to and returns this same
        /// dictionary, including entries from earlier outputs.
        /// </summary>
        Dictionary<string, string> _packageNames;

        public PackageErrnoFactory()
        {
            _packageNames = new Dictionary<string, string>();
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new PackageErrno(code, errno, null);
        }

        public override AdbErrno newErrno(CommandErrno errno)
        {
            List<string> temp;
            int i;
            string line;

            if (errno.Output.Contains(PermissionDeniedString))
            {
                return new PackageErrno(AdbErrno.PERMISSION_DENIED, errno, null);
            }

            temp = new List<string>();
            string leftover = null;
            int lastIndex = 0;
            // Only CRLF separates lines; bare LF output stays one piece, and since '.' does not
            // cross a newline, it can only match if it holds one line.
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
                // The unterminated tail is passed untrimmed, so trailing spaces on it stop the '$'
                // anchor from matching.
                ProcessNewLines(new string[] {leftover});
            }

            return new PackageErrno(AdbErrno.OK, errno, _packageNames);
        }

        protected void ProcessNewLines(string[] lines)
        {
            foreach (string line in lines)
            {
                if (line.Trim().Length>0)
                {
                    Match match = Regex.Match(line, ITEM_REGEX, RegexOptions.Compiled);
                    if (match.Success)
                    {
                        // A repeated package name replaces its earlier value instead of throwing,
                        // so the last line listed wins.
                        if (_packageNames.ContainsKey(match.Groups[2].Value))
                        {
                            _packageNames[match.Groups[2].Value] = match.Groups[1].Value;
                        }
                        else
                        {
                            _packageNames.Add(match.Groups[2].Value, match.Groups[1].Value);
                        }
                    }
                }
            }
        }
    }
}
