/*
 * Builds an ExpandInfo from an XML element. It looks up each child element's name among the
 * class's public property names, using reflection, and stores the child's trimmed inner text in
 * the matching property. Children with no matching property are ignored, and a null node yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace UserLogin
{
	public class ExpandInfo
	{
		private string m_State;
		private string m_AuState;

		/// <summary>
		/// 状态
		/// </summary>
		/// <value>The state.</value>
		public string state
		{
			get{ return m_State; }
			set{ m_State = value; }
		}
		/// <summary>
		/// Au状态.
		/// </summary>
		/// <value>The au state.</value>
		public string auState
		{
			get{ return m_AuState; }
			set{ m_AuState = value; }
		}
		/// <summary>
		/// 将xml的节点解析成ExpandInfo结构
		/// </summary>
		/// <param name="xmlNode">XML node.</param>
		public static ExpandInfo ParseExpandInfo(XmlNode xmlNode)
		{
			if(xmlNode == null)
			{
				return null;
			}
			ExpandInfo result = new ExpandInfo();
			//返回指定类型属性的集合
			List<PropertyInfo> properties = new List<PropertyInfo>(result.GetType().GetProperties());
			foreach(XmlNode node in xmlNode.ChildNodes)
			{
				//属性序列中进行搜索，由指定谓词定义的条件
				PropertyInfo propertyInfo = properties.Find(item =>{
					// The match is case-sensitive, so a child named "State" does not fill the
					// state property.
					return item.Name == node.Name;	
				});
				if(propertyInfo!=null)
				{
					// If a child element repeats, the later one overwrites the earlier value.
					propertyInfo.SetValue(result,node.InnerText.Trim(),null);
				}
			}
			return result;
		}
	}
}
