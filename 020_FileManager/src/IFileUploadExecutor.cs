using System;
namespace FileManager
{
    /// <summary>
    /// 执行文件上传接口
    /// </summary>
    public interface IFileUploadExecutor
    {
        /// <summary>
        /// 上传文件进度细节事件
        /// </summary>
        event EventHandler<FileUploadArgs> FileUploadProgress;
        /// <summary>
        /// 上传文件失败事件
        /// </summary>
        event EventHandler<FileUploadArgs> FileUploadFailed;
        /// <summary>
        /// 上传文件成功事件
        /// </summary>
        event EventHandler<FileUploadArgs> FileUploadSucceeded;
        /// <summary>
        /// 上传文件取消事件
        /// </summary>
        event EventHandler<FileUploadArgs> FileUploadCancel;
        /// <summary>
        /// 文件冲突
        /// </summary>
        event EventHandler<FileUploadArgs> FileUploadConflicted;
        /// <summary>
        /// 是否检查取消
        /// </summary>
        bool IsCancel { get; set; }
        /// <summary>
        /// Uploads formFiles to baseUri and reports each outcome through the events above. IsCancel
        /// is the flag the transfer checks to stop.
        /// </summary>
        void Action(Uri baseUri, FormFiles formFiles);
    }
}
