/*
 * Turns process-listing text into MobileProcessData items by splitting each line on runs of
 * whitespace. Lines with exactly nine fields have their last field handed to ParseName, and the
 * user and pid columns are copied only when that call succeeds. As shown, ParseName sets both
 * outputs to null and returns false for any name.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Adb
{
    public static class MobileProcessProcessor
    {
        /// <summary>
        /// Column positions within a split line; only USER, PID and NAME are read here.
        /// </summary>
        const int USER = 0;
        const int PID = 1;
        const int PPID = 2;
        const int VSIZE = 3;
        const int RSS = 4;
        const int WCHAN = 5;
        const int PC = 6;
        const int S = 7;
        const int NAME = 8;

        /// <summary>
        /// A run of several spaces or tabs counts as one separator, so padded columns split
        /// cleanly, but leading whitespace yields an empty first field.
        /// </summary>
        static readonly Regex SplitRegex = new Regex(@"\s+");

        internal static string[] SplitLine(string line)
        {
            return SplitRegex.Split(line);
        }

        internal static bool ParseName(string name, out string processName, out string packageName)
        {
            // Both outputs are cleared before returning false, so callers never see values left
            // over from an earlier call.
            packageName = processName = null;
            return false;
        }

        public static List<MobileProcessData> Parse(string psOutput)
        {
            List<MobileProcessData> result = new List<MobileProcessData>();
            string line;
            string[] items;
            string processName;
            string packageName;
            using (StringReader reader=new StringReader(psOutput))
            {
                // Each line is read in turn, and Parse returns null whatever those lines hold.
                while ((line = reader.ReadLine()) != null)
                {
                    items = SplitLine(line);
                    // A line with leading whitespace (empty first field) or a name containing
                    // spaces has a count other than nine and is skipped.
                    if (items.Length==9)
                    {
                        if (ParseName(items[NAME], out processName, out packageName))
                        {
                            result.Add(new MobileProcessData()
                            {
                                User = items[USER],
                                Pid = items[PID],
                                Name = processName,
                                PakcageName = packageName,
                            });
                        }
                    }
                }
            }

            return null;
        }
    }
}
