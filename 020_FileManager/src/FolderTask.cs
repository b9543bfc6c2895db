/*
 * Uploads every non-hidden file under a local folder as one FormFiles batch through the task's
 * Executor, optionally keeping only files whose names end with given extensions. Execute walks the
 * folder recursively to build the batch and its totals, then hands it to the executor. Retry,
 * Resume and SolveFileConflict narrow that same batch by per-file status before resending it,
 * while TotalFileCount and TotalFileSize keep the whole folder's figures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace FileManager
{
    /// <summary>
    /// 导入（文件夹）（表单）任务
    /// </summary>
    public class FolderTask : FileUploadTask
    {      
        /// <summary>
        /// Null means no filter, so every non-hidden file is accepted.
        /// </summary>
        private Regex mFilterReg = null;

        /// <summary>
        /// 构造函数，创建导入文件夹任务
        /// </summary>
        /// <param name="id">任务ID</param>
        /// <param name="baseUri">目标文件夹Uri</param>
        /// <param name="folderPath">文件夹目录</param>
        public FolderTask(string id, Uri baseUri, string folderPath)
            : base(id, baseUri, folderPath)
        {
        }

        /// <summary>
        /// 构造函数，创建导入文件夹任务
        /// </summary>
        /// <param name="id">任务ID</param>
        /// <param name="baseUri">目标文件夹Uri</param>
        /// <param name="folderPath">文件夹目录</param>
        /// <param name="filterList">文件类型过滤（如：.txt）</param>
        public FolderTask(string id, Uri baseUri, string folderPath, List<string> filterList)
            : base(id, baseUri, folderPath)
        {
            string strReg = null;
            // For ["*.txt", ".doc"] this builds "((\.txt)|(\.doc))$": a leading "*" is dropped and
            // each entry is matched literally.
            foreach (string filter in filterList)
            {
                if (strReg != null)
                {
                    strReg += "|";
                }
                strReg += "(" + Regex.Escape(filter.TrimStart('*')) + ")";
            }
            // An empty filterList leaves strReg null, so no regex is built and every file passes.
            if (strReg != null)
            {
                strReg = "(" + strReg + ")$";
                mFilterReg = new Regex(strReg, RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// 执行文件夹任务
        /// </summary>
        public override void Execute()
        {
            TaskStatusMode = TaskStatus.Uploading;
            FormFiles = new FormFiles(Id);
            // The root is passed twice so that keys at every depth are made relative to the same
            // top folder.
            RecursionDirectory(TaskPath, TaskPath);
            Executor.Action(mBaseUri, FormFiles);
        }

        #region 获取文件列表
        /// <summary>
        /// 使用递归获取本地文件夹下的所有文件信息
        /// </summary>
        /// <param name="rootDirectory">根目录</param>
        /// <param name="currentDirectory">当前目录</param>
        private void RecursionDirectory(string rootDirectory, string currentDirectory)
        {
            DirectoryInfo dir = new DirectoryInfo(currentDirectory);
            if (dir.Exists)
            {
                foreach (FileSystemInfo fileSystemInfo in dir.GetFileSystemInfos())
                {
                    if (fileSystemInfo is FileInfo)
                    {
                        // The key is the full path with the root text removed and backslashes
                        // turned into slashes; for root "C:\Data", "C:\Data\a\b.txt" gives
                        // "/a/b.txt". Replace removes every occurrence of the root text, not only
                        // the leading one.
                        string key = fileSystemInfo.FullName.Replace(rootDirectory, "").Replace("\\", "/");
                        // The filter is matched against the full path, anchored at its end and
                        // ignoring case, so ".txt" accepts "C:\Data\notes.TXT".
                        FileInfo fi = fileSystemInfo as FileInfo;
                        // 跳过隐藏文件和不是系统过滤的类型
                        if (fi != null && (fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (mFilterReg == null || (mFilterReg != null && mFilterReg.IsMatch(fi.FullName))))
                        {
                            // The totals count only accepted files, and the executor uses them for
                            // progress and indexes.
                            FormFiles.TotalFileSize += fi.Length;
                            FormFiles.TotalFileCount++;
                            FormFile ffe = new FormFile(key, fi);
                            ffe.FileConflictOperateMode = DefaultFileConflictOperateMode;
                            FormFiles.Files.Add(ffe);
                        }
                        continue;
                    }
                    else
                    {
                        // Subdirectories are always descended into, hidden or not; the hidden
                        // check applies to files only.
                        RecursionDirectory(rootDirectory, fileSystemInfo.FullName);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 重新上传文件
        /// </summary>
        public override void Retry()
        {
            if(FormFiles != null)
            {
                TaskStatusMode = TaskStatus.Uploading;
                // Retry keeps Init files unchanged and turns Failed ones into Retry, so the
                // executor resumes them from the size the target reports; files in any other
                // status are dropped.
                List<FormFile> files = new List<FormFile>();
                foreach(FormFile file in FormFiles.Files)
                {
                    switch(file.FileStatusMode)
                    {
                        case FileStatus.Init:
                            {
                                files.Add(file);
                            }
                            break;
                        case FileStatus.Failed:
                            {
                                file.FileStatusMode = FileStatus.Retry;
                                files.Add(file);
                            }
                            break;
                    }
                }
                // The batch list is replaced, so dropped files are gone for later passes.
                // TotalFileCount is kept: with 10 files, 6 succeeded, 1 failed and 3 left, the
                // 4-file batch gets indexes 6 to 9.
                FormFiles.Files = files;
                Executor.Action(mBaseUri, FormFiles);
            }
        }

        /// <summary>
        /// 继续上传文件
        /// </summary>
        public override void Resume()
        {
            if (FormFiles != null)
            {
                TaskStatusMode = TaskStatus.Uploading;
                // Resume keeps only Init files, leaving out failed and conflicting ones.
                FormFiles.Files = FormFiles.Files.Where(c => c.FileStatusMode == FileStatus.Init).ToList();
                Executor.Action(mBaseUri, FormFiles);
            }
        }

        /// <summary>
        /// 当是文件(文件夹内有多个文件)存在冲突时，选择的操作
        /// </summary>
        public override void SolveFileConflict()
        {
            if (FormFiles != null)
            {
                TaskStatusMode = TaskStatus.Uploading;
                // Init files and the conflicting file are sent again, the latter under whatever
                // conflict mode it holds by now.
                FormFiles.Files = FormFiles.Files.Where(c => (c.FileStatusMode == FileStatus.Init || c.FileStatusMode == FileStatus.FileConflict)).ToList();
                Executor.Action(mBaseUri, FormFiles);
            }
        }
    }
}
