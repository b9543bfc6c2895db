using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace UserLogin
{
    /// <summary>
    /// 登录员工信息对象
    /// </summary>
    public class StaffInfo
    {
        /// <summary>
        /// 员工ID
        /// </summary>
        public string staffId { get; set; }
        /// <summary>
        /// 员工登录帐号
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public string staffName { get; set; }
        /// <summary>
        /// 组管理员工标识
        /// GROUP_ADMIN
        /// 1:企业管理员;
        /// 2:群组管理员;
        /// 4:操作员
        /// </summary>
        public string groupAdmin { get; set; }
        /// <summary>
        /// 员工Email
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 员工手机
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 员工权限
        /// </summary>
        public string permission { get; set; }

        /// <summary>
        /// 解析员工信息
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        public static StaffInfo ParseStaffInfo(XmlNode xmlNode)
        {
            // A missing node gives null rather than an empty StaffInfo.
            if (xmlNode == null)
            {
                return null;
            }
            StaffInfo resultInfo = new StaffInfo();
            // Every property is a string, so the trimmed text can be assigned directly. A property
            // of another type would make SetValue throw.
            List<PropertyInfo> properties = new List<PropertyInfo>(resultInfo.GetType().GetProperties());
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // Names must match exactly, including case. Unknown elements are ignored, absent
                // ones stay null, and a repeated element keeps its last value. groupAdmin stays
                // raw text such as "1".
                PropertyInfo pi = properties.Find(item => item.Name == node.Name);
                if (pi != null)
                    pi.SetValue(resultInfo, node.InnerText.Trim(), null);
            }
            return resultInfo;
        }
    }
}
