using System.Runtime.CompilerServices;

namespace AssistantDataProvider
{
	/// <summary>
	/// 本地用户信息
	/// </summary>
	public class LocalUserInfo
	{
		/// <summary>
		/// The properties are getter-only, so the values can be set only here and the object does
		/// not change after construction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocalUserInfo(string userId, string staffId, string userName, string staffName, string userType)
		{
			UserId = userId;
			StaffId = staffId;
			UserName = userName;
			StaffName = staffName;
			UserType = userType;
		}
		/// <summary>
		/// 用户编号
		/// </summary>
		public string UserId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		/// <summary>
		/// 员工编号
		/// </summary>
		public string StaffId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		/// <summary>
		/// 用户姓名
		/// </summary>
		public string UserName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		/// <summary>
		/// 员工姓名
		/// </summary>
		public string StaffName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		/// <summary>
		/// 用户类型 1 是员工 2 是云帐号 3是前台开放用户
		/// </summary>
		public string UserType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		/// <summary>
		/// 生成Key
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string genKey(string userId, string staffId)
		{
			// string.Format writes a null argument as empty text. For example, ("u1", "s2") gives
			// "u1_s2", and (null, "s2") gives "_s2".
			return string.Format("{0}_{1}", userId, staffId);
		}
	}
}
