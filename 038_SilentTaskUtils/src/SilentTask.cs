using System;
using DynaimicInterface.SilentUtils;

namespace SilentTaskUtils
{
    /// <summary>
    /// 静默任务
    /// </summary>
    public class SilentTask : ISilentTask
    {
        /// <summary>
        /// App名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// App包名
        /// </summary>
        public string PackageName { get; set; }

        /// <summary>
        /// 静默模板Id
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// 提交工单时候需要的AppId
        /// </summary>
        public string AppIdForOrder { get; set; }

        /// <summary>
        /// Android的静默命令
        /// </summary>
        public string Cmd { get; set; }

        /// <summary>
        /// Set to Android or IOS from the phoneType of the parsed JSON.
        /// </summary>
        public AppType Type { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// MD5
        /// </summary>
        public string MD5 { get; private set; }

        /// <summary>
        /// 下载路径
        /// </summary>
        public string URL { get; private set; }

        /// <summary>
        /// 保存路径
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorInfo { get; set; }

        /// <summary>
        /// 是否创建快捷方式
        /// </summary>
        public bool IsCreateIcon { get; set; }

        /// <summary>
        /// 是否仅下载
        /// </summary>
        public bool IsOnlyDownload { get; set; }

        /// <summary>
        /// 是否提交工单
        /// </summary>
        public bool IsSubmitOrder { get; set; }

        /// <summary>
        /// 是否静默安装
        /// </summary>
        public bool IsInstall { get; set; }

        /// <summary>
        /// IOS 的 appleid
        /// </summary>
        public string AppleId { get; set; }

        /// <summary>
        /// IOS 的 app 类型，1:app;2:个人开发描述文件;3:证书文件;至少1
        /// </summary>
        public string IosAppType { get; set; }

        /// <summary>
        /// 解析配置文件时候多一个字段是否排序
        /// </summary>
        public bool IsSort { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="taskId">任务ID（TEMPLATE ID）</param>
        /// <param name="md5">MD5</param>
        /// <param name="url">下载路径</param>
        /// <param name="filePath">保存路径</param>
        public SilentTask(string taskId, string md5, string url, string filePath)
        {
            // ID, MD5, URL and FilePath can only be set here, so they stay fixed for the task's
            // lifetime.
            ID = taskId;
            MD5 = md5;
            URL = url;
            FilePath = filePath;
            // Ordering defaults to off. The converter sets it afterwards from the isOrderly flag,
            // which applies to every task parsed from the same JSON.
            this.IsSort = false;
        }

    }
}
