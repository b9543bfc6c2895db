using System;
namespace UserLogin
{
    /// <summary>
    /// 离线登陆保存信息
    /// </summary>
    public class OfflineLoginInfo
    {
        /// <summary>
        /// 登陆帐号
        /// </summary>
        public string UserLoginName { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 中心登陆账号
        /// </summary>
        public string StaffLoginName { get; set; }
        /// <summary>
        /// 中心名
        /// </summary>
        public string StaffName { get; set; }
        /// <summary>
        /// 中心ID
        /// </summary>
        public string StaffId { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// type
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 市场ID
        /// </summary>
        public string LevChannelId { get; set; }
        /// <summary>
        /// 区县ID
        /// </summary>
        public string RegionId { get; set; }
        /// <summary>
        /// 渠道ID
        /// </summary>
        public string ChannleId { get; set; }
    }
}
