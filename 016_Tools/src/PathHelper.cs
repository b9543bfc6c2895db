using System;

namespace Tools
{
    /// <summary>Folders the client keeps its files in.</summary>
    public static class PathHelper
    {
        /// <summary>The shared documents folder of all users.</summary>
        public static string CommonDocPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments); }
        }
    }
}
