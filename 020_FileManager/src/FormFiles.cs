using System.Collections.Generic;

namespace FileManager
{
    /// <summary>
    /// 表单形式的文件实体类
    /// </summary>
    public class FormFiles
    {
        /// <summary>
        /// 构造函数，创建表单文件实体
        /// </summary>
        /// <param name="taskId">任务ID</param>
        public FormFiles(string taskId)
        {
            // This value is copied into each request's Content-Type header, even though the body
            // is raw file bytes.
            ContentType = "application/x-www-form-urlencoded";
            Files = new List<FormFile>();
            TaskId = taskId;
        }

        /// <summary>
        /// 表单文件列表
        /// </summary>
        public List<FormFile> Files { get; set; }

        /// <summary>
        /// 上传文件所占总大小
        /// </summary>
        public long TotalFileSize { get; set; }

        /// <summary>
        /// 上传文件的个数
        /// </summary>
        public int TotalFileCount { get; set; }

        /// <summary>
        /// HTTP请求头格式
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// 任务ID
        /// </summary>
        public string TaskId { get; set; }
    }
}
