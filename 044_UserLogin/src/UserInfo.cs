/*
 * Holds one user's account, region, channel and contact details as strings, and builds such an
 * object from an XML element. ParseUserInfo reads each child element and copies its trimmed text
 * into the public property whose name matches the element name exactly.
 */
using EnciphermentUtils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace UserLogin
{
    public class UserInfo
    {
        public String staffcode { get; set; }
        /// <summary>
        /// 用户帐号
        /// </summary>
        public String username { get; set; }
        /// <summary>
        /// 大区ID
        /// </summary>
        public String regionid { get; set; }
        /// <summary>
        ///大区名称
        /// </summary>
        public String regionname { get; set; }
        /// <summary>
        /// 用户渠道ID
        /// </summary>
        public String channelid { get; set; }
        /// <summary>
        /// 渠道名称
        /// </summary>
        public String channelname { get; set; }
        /// <summary>
        /// 上级渠道ID
        /// </summary>
        public String levChannelid { get; set; }
        /// <summary>
        /// 上级渠道名称
        /// </summary>
        public String levChannelname { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public String operuserid { get; set; }
        /// <summary>
        /// 商品权限
        /// </summary>
        public String permission4S { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public String userType { get; set; }

        public String agentVerImgpkg { get; set; }

        public String mutinstallVerImgpkg { get; set; }

        public String fbspcVerImgpkg { get; set; }

        public String fbsmobileVerImgpkg { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public String PhoneNumber { get; set; }

        /// <summary>
        ///  邮箱
        /// </summary>
        public String Email { get; set; }

        /// <summary>
        /// 解析NodeXml为该业务类.
        /// </summary>
        public static UserInfo ParseUserInfo(XmlNode xmlNode)
        {
            if (xmlNode == null) return null;

            var userinfo = new UserInfo();
           
            // The property list is read once per call and then searched for every child node.
            var properts = new List<System.Reflection.PropertyInfo>(userinfo.GetType().GetProperties());
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // The match is case-sensitive, so an element named UserName would not set
                // username; elements with no matching property are ignored.
                var pro = properts.Find(item => item.Name == node.Name);
                if (pro != null)
                {
                    // Every property here is a String, so the trimmed text can be assigned
                    // directly; if an element appears twice, the later value overwrites the
                    // earlier one.
                    pro.SetValue(userinfo, node.InnerText.Trim(), null);
                }
            }
            // Properties with no matching element stay null, so a node without children yields an
            // object whose fields are all null.
            return userinfo;
        }

    }
}
