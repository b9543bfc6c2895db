/*
 * Holds the details kept on disk so a user who once logged in online can log in again offline. A
 * record is built from an online login result and the password typed at that time, or created
 * empty and filled by property setters. All values are strings, which lets them be written to XML
 * and read back by property name. UserName is not filled by the converting constructor.
 */
using System;
namespace UserLogin
{
    /// <summary>
    /// 离线登陆保存信息
    /// </summary>
    public class OfflineLoginInfo
    {
        /// <summary>
        /// Needed when records are read back from disk, because Activator.CreateInstance&lt;T&gt;
        /// in SerializeUtils.DeserializeDictionary requires a public parameterless constructor.
        /// </summary>
        public OfflineLoginInfo()
        {
        }

        /// <summary>
        /// 由在线登录成功的信息生成，password为登录时输入的密码
        /// </summary>
        public OfflineLoginInfo(LoginInfo loginInfo, string password)
        {
            // The password is stored as given, and OfflineLogin later checks a typed password
            // against it with exact string equality.
            PassWord = password;
            // A null loginInfo throws NullReferenceException here, before any field is set.
            UserInfo user = loginInfo.UserInfo;
            // With no UserInfo, the user-side fields stay null, and the serializer then writes no
            // element for them.
            if (user != null)
            {
                UserLoginName = user.username;
                UserId = user.operuserid;
                Type = user.userType;
                LevChannelId = user.levChannelid;
                RegionId = user.regionid;
                ChannleId = user.channelid;
            }
            // StaffInfo is handled separately from UserInfo, so a login with only one of them
            // still fills that half of the record.
            StaffInfo staff = loginInfo.StaffInfo;
            if (staff != null)
            {
                StaffLoginName = staff.userName;
                StaffName = staff.staffName;
                StaffId = staff.staffId;
            }
        }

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
