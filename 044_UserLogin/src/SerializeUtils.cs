/*
 * Turns a list or a string-keyed dictionary of objects into XML and back, using reflection over
 * public properties. Each non-null property becomes an element named after the property, with a
 * type attribute and the value's ToString as text. Reading matches element names to property names
 * and converts the text with Convert.ChangeType, so null properties are simply absent and stay at
 * their default. The list form is <root><item>…</item></root>. The dictionary form is
 * <root><KeyValue><Key>k</Key><value>…</value></KeyValue></root>.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace UserLogin
{
    /// <summary>
    /// Stateless static helpers; every call builds its own XmlDocument.
    /// </summary>
    public class SerializeUtils
    {
        /// <summary>
        /// 把集合对象序列化为XML字符串
        /// </summary>
        /// <typeparam name="BusinessObject"></typeparam>
        /// <param name="GenericList"></param>
        /// <returns></returns>
        public static string Serialize<BusinessObject>(List<BusinessObject> GenericList)
        {
            // Starting from a root element gives a well-formed document even for an empty list,
            // e.g. an empty list yields "<root></root>".
            XmlDocument m_XmlDoc = new XmlDocument();
            //XML根不能为Null因为序列化返回的文档一定要是一个标准的XML文档 
            m_XmlDoc.LoadXml("<root></root>");
            //循环把List中对象中类型参数对应的名称创建成节点 
            foreach (BusinessObject entity in GenericList)
            {
                XmlElement newItem = m_XmlDoc.CreateElement("item");
                // Uses each item's runtime type, so properties of a derived type are written too;
                // a null item throws here.
                PropertyInfo[] props = entity.GetType().GetProperties();
                foreach (PropertyInfo p in props)
                {
                    // A null property is skipped entirely rather than written as an empty element.
                    if (p.GetValue(entity, null) != null)
                    {
                        XmlElement nd = m_XmlDoc.CreateElement(p.Name);
                        // Writes the CLR type name, e.g. "String" for a string property.
                        nd.SetAttribute("type", p.PropertyType.Name);
                        nd.InnerText = p.GetValue(entity, null).ToString();
                        newItem.AppendChild(nd);
                    }
                }
                //创建节点完毕之后把节点加载到跟节点中
                m_XmlDoc.DocumentElement.AppendChild(newItem);
            }
            // InnerXml returns the markup without an XML declaration.
            return m_XmlDoc.InnerXml;
        }
        /// <summary>
        /// 反序列化一个XML文件得到BusinessObject的List集合对象
        /// </summary> 
        public static List<BusinessObject> DeserializeList<BusinessObject>(string XmlStr)
        {
            List<BusinessObject> returnList = new List<BusinessObject>();
            XmlDocument m_XmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // input.
            m_XmlDoc.XmlResolver = null;
            m_XmlDoc.LoadXml(XmlStr);
            //获取根结点下的所有子节点 
            XmlNodeList ChildNodeList = m_XmlDoc.GetElementsByTagName("root").Item(0).ChildNodes;
            //遍历所有查找到的子节点 
            foreach (XmlNode node in ChildNodeList)
            {
                //创建一个新的泛型类型的实例 
                BusinessObject newObj = Activator.CreateInstance<BusinessObject>();
                // Properties of the declared type are used, so elements with no matching property
                // name are ignored.
                PropertyInfo[] props = typeof(BusinessObject).GetProperties();
                //遍历子节点 
                foreach (XmlNode n in node.ChildNodes)
                {
                    string name = n.Name;
                    // Every child element must carry a type attribute, or Attributes["type"] is
                    // null and .Value throws.
                    string type = n.Attributes["type"].Value;
                    string value = n.InnerText;
                    foreach (PropertyInfo p in props)
                    {
                        if (name == p.Name)
                        {
                            // Conversion follows the property's type, e.g. text "42" into an int
                            // property gives 42, and unconvertible text throws.
                            p.SetValue(newObj, Convert.ChangeType(value, p.PropertyType), null);
                        }
                    }
                }
                returnList.Add(newObj);
            }
            return returnList;
        }
        /// <summary>
        /// 把字典对象序列化为XML字符串
        /// </summary>
        /// <typeparam name="BusinessObject"></typeparam>
        /// <param name="GenericList"></param>
        /// <returns></returns>
        public static string Serialize<BusinessObject>(Dictionary<string, BusinessObject> GenericList)
        {
            // Same property walk as the list version, but each entry also keeps its key, so
            // DeserializeDictionary can rebuild the same keys.
            XmlDocument m_XmlDoc = new XmlDocument();
            //XML根不能为Null因为序列化返回的文档一定要是一个标准的XML文档 
            m_XmlDoc.LoadXml("<root></root>");
            //循环把字典中对象中类型参数对应的名称创建成节点 
            foreach (KeyValuePair<string, BusinessObject> entry in GenericList)
            {
                // For key "u1-" and a record with only PassWord "p", this produces
                // <KeyValue><Key>u1-</Key><value><PassWord
                // type="String">p</PassWord></value></KeyValue>.
                XmlElement newItem = m_XmlDoc.CreateElement("KeyValue");
                string k = entry.Key;
                XmlElement nn = m_XmlDoc.CreateElement("Key");
                nn.InnerText = k;
                newItem.AppendChild(nn);
                XmlElement newV = m_XmlDoc.CreateElement("value");
                BusinessObject entity = entry.Value;
                // A null dictionary value throws here, since GetType needs an instance.
                PropertyInfo[] props = entity.GetType().GetProperties();
                foreach (PropertyInfo p in props)
                {
                    if (p.GetValue(entity, null) != null)
                    {
                        XmlElement nd = m_XmlDoc.CreateElement(p.Name);
                        nd.SetAttribute("type", p.PropertyType.Name);
                        nd.InnerText = p.GetValue(entity, null).ToString();
                        newV.AppendChild(nd);
                    }
                }
                //创建节点完毕之后把节点加载到跟节点中
                newItem.AppendChild(newV);
                // Entries are appended in the dictionary's enumeration order.
                m_XmlDoc.DocumentElement.AppendChild(newItem);
            }
            return m_XmlDoc.InnerXml;
        }
        /// <summary>
        /// 反序列化一个XML文件得到BusinessObject的字典集合对象
        /// </summary> 
        public static Dictionary<string, BusinessObject> DeserializeDictionary<BusinessObject>(string XmlStr)
        {
            Dictionary<string, BusinessObject> returnList = new Dictionary<string, BusinessObject>();
            XmlDocument m_XmlDoc = new XmlDocument();
            m_XmlDoc.XmlResolver = null;
            m_XmlDoc.LoadXml(XmlStr);
            //获取根结点下的所有子节点 
            XmlNodeList ChildNodeList = m_XmlDoc.GetElementsByTagName("root").Item(0).ChildNodes;
            //遍历所有查找到的子节点 
            foreach (XmlNode node in ChildNodeList)
            {
                // Each root child must have Key and value children; a missing one leaves null and
                // throws on use below.
                XmlNode nn = node.SelectSingleNode("Key");
                string key = nn.InnerText;
                XmlNode nv = node.SelectSingleNode("value");
                //创建一个新的泛型类型的实例 
                BusinessObject newObj = Activator.CreateInstance<BusinessObject>();
                // Only the first element named root in the document is read, and any element
                // directly under it is treated as an entry.
                PropertyInfo[] props = typeof(BusinessObject).GetProperties();
                //遍历子节点 
                foreach (XmlNode n in nv.ChildNodes)
                {
                    string name = n.Name;
                    string type = n.Attributes["type"].Value;
                    string value = n.InnerText;
                    foreach (PropertyInfo p in props)
                    {
                        if (name == p.Name)
                        {
                            // Names are compared exactly, so an element name differing only in
                            // case from a property name sets nothing.
                            p.SetValue(newObj, Convert.ChangeType(value, p.PropertyType), null);
                        }
                    }
                }
                // Dictionary.Add throws ArgumentException when two entries share a Key.
                returnList.Add(key, newObj);
            }
            return returnList;
        }
    }
}
