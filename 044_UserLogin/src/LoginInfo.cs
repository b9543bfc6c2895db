using System.Collections.Generic;

/// <summary>
/// 系统用户登录解析类
/// </summary>
namespace UserLogin
{
	/// <summary>
	/// Result of one sign-in: success flag, message, parsed user, staff and group details, and a
	/// free-form key/value map that outlives a cleared login.
	/// </summary>
	public class LoginInfo
	{
		/// <summary>
		/// 判断登录是否成功
		/// </summary>
		private bool m_IsLoginSuccess;
		/// <summary>
		/// 登录信息
		/// </summary>
		private string m_Message;
		/// <summary>
		/// 用户信息
		/// </summary>
		private UserInfo m_UserInfo;
		/// <summary>
		/// 扩展信息
		/// </summary>
		private ExpandInfo m_ExpandInfo;
		/// <summary>
		/// 人员信息
		/// </summary>
		private StaffInfo m_StaffInfo;
		/// <summary>
		/// 会员组信息
		/// </summary>
		private StaffGroup m_StaffGroup;
		/// <summary>
		/// 扩展的信息
		/// </summary>
		private Dictionary<string, string> m_extendInfo;

		/// <summary>
		/// 是否已经登录
		/// </summary>
		public bool IsLoginSuccess
		{
			get
			{
				return m_IsLoginSuccess;
			}
			internal set
			{
				m_IsLoginSuccess = value;
			}
		}
		/// <summary>
		/// 可读属性：登录信息
		/// </summary>
		/// <value>The message.</value>
		public string Message
		{
			get
			{
				return m_Message;
			}
			internal set
			{
				m_Message = value;
			}
		}
		/// <summary>
		/// 用户信息,类型：UserInfo
		/// </summary>
		public UserInfo UserInfo
		{
			get
			{
				return m_UserInfo;
			}
			internal set
			{
				m_UserInfo = value;
			}
		}
		/// <summary>
		/// 可读属性：扩展信息，类型：ExpandInfo
		/// </summary>
		/// <value>The expand info.</value>
		public ExpandInfo ExpandInfo
		{
			get
			{
				return m_ExpandInfo;
			}
			internal set
			{
				m_ExpandInfo = value;
			}
		}
		/// <summary>
		/// 职员信息： StaffInfo 
		/// </summary>
		/// <value>The staff info.</value>
		public StaffInfo StaffInfo
		{
			get
			{
				return m_StaffInfo;
			}
			internal set
			{
				m_StaffInfo = value;
			}
		}

		/// <summary>
		/// 会员组信息：StaffGroup
		/// </summary>
		/// <value>The staff group.</value>
		public StaffGroup StaffGroup
		{
			get
			{
				return m_StaffGroup;
			}
			internal set
			{
				m_StaffGroup = value;
			}
		}

		/// <summary>
		/// 扩展的属性
		/// </summary>
		/// <value>The extend info.</value>
		public Dictionary<string, string> ExtendInfo
		{
			// No setter, so the map is created once per instance and callers change its contents
			// in place.
			get
			{ 
				return m_extendInfo; 
			}
		}
		/// <summary>Initializes a new instance of the <see cref="UserLogin.LoginInfo"/> class. </summary>
		public LoginInfo()
		{ 
			m_extendInfo = new Dictionary<string, string>();
		}
		
		/// <summary>
		/// Builds a login with only the four user fields set; staff, group and expand details stay
		/// null.
		/// </summary>
		public LoginInfo(string staffcode, string username, string operuserid,string usertype)
		{
			m_extendInfo = new Dictionary<string, string> ();
			UserInfo = new UserInfo ();
			UserInfo.staffcode = staffcode;
			UserInfo.username = username;
			UserInfo.operuserid = operuserid;
			UserInfo.userType = usertype;
		}

		/// <summary>离线登录：由保存的登录信息还原</summary>
		public LoginInfo(OfflineLoginInfo info) : this(null, info.UserLoginName, info.UserId, info.Type)
		{
			IsLoginSuccess = true;
			UserInfo.levChannelid = info.LevChannelId;
			UserInfo.regionid = info.RegionId;
			UserInfo.channelid = info.ChannleId;
			if (info.StaffLoginName != null)
			{
				StaffInfo = new StaffInfo();
				StaffInfo.userName = info.StaffLoginName;
				StaffInfo.staffName = info.StaffName;
				StaffInfo.staffId = info.StaffId;
			}
		}
	}
}
