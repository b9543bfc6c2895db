using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DynaimicInterface.SilentUtils;
using Newtonsoft.Json;

namespace Tools
{
    /// <summary>
    /// 下载任务：下载、推送、安装三段的状态与任务信息。
    /// 状态只经由 Set*/IsTarget* 方法在锁内读写，SetDownloadStatus(from, to) 仅在当前状态为 from 时才改为 to。
    /// </summary>
    public class NewTask
    {
        /// <summary>
        /// 下载状态
        /// </summary>
        public enum DownloadTaskStatus
        {
            None,
            Wait,
            Downloading,
            Pause,
            DownloadSucceeded,
            Failed,
            Delete
        }

        /// <summary>
        /// 任务类型
        /// </summary>
        public enum DownloadTaskType
        {
            Unknown,
            /// <summary>下载后推送、安装的应用任务</summary>
            Tasking,
            Icon,
            GeneralInfoTask,
            GeneralBackInfoTask,
            InitTask,
            OnlyDownload,
            File,
            Rom,
            Ringtone,
            DownloadTool,
            Temporary,
            Push,
            DebugApk,
            PackageDownload
        }

        /// <summary>
        /// 下载优先级，值越大越优先
        /// </summary>
        public enum DownloadPriorityType
        {
            Low,
            Normal,
            High
        }

        public enum InstallTaskStatus
        {
            NONE_INSTALL,
            WAITING,
            INSTALLING,
            SUCCEEDED,
            INSTALLFAILED,
            INFO_CHANGED
        }

        public enum PushTaskStatus
        {
            NONE_PUSH,
            PUSHING,
            SUCCEEDED
        }

        public enum MoveAllStatus
        {
            NotStart,
            Downloading,
            Complete,
            Error
        }

        /// <summary>
        /// 断点续传的临时文件（.tmp）与请求信息文件（.req）
        /// </summary>
        public class TempFilePosInfo
        {
            public string TmpFilePath { get; set; }
            public string TmpFileInfoPath { get; set; }
        }

        private readonly object mStatusLock = new object();

        [JsonProperty]
        public DownloadTaskStatus DownloadStatus { get; private set; }
        public InstallTaskStatus InstallStatus { get; set; }
        public PushTaskStatus PushStatus { get; set; }
        public MoveAllStatus MoveStatus { get; set; }

        public string ID { get; set; }
        public string Name { get; set; }
        public string MD5 { get; set; }
        public string URL { get; set; }
        public string FilePath { get; set; }
        public string PackageName { get; set; }
        public string Version { get; set; }
        public string Size { get; set; }
        public string TemplateId { get; set; }
        public string AppIdForOrder { get; set; }
        public string AppIdForAppStore { get; set; }
        public string PhoneType { get; set; }
        public string ResourceType { get; set; }
        public string ExtraMessage { get; set; }
        public string ErrorInfo { get; set; }
        public string CreateTaskTime { get; set; }
        public DownloadTaskType TaskType { get; set; }
        public DownloadPriorityType PriorityType { get; set; }
        public bool IsMatch { get; set; }
        public bool IsSilent { get; set; }
        public bool IsAppStore { get; set; }
        public bool IsUsedBreakpoint { get; set; }
        public bool IsDeleteFile { get; set; }
        public int ErrorCount { get; set; }

        public string IconUrl { get; set; }
        public string IconFilePath { get; set; }
        public string IconRelativePath { get; set; }
        public string IconTaskId { get; set; }
        public TempFilePosInfo IconTempFilePos { get; set; }
        public TempFilePosInfo TempFilePos { get; set; }

        public long AlreadyDownloadedSize { get; set; }
        public int DownloadProgres { get; set; }
        public double DownloadSpeed { get; set; }
        public int InstallProgress { get; set; }
        public string PushProgres { get; set; }
        /// <summary>
        /// 暂缓执行（手机断开时当前任务都被暂缓）
        /// </summary>
        public bool IsDelayTask { get; set; }

        /// <summary>
        /// 缓存资源下载：动态地址、重定向后的静态地址及其ETag、Last-Modified
        /// </summary>
        public string DynamicUrl { get; set; }
        public string StaticUrl { get; set; }
        public string ETag { get; set; }
        public string LastModified { get; set; }
        /// <summary>
        /// 本地文件已是最新，未实际下载
        /// </summary>
        public bool IsNoNeedDownload { get; set; }

        [JsonIgnore]
        public bool IsDownloadingLock { get; set; }
        [JsonIgnore]
        public NewTask DependentTask { get; set; }
        [JsonIgnore]
        public DownloadTask.RedirectUrlHandler RedirectUrlHandle { get; set; }
        [JsonIgnore]
        public Action<NewTask> CallBackTask { get; set; }
        [JsonIgnore]
        public ISilentTask Silent { get; set; }
        [JsonIgnore]
        public object Obj { get; set; }

        [JsonConstructor]
        private NewTask()
        {
            IsUsedBreakpoint = true;
            PriorityType = DownloadPriorityType.Normal;
            CreateTaskTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <param name="isSilent">不在页面任务列表中显示（图标等附属下载）</param>
        public NewTask(string id, string md5, string url, string filePath, bool isSilent, DownloadTaskType taskType)
            : this()
        {
            ID = id;
            MD5 = md5;
            URL = url;
            FilePath = filePath;
            IsSilent = isSilent;
            TaskType = taskType;
            TempFilePos = new TempFilePosInfo() { TmpFilePath = filePath + ".tmp", TmpFileInfoPath = filePath + ".req" };
        }

        /// <summary>
        /// 缓存资源任务：按ETag/Last-Modified判断是否需要重新下载
        /// </summary>
        public NewTask(string id, string dynamicUrl, string staticUrl, string eTag, string lastModified, string filePath)
            : this(id, null, dynamicUrl, filePath, true, DownloadTaskType.OnlyDownload)
        {
            DynamicUrl = dynamicUrl;
            StaticUrl = staticUrl;
            ETag = eTag;
            LastModified = lastModified;
        }

        /// <summary>
        /// 从任务数据库 TaskInfoTable 的一行还原
        /// </summary>
        public NewTask(IDataReader reader)
            : this((string)reader["ID"], text(reader, "MD5"), text(reader, "URL"), text(reader, "FilePath"),
                  flag(reader, "IsSilent"), parse(text(reader, "TaskType"), DownloadTaskType.Unknown))
        {
            Name = text(reader, "Name");
            PackageName = text(reader, "PackageName");
            Version = text(reader, "Version");
            Size = text(reader, "Size");
            TemplateId = text(reader, "TemplateId");
            AppIdForOrder = text(reader, "AppIdForOrder");
            PhoneType = text(reader, "PhoneType");
            ResourceType = text(reader, "ResourceType");
            IsMatch = flag(reader, "IsMatch");
            AlreadyDownloadedSize = reader["AlreadyDownloadedSize"] is DBNull ? 0 : Convert.ToInt64(reader["AlreadyDownloadedSize"]);
            DownloadProgres = reader["DownloadProgres"] is DBNull ? 0 : Convert.ToInt32(reader["DownloadProgres"]);
            DownloadStatus = parse(text(reader, "DownloadStatus"), DownloadTaskStatus.None);
            IconUrl = text(reader, "IconUrl");
            IconFilePath = text(reader, "IconFilePath");
            IconRelativePath = text(reader, "IconRelativePath");
            IsAppStore = flag(reader, "IsAppStore");
            AppIdForAppStore = text(reader, "AppIdForAppStore");
            ExtraMessage = text(reader, "ExtraMessage");
            PriorityType = parse(text(reader, "PriorityType"), DownloadPriorityType.Normal);
            TempFilePos = new TempFilePosInfo() { TmpFilePath = text(reader, "TmpFilePath"), TmpFileInfoPath = text(reader, "TmpFileInfoPath") };
            CreateTaskTime = text(reader, "CreateTaskTime");
            IsUsedBreakpoint = flag(reader, "IsUsedBreakpoint");
        }

        /// <summary>
        /// TaskInfoTable 各列（TaskInfoTableId、Extend 除外）的参数
        /// </summary>
        public List<SQLiteParameter> GetTaskInfoParameterList()
        {
            ISilentTask silent = Silent;
            List<SQLiteParameter> list = new List<SQLiteParameter>();
            Action<string, DbType, object> add = (name, type, value) => list.Add(new SQLiteParameter(name, type) { Value = value ?? DBNull.Value });
            add("ID", DbType.String, ID);
            add("Name", DbType.String, Name);
            add("MD5", DbType.String, MD5);
            add("URL", DbType.String, URL);
            add("FilePath", DbType.String, FilePath);
            add("PackageName", DbType.String, PackageName);
            add("Version", DbType.String, Version);
            add("Size", DbType.String, Size);
            add("TemplateId", DbType.String, TemplateId);
            add("AppIdForOrder", DbType.String, AppIdForOrder);
            add("PhoneType", DbType.String, PhoneType);
            add("ResourceType", DbType.String, ResourceType);
            add("IsMatch", DbType.Boolean, IsMatch);
            add("TaskType", DbType.String, TaskType.ToString());
            add("AlreadyDownloadedSize", DbType.Int64, AlreadyDownloadedSize);
            add("DownloadProgres", DbType.Int32, DownloadProgres);
            add("DownloadStatus", DbType.String, DownloadStatus.ToString());
            add("IsSilent", DbType.Boolean, IsSilent);
            add("IsCreateIcon", DbType.Boolean, silent != null && silent.IsCreateIcon);
            add("IconUrl", DbType.String, IconUrl);
            add("IconFilePath", DbType.String, IconFilePath);
            add("IconRelativePath", DbType.String, IconRelativePath);
            add("IsAppStore", DbType.Boolean, IsAppStore);
            add("AppIdForAppStore", DbType.String, AppIdForAppStore);
            add("IsOnlyDownload", DbType.Boolean, silent != null && silent.IsOnlyDownload);
            add("IsSubmitOrder", DbType.Boolean, silent != null && silent.IsSubmitOrder);
            add("IsInstall", DbType.Boolean, silent != null && silent.IsInstall);
            add("ExtraMessage", DbType.String, ExtraMessage);
            add("PriorityType", DbType.String, PriorityType.ToString());
            add("TmpFilePath", DbType.String, TempFilePos == null ? null : TempFilePos.TmpFilePath);
            add("TmpFileInfoPath", DbType.String, TempFilePos == null ? null : TempFilePos.TmpFileInfoPath);
            add("CreateTaskTime", DbType.String, CreateTaskTime);
            add("IsUsedBreakpoint", DbType.Boolean, IsUsedBreakpoint);
            add("Cmd", DbType.String, silent == null ? null : silent.Cmd);
            return list;
        }

        #region 状态

        public void SetDownloadStatus(DownloadTaskStatus status)
        {
            lock (mStatusLock)
            {
                DownloadStatus = status;
            }
        }

        /// <summary>
        /// 当前状态为 from 时改为 to，返回是否已改
        /// </summary>
        public bool SetDownloadStatus(DownloadTaskStatus from, DownloadTaskStatus to)
        {
            lock (mStatusLock)
            {
                if (DownloadStatus != from)
                    return false;
                DownloadStatus = to;
                return true;
            }
        }

        public bool IsTargetDownloadStatus(DownloadTaskStatus status)
        {
            lock (mStatusLock)
            {
                return DownloadStatus == status;
            }
        }

        public bool IsNotTargetDownloadStatus(DownloadTaskStatus status)
        {
            return !IsTargetDownloadStatus(status);
        }

        public void SetInstallStatus(InstallTaskStatus status)
        {
            lock (mStatusLock)
            {
                InstallStatus = status;
            }
        }

        public bool IsTargetInstallStatus(InstallTaskStatus status)
        {
            lock (mStatusLock)
            {
                return InstallStatus == status;
            }
        }

        public bool IsNotTargetInstallStatus(InstallTaskStatus status)
        {
            return !IsTargetInstallStatus(status);
        }

        public bool IsTargetMoveStatus(MoveAllStatus status)
        {
            lock (mStatusLock)
            {
                return MoveStatus == status;
            }
        }

        #endregion

        private static string text(IDataReader reader, string name)
        {
            object value = reader[name];
            return value is DBNull ? null : value.ToString();
        }

        private static bool flag(IDataReader reader, string name)
        {
            object value = reader[name];
            return !(value is DBNull) && Convert.ToBoolean(value);
        }

        private static T parse<T>(string value, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
