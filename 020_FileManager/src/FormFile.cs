using System.IO;

namespace FileManager
{
    /// <summary>
    /// 表单文件实体类
    /// </summary>
    public class FormFile
    {
        /// <summary>
        /// 构造函数，创建表单文件
        /// </summary>
        /// <param name="key">表单文件名称</param>
        /// <param name="file">表单文件信息</param>
        public FormFile(string key, FileInfo file)
        {
            // Every file starts in Init, which is the state Resume and Retry use to tell unsent
            // files apart.
            FileStatusMode = FileStatus.Init;
            Key = key;
            File = file;
            // SavedFileName is the only name sent to the phone; Rename changes it while Key and
            // File stay the same.
            SavedFileName = Path.GetFileName(file.FullName);
            // Defaults to asking the user, but the tasks overwrite this with their own default
            // mode.
            FileConflictOperateMode = FileConflictOperate.Ask;
        }

        /// <summary>
        /// 文件上传位置
        /// </summary>
        public long Position { get; set; }

        /// <summary>
        /// 文件传输状态
        /// </summary>
        public FileStatus FileStatusMode { get; set; }

        /// <summary>
        /// 表单文件名
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// 保存的文件名
        /// </summary>
        public string SavedFileName { get; set; }

        /// <summary>
        /// 表单文件信息
        /// </summary>
        public FileInfo File { get; private set; }

        /// <summary>
        /// 冲突时文件操作
        /// </summary>
        public FileConflictOperate FileConflictOperateMode { get; set; }
    }
}
