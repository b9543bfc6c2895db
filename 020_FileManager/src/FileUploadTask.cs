/*
 * Defines the shared state and lifecycle contract for an upload task: the constructor resolves the
 * target path and sets the initial status and conflict mode, and subclasses implement Execute,
 * Retry, Resume and SolveFileConflict. An executor and callback are attached through properties.
 * SetCurSolveFileConflictMode writes a conflict-handling choice onto the files in FormFiles, and
 * the nested and sibling enums name the task-level and file-level states.
 */
using System;
using System.IO;
namespace FileManager
{
    public abstract class FileUploadTask
    {
        protected Uri mBaseUri;
        /// <summary>
        /// 数据文件或文件夹路径
        /// </summary>
        public string TaskPath { get; private set; }
        public string Id { get; protected set; }
        /// <summary>
        /// Stays null until a subclass assigns it; while null, SetCurSolveFileConflictMode does
        /// nothing.
        /// </summary>
        public FormFiles FormFiles { get; protected set; }
        /// <summary>
        /// 信息返回实例
        /// </summary>
        public Action<TaskStatus, FileUploadArgs> CallBack { get; set; }
        /// <summary>
        /// 上传任务状态
        /// </summary>
        public TaskStatus TaskStatusMode { get; set; }
        /// <summary>
        /// 执行对象
        /// </summary>
        public IFileUploadExecutor Executor { get; set; }
        /// <summary>
        /// 文件冲突默认处理模式
        /// </summary>
        public FileConflictOperate DefaultFileConflictOperateMode { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">任务编号</param>
        /// <param name="baseUri">目标URI地址</param>
        /// <param name="filePath">文件或文件夹上传路径</param>
        public FileUploadTask(string id, Uri baseUri, string filePath)
        {
            Id = id;
            this.mBaseUri = baseUri;
            // A relative path is resolved one level above the current working directory, e.g.
            // "data" with working directory C:\app\bin becomes C:\app\data; rooted paths are kept
            // unchanged.
            if (!Path.IsPathRooted(filePath))
            {
                filePath = string.Format("../{0}", filePath);
                filePath = new DirectoryInfo(filePath).FullName;
            }
            this.TaskPath = filePath;
            // Every new task starts in Init with Ask as its conflict mode, so conflicts need a
            // decision unless a caller changes the default.
            this.TaskStatusMode = TaskStatus.Init;
            this.DefaultFileConflictOperateMode = FileConflictOperate.Ask;
        }
        /// <summary>
        /// 执行任务
        /// </summary>
        public abstract void Execute();
        /// <summary>
        /// 重试
        /// </summary>
        public abstract void Retry();
        /// <summary>
        /// 恢复
        /// </summary>
        public abstract void Resume();
        /// <summary>
        /// 解决冲突
        /// </summary>
        public abstract void SolveFileConflict();
        /// <summary>
        /// 设定当前文件冲突处理模式
        /// </summary>
        /// <param name="operateMode">处理模式</param>
        /// <param name="isAllUse">是否应用到所有冲突文件</param>
        public void SetCurSolveFileConflictMode(FileConflictOperate operateMode, bool isAllUse)
        {
            if (this.FormFiles != null)
            {
                // With isAllUse, every file gets the mode regardless of its status, including
                // files with no conflict.
                if (isAllUse)
                {
                    foreach (var formFile in this.FormFiles.Files)
                    {
                        formFile.FileConflictOperateMode = operateMode;
                    }
                }
                else
                {
                    foreach (var formFile in this.FormFiles.Files)
                    {
                        // Only the first file currently in FileConflict is updated; the return
                        // stops the loop, so any later conflicting files keep their mode until
                        // called again.
                        if (formFile.FileStatusMode == FileStatus.FileConflict)
                        {
                            formFile.FileConflictOperateMode = operateMode;
                            return;
                        }
                    }
                }
            }
        }
        public enum TaskStatus
        {
            Init = 0,
            UploadWaiting = 1,
            Uploading = 2,
            Failed = 3,
            Succeeded = 4,
            UploadPaused = 5,
            UploadCancel = 6,
            Resume = 7,
            Retry = 8,
            FileConflict = 9,
            SolveFileConflict = 10,
            UploadFinished = 11
        }
    }
    /// <summary>
    /// Ask is 0, so it is also the value of an unassigned FileConflictOperate.
    /// </summary>
    public enum FileConflictOperate
    {
        Ask = 0,
        Overlay = 1,
        Rename = 2,
        Skip = 3
    }
    public enum FileStatus
    {
        Init = 0,
        Uploading = 1,
        Failed = 2,
        Succeeded = 3,
        UploadCancel = 4,
        FileConflict = 5,
        Skip = 6,
        Retry = 7
    }
}
