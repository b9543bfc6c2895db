/*
 * Describes a staff group, given by a code and a name, and parses one from an XML element. The
 * parser copies each child element's trimmed text into the property with the same name, so the
 * input needs no fixed element order.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
namespace UserLogin
{
    /// <summary>
    /// 员工的群组，员工所在的群组决定了员工可以操作的群组内的数据
    /// </summary>
    public class StaffGroup
    {
        /// <summary>
        /// WEB系统临时使用的群代码
        /// </summary>
        public string groupCode { get; set; }
        public string groupName { get; set; }

        /// <summary>
        /// 解析员工所属的群组信息
        /// </summary>
        /// <param name="xmlNode"></param>
        public static StaffGroup ParseStaffGroup(XmlNode xmlNode)
        {
            // A missing node gives null rather than an empty group.
            if (xmlNode == null)
            {
                return null;
            }
            StaffGroup resultInfo = new StaffGroup();
            // Both properties are strings, which is why raw element text can be assigned without
            // conversion.
            List<PropertyInfo> properties = new List<PropertyInfo>(resultInfo.GetType().GetProperties());
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // Matching is exact and case-sensitive, e.g. <groupCode> fills groupCode while
                // <GroupCode> is ignored.
                PropertyInfo pi = properties.Find(item => item.Name == node.Name);
                // Surrounding whitespace is trimmed, and when a name repeats, the last matching
                // element wins.
                if (pi != null)
                    pi.SetValue(resultInfo, node.InnerText.Trim(), null);
            }
            return resultInfo;
        }
    }
}
