/*
 * Holds one firmware download record: descriptive fields that arrive as text (identity, file name,
 * checksum, size, source URL, icon, package, date, model, Android version) plus progress counters,
 * speed, a status and a local path that a download run fills in later. Both constructors start a
 * record in the WaitingDownload status with zero progress and speed. The parameterless one puts
 * empty strings in the text fields except Path, while the other stores the strings it is given
 * unchanged. The Serializable mark lets the whole record, progress and status included, be
 * serialized.
 */
using System;

namespace WelraLix
{
    /// <summary>
    /// Base type of RomDownloadTask, which copies the descriptive fields from an existing record
    /// through the second constructor.
    /// </summary>
    [Serializable]
    public class RomDownloadInfo
    {
        private string id;
        /// <summary>
        /// 模型唯一id
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string fileName;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private string md5;
        /// <summary>
        /// md5
        /// </summary>
        public string MD5
        {
            get { return md5; }
            set { md5 = value; }
        }

        /// <summary>
        /// Kept as the text it arrives as and never linked to Total, which is the byte count
        /// reported while downloading.
        /// </summary>
        private string size;
        /// <summary>
        /// 大小
        /// </summary>
        public string Size
        {
            get { return size; }
            set { size = value; }
        }

        private string url;
        /// <summary>
        /// url
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// Bytes completed so far; starts at 0 and is raised by RomDownloadTask's progress handler.
        /// </summary>
        private long already;
        /// <summary>
        /// 已完成
        /// </summary>
        public long Already
        {
            get { return already; }
            set { already = value; }
        }

        /// <summary>
        /// Neither constructor assigns Total, so it keeps long's default of 0 until the first
        /// progress report.
        /// </summary>
        private long total;
        /// <summary>
        /// 总字节数
        /// </summary>
        public long Total
        {
            get { return total; }
            set { total = value; }
        }

         /// <summary>
         /// Written from the downloader's speed reports; the unit is whatever that downloader
         /// supplies.
         /// </summary>
         private double speed;
         /// <summary>
         /// 速度
         /// </summary>
         public double Speed
         {
             get { return speed; }
             set { speed = value; }
         }

         /// <summary>
         /// Starts as WaitingDownload; RomDownloadTask moves it to DownloadSuccess, DownloadFail,
         /// or back to WaitingDownload on a pause.
         /// </summary>
         private RomDownloadStauts romDownloadStauts;
        /// <summary>
        /// 下载状态
        /// </summary>
        public RomDownloadStauts RomDownloadStauts
        {
            get { return romDownloadStauts; }
            set { romDownloadStauts = value; }
        }

        /// <summary>
        /// Not assigned by either constructor, so it is null until a successful download sets it to
        /// the save directory combined with FileName.
        /// </summary>
        private string path;
        /// <summary>
        /// 本机路径
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        private string icon;
        /// <summary>
        /// icon
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        private string packageName;
        /// <summary>
        /// 包名
        /// </summary>
        public string PackageName
        {
            get { return packageName; }
            set { packageName = value; }
        }

        /// <summary>
        /// Stored as given, with no date parsing or checking.
        /// </summary>
        private string stateDate;
        /// <summary>
        /// 时间
        /// </summary>
        public string StateDate
        {
            get { return stateDate; }
            set { stateDate = value; }
        }

        private string modelName;
        /// <summary>
        /// 型号
        /// </summary>
        public string ModelName
        {
            get { return modelName; }
            set { modelName = value; }
        }

        private string androidVersion;
        /// <summary>
        /// 安卓版本
        /// </summary>
        public string AndroidVersion
        {
            get { return androidVersion; }
            set { androidVersion = value; }
        }

        /// <summary>
        /// 构造下载实体
        /// </summary>
        public RomDownloadInfo()
        {
            // Empty strings here mean a fresh record has no null text field other than Path.
            ID = string.Empty;
            FileName = string.Empty;
            MD5 = string.Empty;
            Size = string.Empty;
            Url = string.Empty;
            Icon = string.Empty;
            PackageName = string.Empty;
            StateDate = string.Empty;
            ModelName = string.Empty;
            AndroidVersion = string.Empty;
            Already = 0;
            Speed = 0;
            RomDownloadStauts = RomDownloadStauts.WaitingDownload;
        }

        /// <summary>
        /// 构造一个下载类
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fileName"></param>
        /// <param name="md5"></param>
        /// <param name="size"></param>
        /// <param name="url"></param>
        /// <param name="icon"></param>
        /// <param name="packageName"></param>
        /// <param name="stateDate"></param>
        /// <param name="modelName"></param>
        /// <param name="androidVersion"></param>
        public RomDownloadInfo(string id,
            string fileName,
            string md5,
            string size,
            string url,
            string icon,
            string packageName,
            string stateDate,
            string modelName,
            string androidVersion)
        {
            // Arguments are stored as passed, null included; unlike the parameterless constructor
            // nothing is replaced with an empty string.
            ID = id;
            FileName = fileName;
            MD5 = md5;
            Size = size;
            Url = url;
            Icon = icon;
            PackageName = packageName;
            StateDate = stateDate;
            ModelName = modelName;
            AndroidVersion = androidVersion;
            // Progress and status are reset here as well, so a record built from another one never
            // inherits its progress, Total, Path or status.
            Already = 0;
            Speed = 0;
            RomDownloadStauts = RomDownloadStauts.WaitingDownload;
        }


    }
}
