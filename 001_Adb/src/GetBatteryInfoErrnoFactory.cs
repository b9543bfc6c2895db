/*
 * Reads the battery level from a command's text output. Device errors and empty output are mapped
 * first. Then each line is scanned for a level entry, and the first match supplies the value; no
 * matching line gives FAILED.
 */
using System;
using System.Runtime.CompilerServices;
using Tools;
using System.IO;
using System.Text.RegularExpressions;

namespace Adb
{
    public class GetBatteryInfoErrnoFactory : ChainedErrnoFactory
    {
        /// <summary>
        /// "[power ]" is a character class, so exactly one of p, o, w, e, r or a space must come
        /// right before "level: ". For example, "  level: 85" yields "85", while "batterylevel: 85"
        /// does not match.
        /// </summary>
        static readonly Regex HEAD_MATCH = new Regex(@".*[power ]level: ([0-9]+)");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetBatteryInfoErrnoFactory()
            : base()
        {
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            using (StringReader reader = new StringReader(errno.Output))
            {
                string str = null;
                Match match = null;

                while ((str = reader.ReadLine()) != null)
                {
                    // Lowercased first, so "Level: 85" also matches the lowercase pattern; the
                    // captured value is digits only.
                    str = str.ToLower();
                    if ((match = HEAD_MATCH.Match(str)).Success)
                    {
                        string value = match.Groups[1].Value;
                        // Returns on the first matching line, so later lines are not read; the
                        // level is passed on as a string.
                        return new GetBatteryInfoErrno(AdbErrno.OK, value, errno);
                    }
                }
            }

            return new GetBatteryInfoErrno(AdbErrno.FAILED, errno);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            return new GetBatteryInfoErrno(code, errno);
        }
    }
}
