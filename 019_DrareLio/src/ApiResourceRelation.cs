namespace DrareLio
{
    /// <summary>
    /// API与资源关系表
    /// </summary>
    public class ApiResourceRelation
    {
        /// <summary>
        /// 标识Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// API的URL的Md5
        /// </summary>
        public string ApiUrlMd5 { get; set; }

        /// <summary>
        /// 资源的URL的Md5
        /// </summary>
        public string ResourcesUrlMd5 { get; set; }
    }
}
