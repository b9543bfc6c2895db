namespace ClientUtils
{
    /// <summary>
    /// 资源文件的状态
    /// </summary>
    public static class ResourceFileHelper
    {
        /// <summary>
        /// 当前版本信息是否带有客户端类型
        /// </summary>
        public static bool IsClientTypeExist { get; set; }
    }
}
