/*
 * Uploads a single local file as a one-entry FormFiles batch through the task's Executor. Execute
 * builds that batch, and only when the file exists. Retry, Resume and SolveFileConflict resend the
 * batch from an earlier Execute and do nothing if none was built.
 */
using System;
using System.IO;

namespace FileManager
{
    /// <summary>
    /// 文件上传任务（表单）
    /// </summary>
    public class FileTask : FileUploadTask
    {
        /// <summary>
        /// 构造函数，创建文件任务
        /// </summary>
        /// <param name="id">任务ID</param>
        /// <param name="baseUri">目标文件夹URI</param>
        /// <param name="filePath">文件资源路径</param>
        public FileTask(string id, Uri baseUri, string filePath)
            : base(id, baseUri, filePath)
        {
        }

        /// <summary>
        /// 执行文件任务
        /// </summary>
        public override void Execute()
        {
            // If TaskPath does not exist, Execute returns without changing TaskStatusMode or
            // calling the executor, so the task keeps its previous status.
            FileInfo file = new FileInfo(TaskPath);
            if(file.Exists)
            {
                TaskStatusMode = TaskStatus.Uploading;
                FormFiles = new FormFiles(Id);
                // The form key is the bare file name with a leading slash, and the conflict mode
                // is copied from the task's default.
                FormFile formFile = new FormFile("/" + file.Name, file);
                formFile.FileConflictOperateMode = this.DefaultFileConflictOperateMode;
                FormFiles.Files.Add(formFile);
                FormFiles.TotalFileCount = 1;
                FormFiles.TotalFileSize = file.Length;
                Executor.Action(mBaseUri, FormFiles);
            }
        }

        /// <summary>
        /// 重新上传文件
        /// </summary>
        public override void Retry()
        {
            if(FormFiles != null)
            {
                TaskStatusMode = TaskStatus.Uploading;
                if(FormFiles.Files.Count > 0)
                {
                    // Marking the file Retry makes the executor resume from the size the target
                    // folder already reports for that name, instead of applying the conflict mode.
                    FormFiles.Files[0].FileStatusMode = FileStatus.Retry;
                }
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
                // The batch is resent as is, so the status and conflict mode the FormFile
                // currently holds decide what the executor does with it.
                Executor.Action(mBaseUri, FormFiles);
            }
        }

        /// <summary>
        /// 当（单）文件存在冲突时，选择的操作
        /// </summary>
        public override void SolveFileConflict()
        {
            if (FormFiles != null)
            {
                TaskStatusMode = TaskStatus.Uploading;
                Executor.Action(mBaseUri, FormFiles);
            }
        }
    }
}
