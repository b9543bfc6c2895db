using System;
using System.IO;

namespace Tools
{
    /// <summary>Walks a folder tree, handing each file's path to a callback until it answers false.</summary>
    public static class DirScanner
    {
        public static bool scan(string dir, Func<string, bool> onFile)
        {
            return scan(new DirectoryInfo(dir), onFile);
        }

        /// <summary>False once the callback has stopped the walk.</summary>
        public static bool scan(DirectoryInfo dir, Func<string, bool> onFile)
        {
            if (!dir.Exists)
            {
                return true;
            }
            foreach (FileInfo file in dir.GetFiles())
            {
                if (!onFile(file.FullName))
                {
                    return false;
                }
            }
            foreach (DirectoryInfo child in dir.GetDirectories())
            {
                if (!scan(child, onFile))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
