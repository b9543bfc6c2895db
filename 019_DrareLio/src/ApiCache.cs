/*
 * Plain data holder for one cached API response: its URL and URL hash, the body text and its hash,
 * the time it was last visited, and a list of ResourceCache entries attached to it.
 */
using System;
using System.Collections.Generic;

namespace DrareLio
{
    public class ApiCache
    {
        public string UrlMd5 { get; set; }

        public string Url { get; set; }
        /// <summary>
        /// 该接口内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 该接口信息的MD5值
        /// </summary>
        public string ContentMd5 { get; set; }

        /// <summary>
        /// 记录该接口最后访问时间
        /// </summary>
        public DateTime LastVisit { get; set; }

        /// <summary>
        /// 本接口包含的资源集
        /// </summary>
        public List<ResourceCache> Resource = new List<ResourceCache>();
    }
}
