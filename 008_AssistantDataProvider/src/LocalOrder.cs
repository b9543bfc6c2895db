/*
 * Holds one locally stored offline order as a flat set of public fields plus an extension object,
 * and controls its serialized form through ISerializable. GetObjectData writes every field under a
 * key spelled exactly like the field name, so any code that reads the stream must use the same
 * keys and types. GetValueOByName is the matching read helper: it fetches a key as T and turns a
 * failed lookup into a logged error and a default value instead of an exception. The constructor
 * gives OrderExtend a value before any field is set.
 */
using System.Runtime.CompilerServices;
using System;
using System.Runtime.Serialization;

namespace AssistantDataProvider
{
	/// <summary>
	/// 本地离线订单
	/// </summary>
	[Serializable]
	public class LocalOrder : ISerializable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocalOrder()
		{
			// Creating OrderExtend here means a freshly built order already has an extension
			// object to fill in and to write out, rather than serializing a null reference.
			OrderExtend = new LocalOrderExtend();
		}
		/// <summary>
		/// Implemented explicitly, so it is reached only through an ISerializable reference, which
		/// is how serialization formatters call it; code holding a plain LocalOrder cannot call it
		/// directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			{
				// Each entry's name is the field name and its type matches the field's declared
				// type. Renaming a key or changing a type here breaks reading data that was
				// written with the old key or type.
				info.AddValue("ID" , ID , typeof( Int64 ) );                                    //编号
				info.AddValue("WORK_ORDER_ID" , WORK_ORDER_ID , typeof( String ) );         // 工单编号
				info.AddValue("CUST_NO" , CUST_NO , typeof( String ) );         // 客户号码
				info.AddValue("CUST_NAME" , CUST_NAME , typeof( String ) );         // 客户姓名
				info.AddValue("PAY_NO" , PAY_NO , typeof( String ) );         // 付费号码
				info.AddValue("SERVICE_ID" , SERVICE_ID , typeof( String ) );     // 服务编码
				info.AddValue("PAY_METHOD" , PAY_METHOD , typeof( String ) );     // 付费方式
				// PAY_RATE, IS_MONTH_CYCLE, IS_OFFLINE_ORDER and the two date-error flags are the
				// Int32 entries; the date fields are written as strings, not DateTime, so no date
				// parsing happens during serialization.
				info.AddValue("PAY_RATE" , PAY_RATE , typeof( Int32 ) );     // 付费比例
				info.AddValue("IS_MONTH_CYCLE" , IS_MONTH_CYCLE , typeof( Int32 ) );     // 是否包月
				info.AddValue("REMARK" , REMARK , typeof( String ) );     // 备注
				info.AddValue("OPER_USER_ID" , OPER_USER_ID , typeof( String ) );     // 订单操作用户编号
				info.AddValue("OPER_USER_NAME" , OPER_USER_NAME , typeof( String ) );     // 订单操作用户编码
				info.AddValue("MODEL_ID" , MODEL_ID , typeof( String ) );     // 手机终端型号
				info.AddValue("IMEI" , IMEI , typeof( String ) );     // 手机终端串号
				info.AddValue("CURR_SYSTEM_VERSION" , CURR_SYSTEM_VERSION , typeof( String ) );     // 手机现有系统版本
				info.AddValue("RUN_OPER_SYSTEM" , RUN_OPER_SYSTEM , typeof( String ) );     // 手机现有操作系统
				info.AddValue("SUB_OPER_USER_ID" , SUB_OPER_USER_ID , typeof( String ) );     // 用户订单提交时的操作员编码
				info.AddValue("CLIENT_TYPE" , CLIENT_TYPE , typeof( String ) );     // 客户端类型
				info.AddValue("MOBILE_MAC_ADDR" , MOBILE_MAC_ADDR , typeof( String ) );     // 手机MAC地址
				info.AddValue("MOBILE_INST_ID" , MOBILE_INST_ID , typeof( String ) );     // 手机安装标识
				info.AddValue("LEV_CHANNEL_ID" , LEV_CHANNEL_ID , typeof( String ) );     // 优惠渠道ID
				info.AddValue("IMSI" , IMSI , typeof( String ) );     // 手机IMSI
				info.AddValue("MOBILE_NUM" , MOBILE_NUM , typeof( String ) );     // 手机号码
				info.AddValue("IS_OFFLINE_ORDER" , IS_OFFLINE_ORDER , typeof( Int32 ) );     // 是否离线订单
				info.AddValue("CREATE_LOCAL_DATE" , CREATE_LOCAL_DATE , typeof( String ) );     // 订单创建本地时间
				info.AddValue("IS_CREATE_LOCAL_DATE_ERROR" , IS_CREATE_LOCAL_DATE_ERROR , typeof( Int32 ) );     // 订单本地创建时间是否异常
				info.AddValue("COMMIT_LOCAL_DATE" , COMMIT_LOCAL_DATE , typeof( String ) );     // 本地订单提交时间
				info.AddValue("IS_COMMIT_LOCAL_DATE_ERROR" , IS_COMMIT_LOCAL_DATE_ERROR , typeof( Int32 ) );     // 本地订单提交时间是否异常 如果异常不应该把数据发送给服务器
				info.AddValue("DOWNLOAD_APPS" , DOWNLOAD_APPS , typeof( String ) );       //下载成功列表
				info.AddValue("DOWNLOAD_APPRPS" , DOWNLOAD_APPRPS , typeof( String ) );       //下载总列表
				info.AddValue("SUCCEE_APPS" , SUCCEE_APPS , typeof( String ) );       //成功列表
				info.AddValue("FAIL_APPS" , FAIL_APPS , typeof( String ) );       //失败列表
				info.AddValue("REPEAT_APPS" , REPEAT_APPS , typeof( String ) );       //已安装列表
				info.AddValue("MOBILE_CONN_TIME" , MOBILE_CONN_TIME , typeof( String ) );     // 手机WIFI联网时间
				// Sizes and times are stored and serialized as text even though their
				// documentation gives byte and millisecond units, so any arithmetic on them needs
				// parsing first.
				info.AddValue("REAL_DL_APP_SIZE" , REAL_DL_APP_SIZE , typeof( String ) );     // 真实下载资源内容的总大小
				info.AddValue("REAL_DL_APP_TIME" , REAL_DL_APP_TIME , typeof( String ) );     // 真实下载资源内容的总时间
				info.AddValue("INST_APP_SUCC_SIZE" , INST_APP_SUCC_SIZE , typeof( String ) );     // 安装成功的总大小
				info.AddValue("INST_APP_SUCC_TIME" , INST_APP_SUCC_TIME , typeof( String ) );     // 安装所有资源的总时间
				info.AddValue("MOBILE_BRAND" , MOBILE_BRAND , typeof( String ) );     // 手机设备品牌
				info.AddValue("MOBILE_TYPE" , MOBILE_TYPE , typeof( String ) );     // 手机设备型号
				info.AddValue("MOBILE_MODEL_NAME" , MOBILE_MODEL_NAME , typeof( String ) );     // 手机设备型号名称
				info.AddValue("MOBILE_HARDWARE_ID" , MOBILE_HARDWARE_ID , typeof( String ) );     // 手机设备硬件
				info.AddValue("MOBILE_VENDOR_NAME" , MOBILE_VENDOR_NAME , typeof( String ) );     // 手机设备硬件厂商
				info.AddValue("MOBILE_CID" , MOBILE_CID , typeof( String ) );     // 手机CID
				// The extension object is added as a nested object, so the formatter serializes it
				// in turn; if OrderExtend has been set to null, a null entry is written instead.
				info.AddValue("OrderExtend" , OrderExtend , typeof( LocalOrderExtend ) );//LocalOrderExtend
			}
		}
		/// <summary>
		/// 从序列化信息中取得值。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private T GetValueOByName<T>(SerializationInfo e, string o)
		{
			try
			{
				// GetValue converts the stored entry to typeof(T) and the cast then unboxes or
				// casts it, so for a value type T the stored entry must convert to exactly that
				// type.
				return (T)e.GetValue(o, typeof(T));
			}
			catch (Exception ex)
			{
				// Any failure, including a key that is not in the stream, is logged and swallowed
				// here.
				Logger.Logger.GetLogger(this).Error("序列化LocalOrder出错，无此项成员:", ex);
				// The caller gets default(T), which is 0 for the Int32 and Int64 fields and null
				// for strings and OrderExtend, and cannot tell a missing entry from one stored
				// with that value.
				return default(T);
			}
		}
		/// <summary>
		/// ID is the only 64-bit field; every other numeric field is Int32.
		/// </summary>
		public Int64 ID;                                    //编号
		public string WORK_ORDER_ID;         // 工单编号
		public string CUST_NO;               // 客户号码
		public string CUST_NAME;             // 客户姓名
		public string PAY_NO;                // 付费号码
		public string SERVICE_ID;            // 服务编码
		public string PAY_METHOD;            // 付费方式
		public int PAY_RATE;                 // 付费比例
		public int IS_MONTH_CYCLE;           // 是否包月
		public string REMARK;                // 备注
		public string OPER_USER_ID;          // 订单操作用户编号
		public string OPER_USER_NAME;        // 订单操作用户编码
		public string MODEL_ID;              // 手机终端型号
		public string IMEI;                  // 手机终端串号
		public string CURR_SYSTEM_VERSION;   // 手机现有系统版本
		public string RUN_OPER_SYSTEM;       // 手机现有操作系统
		public string SUB_OPER_USER_ID;      // 用户订单提交时的操作员编码
		public string CLIENT_TYPE;           // 客户端类型
		public string MOBILE_MAC_ADDR;       // 手机MAC地址
		public string MOBILE_INST_ID;        // 手机安装标识
		public string LEV_CHANNEL_ID;        // 优惠渠道ID
		public string IMSI;                  // 手机IMSI
		public string MOBILE_NUM;            // 手机号码
		public int IS_OFFLINE_ORDER;         // 是否离线订单
		public string CREATE_LOCAL_DATE;     // 订单创建本地时间
		public int IS_CREATE_LOCAL_DATE_ERROR; // 订单本地创建时间是否异常
		public string COMMIT_LOCAL_DATE;     // 本地订单提交时间
		public int IS_COMMIT_LOCAL_DATE_ERROR;  // 本地订单提交时间是否异常 如果异常不应该把数据发送给服务器
		public string DOWNLOAD_APPS;       //下载成功列表
		public string DOWNLOAD_APPRPS;       //下载总列表
		public string SUCCEE_APPS;       //成功列表
		public string FAIL_APPS;       //失败列表
		public string REPEAT_APPS;       //已安装列表
		/// <summary>
		/// Kept as text like the other time values in this class.
		/// </summary>
		public string MOBILE_CONN_TIME;      // 手机WIFI联网时间
		/// <summary>真实下载资源内容的总大小（以字节为计数单位）</summary>
		public string REAL_DL_APP_SIZE;
		/// <summary>真实下载资源内容的总时间（以毫秒为计数单位）</summary>
		public string REAL_DL_APP_TIME;
		/// <summary>安装成功的总大小（以字节为计数单位）</summary>
		public string INST_APP_SUCC_SIZE;
		/// <summary>安装所有资源的总时间（以毫秒为计数单位）</summary>
		public string INST_APP_SUCC_TIME;
		/// <summary>手机设备品牌</summary>
		public string MOBILE_BRAND;
		/// <summary>手机设备型号（机器型号）</summary>
		public string MOBILE_TYPE;
		/// <summary>手机设备型号名称</summary>
		public string MOBILE_MODEL_NAME;
		/// <summary>手机设备硬件</summary>
		public string MOBILE_HARDWARE_ID;
		/// <summary>手机设备硬件厂商</summary>
		public string MOBILE_VENDOR_NAME;
		/// <summary>手机CID，SIM卡的识别序号（ICCID）</summary>
		public string MOBILE_CID;
		/// <summary>LocalOrderExtend</summary>
		public LocalOrderExtend OrderExtend;

	}
}
