/*
 * Static helpers for local folders: making sure a folder exists for a path, listing the names of a
 * folder's direct subfolders, and copying or moving a whole folder tree. MoveDirectory builds on
 * CopyDirectory, which copies files first and then recurses into each subfolder, and deletes the
 * source only afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoUpgradeUtils
{
    /// <summary>
    /// 文件目录操作类
    /// </summary>
    public static class FileDirectory
    {
        /// <summary>
        /// 创建文件夹路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CreateFolderPath(string path)
        {
            string directory = string.Empty;
            // Paths are split only on backslashes. A last segment that contains a dot is treated
            // as a file name and dropped, so "C:\app\cfg\configuration.xml" becomes "C:\app\cfg\".
            // Any other path is used whole.
            string[] pathParts = path.Split('\\');
            if (pathParts[pathParts.Length - 1].Contains("."))
            {
                for (int i = 0; i < pathParts.Length - 1; i++)
                {
                    directory += pathParts[i] + @"\";
                }
            }
            else
            {
                directory = path;
            }

            if (!System.IO.File.Exists(directory))
            {
                // CreateDirectory also creates any missing parent folders. Its exceptions
                // propagate, because the method itself always returns true.
                System.IO.Directory.CreateDirectory(directory);
            }
            
            return true;
        }

        /// <summary>
		/// 获取指定文件夹中的所有文件夹名称
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static List<string> GetChildDirectoryName(string path)
		{
            List<string> directory = new List<string>();

            var childDirectory = System.IO.Directory.GetDirectories(path);
			if (childDirectory != null)
			{
				for (int i = 0; i < childDirectory.Length; i++)
				{
					string temp = childDirectory[i];
					if (temp.Contains(@"\"))
					{
						// Keeps only the text after the last backslash, so "D:\root\bin" yields
						// "bin".
						int index = temp.LastIndexOf('\\') + 1;
						directory.Add(temp.Substring(index, temp.Length - index));
					}
					else
					{
						directory.Add(temp);
					}
				}
			}

            return directory;
        }

        /// <summary>
        /// 复制整个文件夹内的文件(包括文件夹及文件)
        /// </summary>
        /// <param name="fromDir">源文件夹</param>
        /// <param name="toDir">目标文件夹</param>
        public static void CopyDirectory(string fromDir, string toDir)
        {
            if (!System.IO.Directory.Exists(fromDir))
            {
                return;
            }

            if (!System.IO.Directory.Exists(toDir))
            {
                System.IO.Directory.CreateDirectory(toDir);
            }

            string[] files = System.IO.Directory.GetFiles(fromDir);
            foreach (string formFileName in files)
            {
                string fileName = System.IO.Path.GetFileName(formFileName);
                string destFileName = System.IO.Path.Combine(toDir, fileName);
                // Files that already exist at the destination are overwritten.
                System.IO.File.Copy(formFileName, destFileName, true);
            }

            string[] tmpdirs = System.IO.Directory.GetDirectories(fromDir);   //Get all directories
            foreach (string formDirName in tmpdirs)
            {
                string dirName = System.IO.Path.GetFileName(formDirName);
                string destDirName = System.IO.Path.Combine(toDir, dirName);
                // Each subfolder is mirrored under toDir by name, and the recursive call creates
                // it on entry.
                CopyDirectory(formDirName, destDirName);
            }
        }

        /// <summary>
        /// 移动整个文件夹(包括文件夹及文件)
        /// </summary>
        /// <param name="fromDir">源文件夹</param>
        /// <param name="toDir">目标文件夹</param>
        public static void MoveDirectory(string fromDir, string toDir)
        {
            if (!System.IO.Directory.Exists(fromDir))
            {
                return;
            }
            // The source is deleted only after the whole copy succeeds. An exception during the
            // copy leaves the source in place, possibly with a partial destination.
            CopyDirectory(fromDir, toDir);
            System.IO.Directory.Delete(fromDir, true);
        }
    }
}
