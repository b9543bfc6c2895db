/*
 * Signs a user in against a web service through a caller-supplied HTTP GET handler, and keeps the
 * single current LoginInfo that callers read back through GetLoginInfo. BeginLogin parses an XML
 * reply into mLoginInfo and, on success, saves it for offline use. BeginLoginOffline rebuilds it
 * from saved data on a thread-pool thread. BeginStaffLogin reads a JSON reply and keeps the raw
 * text in the extend dictionary. Each begin method reports through its callback: either a null
 * error with the LoginInfo, or an error with null. SetLoginInfo and the Merge, Add and Clear
 * methods all edit this same shared mLoginInfo.
 */
using System;
using System.Xml;
using Tools;
using System.Collections.Generic;
using System.Web;
using Logger;
using WebAPI;
using System.Threading;
using Newtonsoft.Json;


namespace UserLogin
{
	/// <summary>
	/// Login.
	/// </summary>
	public class LoginManager
	{
		/// <summary>
		/// Completion callback: error is null on success; otherwise it is a message string or the
		/// handler's error object, and loginInfo is null.
		/// </summary>
		public delegate void EndLogin(object error, LoginInfo loginInfo);

		public delegate void EndLogout(object error);

		/// <summary>
		/// Target shape for Json.NET in SetLoginInfo, matched to the JSON keys by field name. Only
		/// some user and cpStaff fields are copied out of it.
		/// </summary>
		public class ResultBean 
		{
			public UserInfo userInfo;
			public class UserInfo
			{
				public User user;
				public ExUserInfo exUserInfo;
				public CpStaff cpStaff;
				public class User
				{
					public string fOperUserId;
					public string userName;
					public string staffCode;
					public string regionId;
					public string channelId;
					public string levChannelId;
					public string mobile;
					public string email;
					public string state;
					public string stateDate;
					public string createDate;
					public string remark;
					//2014-05-04平台增加此字段,填充userInfo
					public string userType;
					public string permission4S;
					public string region;
					public string channelConversion;
					public string shareMode;
					public channelInfo channel;
					public string show;//是否允许显示

					public class channelInfo
					{
						public string channelId;
						public string channelName;
						public string pchannelId;
						public string treePath;
						public string treePathOld;
						public string state;
						public string description;
						public string cindex;
						public string isSingleLogin;
						public string channelRewardMod;
						public string channelAgentRewardMod;
						public string leaf;
					}
				}

				public class ExUserInfo
				{
					public string operUserId;
					public string idenType;
					public string state;
					public string auUserName;
					public string auState;
					public string ChannelConversion;
				}
				//2014-05-04平台增加此字段，填充staffInfo
				public class CpStaff
				{
					public string id;
					public string cpUserId;
					public string userName;
					public string password;
					public string remark;
					public string state;
					public string staffName;
					public string groupCode;
					public string createTime;
					public string groupAdmin;
					public string limit;
					public string isOnline;
				}
			}
		}

		/// <summary>
		/// Assigned through the BeginHttpGetHandler property. BeginLogin, BeginStaffLogin and
		/// BeginLogout invoke it without a null check, so it must be set before any of them is
		/// called.
		/// </summary>
		private ClientUtils.BeginHttpGetHandler mBeginHttpGetHandler;
		/// <summary>
		/// Starts as an empty LoginInfo and is replaced by each login path. A reference taken
		/// earlier from GetLoginInfo keeps pointing at the old object.
		/// </summary>
		private LoginInfo mLoginInfo;

		//懒汉单例模式
		private static LoginManager _instance = null;

		public ClientUtils.BeginHttpGetHandler BeginHttpGetHandler
		{
			get{ return mBeginHttpGetHandler; }
			set{ mBeginHttpGetHandler = value; }
		}

		/// <summary>
		/// Creates the instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static LoginManager GetInstance()
		{
			if (_instance == null) {
				_instance = new LoginManager ();
			}
			return _instance;
		}

		/// <summary>Initializes a new instance of the <see cref="UserLogin.LoginManager"/> class.</summary>
		private LoginManager()
		{
			mLoginInfo = new LoginInfo ();
		}

		/// <summary>
		/// endLogin gets null and mLoginInfo only when the parsed success element was true.
		/// Otherwise it gets one of: the server message, a fixed message for malformed XML or other
		/// errors, or the handler's own error.
		/// </summary>
		public void BeginLogin(string companyAccount,string account,string password,string clientType,string version,EndLogin endLogin)
		{
			string URL = "";
			// MakeLoginURL escapes the values itself; the raw password is saved for offline login.
			URL = WebServiceConfig.MakeLoginURL (companyAccount, account, password, clientType,version);
			mBeginHttpGetHandler (URL, delegate(object error, string xml) {
				if (error == null) {  
					try
					{
						// Replaces mLoginInfo with the parsed result; an XML reply with no
						// result/login node is reported as a failed login, and an empty reply
						// leaves mLoginInfo as it was.
						ParseLoginXML(xml);
						if(this.mLoginInfo!=null)
						{
							if(mLoginInfo.IsLoginSuccess)
							{
								// The save runs before endLogin and inside the try. If saving
								// throws, the general catch below reports it as an XML parsing
								// error and no success callback is made.
								OfflineLoginUtils.saveUserLoginInfo(new OfflineLoginInfo(mLoginInfo, password));
								endLogin(null, mLoginInfo);
							}
							else
							{
								// The message is null if the reply had no message element.
								endLogin(mLoginInfo.Message,null);
							}
						}
						else
						{
							endLogin("登录信息为空!",null);
						}
					}
					catch(XmlException xe)
					{
						Logger.Logger.GetLogger(this).Error("xml解析出错", xe);
						endLogin("登录接口返回值格式不对！",null);
					}
					catch(Exception e)
					{
						Logger.Logger.GetLogger(this).Error("解析xml报错", e);
						endLogin("解析xml发生错误",null);
						
					}
				}
				else
				{
					endLogin(error,null);
				} 
			});
		}

		public void BeginLoginOffline(string companyAccount,string account,string password,string clientType,string version,EndLogin endLogin)
		{
			// endLogin is called on a pool thread, not the caller's thread. A null out result
			// means success, and mLoginInfo is then rebuilt from the saved info.
			ThreadPool.QueueUserWorkItem (delegate {
				object result = null;
				OfflineLoginInfo info = OfflineLoginUtils.OfflineLogin (companyAccount, clientType, password, account, version, out result);
				if (result == null) {
					mLoginInfo = new LoginInfo (info);
					endLogin (null, this.mLoginInfo);
				} else {
					endLogin (result, null);
				}
			});
		}
		
		/// <summary>
		/// 开始职员的登录
		/// </summary>
		/// <param name="account">Account.</param>
		/// <param name="endLogin">End login.</param>
		/// <param name="isDev">是否使用开发环境.</param>
		public void BeginStaffLogin(string account,EndLogin endLogin,bool isDev=false)
		{
			// isDev changes only the base address. In both cases the account is path-encoded and
			// clientType is fixed at 5.
			string URL = null;
			if(!isDev){
				URL = WebServiceConfig.WEB_URI+"login/byAccount/"+HttpUtility.UrlPathEncode(account)+"/clientType/5";
			}else{
                URL = "http://203.0.113.10:8080/webapi/login/byAccount/" + HttpUtility.UrlPathEncode(account) + "/clientType/5";
            }
			mBeginHttpGetHandler (URL, delegate(object Httperror, string HttpGetResult) {
				if(Httperror ==null)
				{
					try{
						// The reply must be a flat JSON object whose values convert to strings. A
						// nested object value makes deserialization throw, which lands in the
						// catch below.
						Dictionary<string, string> jsonDictory = JsonConvert.DeserializeObject<Dictionary<string,string>> (HttpGetResult);
						if (jsonDictory != null && jsonDictory.ContainsKey("code")) {
							string code = jsonDictory ["code"];
							// Only the string "200" counts as success. For example,
							// {"code":"401","msg":"x"} produces the error "登录失败:401,原因：x".
							if (code == "200") {
								//登录成功
								mLoginInfo = new LoginInfo (null, null, "职员登录", null);
								mLoginInfo.ExtendInfo [LoadingHelper._idenType_] = "3";
								mLoginInfo.ExtendInfo ["userName"] = account;
								mLoginInfo.ExtendInfo ["staffInfo"] = HttpGetResult;	
								endLogin (null, this.mLoginInfo);
							} else {
								string msg;
								// TryGetValue leaves msg null when the key is absent, so the
								// message then simply ends after "原因：".
								jsonDictory.TryGetValue ("msg", out msg);
								endLogin ("登录失败:" + code + ",原因：" + msg, null);
							}
						} else {
							Logger.Logger.GetLogger(this).Error("登录错误,httpresult=" + HttpGetResult);
							endLogin("登录接口返回值格式不对！",null);
						}

					}
					catch(Exception e)
					{
						Logger.Logger.GetLogger(this).Error("登录错误,httpresult" + HttpGetResult, e);
						endLogin("解析返回结果出错",null);
					}
				}
				else
				{
					// Any handler error is turned into a string here, unlike BeginLogin, which
					// passes the handler's error object through unchanged.
					endLogin("登录错误:"+Httperror.ToString(),null);
				}
			});
		}
		
		public void BeginLogout(EndLogout endLogin)
		{
			String URL = WebAPI.WebServiceConfig.MakeLogoutURL();
			// The reply body is ignored: only the handler's error is passed on, and mLoginInfo is
			// not changed.
			mBeginHttpGetHandler(URL, delegate(object error, string xml) {
				endLogin(error);
			});
		}

		/// <summary>Gets the login info.</summary>
		/// <returns>The login info.</returns>
		public LoginInfo GetLoginInfo()
		{
			return mLoginInfo;
		}
		/// <summary>更新扩展的信息</summary>
		public void MergeExtendInfo(Dictionary<string, string> extendInfo)
		{
			// Overwrites matching keys, adds new ones and keeps the rest. For example, {a:1,b:2}
			// merged with {b:3} gives {a:1,b:3}.
			if (mLoginInfo != null && extendInfo != null) {
				foreach(string key in extendInfo.Keys){
					mLoginInfo.ExtendInfo[key] = extendInfo[key];
				}
			}
		}
		/// <summary>
		/// 解析登录后返回的XML
		/// </summary>
		/// <param name="xmlString">xml字符串</param>
		private void ParseLoginXML(string xmlString)
		{
			/*
				xmlString =<result>
                   <login>
				   <success>true</success>
							<message></message>
					</login>
                      ...省略
                   <groupInfo>
						<group id="sy_staff">
							<name>servicefactory</name>
							<attribute>
								<show_name>sName</show_name>
								<supplyMobile>SupplyMobile</supplyMobile>
							</attribute>
							<group id="staff" />
						</group>
					</groupInfo>
				</result>;
			 */
			if (xmlString.Length == 0)
			{
				// An empty reply keeps the previous mLoginInfo unchanged.
				return;
			}
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver set, external DTDs and entities referenced in the reply are not
			// fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlString.Trim());
			// Only the first result/login element is read. Its known children fill a new
			// LoginInfo, and unknown children are skipped.
			XmlNodeList loginNodes = xmlDoc.SelectNodes("result/login");
			if (loginNodes != null && loginNodes.Count > 0)
			{
				mLoginInfo = new LoginInfo();
				foreach (XmlNode node in loginNodes[0].ChildNodes)
				{
					if (node.Name == "success")
					{
						bool success = false;
						// bool.TryParse accepts "true" or "false" ignoring case and surrounding
						// whitespace; any other text leaves success false.
						bool.TryParse(node.InnerXml, out success);
						mLoginInfo.IsLoginSuccess = success;
					}
					else if (node.Name == "message")
					{
						mLoginInfo.Message = node.InnerXml;
					}
					else if (node.Name == "userInfo")
					{
						// Group data is read only when groupInfo sits inside the userInfo element.
						foreach (XmlNode childNode in node.ChildNodes)
						{
							if (childNode.Name == "user")
							{
								mLoginInfo.UserInfo = UserInfo.ParseUserInfo(childNode);
							}
							else if (childNode.Name == "exUserInfo")
							{
								mLoginInfo.ExpandInfo = ExpandInfo.ParseExpandInfo(childNode);
							}
							else if (childNode.Name == "staffInfo")
							{
								mLoginInfo.StaffInfo = StaffInfo.ParseStaffInfo(childNode);
							}
							else if (childNode.Name == "groupInfo")
							{
								mLoginInfo.StaffGroup = StaffGroup.ParseStaffGroup(childNode);
							}
						}
					}
				}
			}
			else
			{
				// The new LoginInfo has IsLoginSuccess false, so BeginLogin reports this message
				// as the error.
				mLoginInfo = new LoginInfo();
				mLoginInfo.Message = "登录接口返回值格式不对！";
			}
		}
		/// <summary>重置扩展的信息</summary>
		public void AddExtendInfo(Dictionary<string, string> extendInfo)
		{
			// Replaces the whole dictionary rather than merging it; passing null just empties it.
			// Add cannot meet a duplicate key because the source keys are already unique.
			if (mLoginInfo != null) {
				mLoginInfo.ExtendInfo.Clear();
				if(extendInfo != null){
					foreach(KeyValuePair<string, string> pair in extendInfo){
						mLoginInfo.ExtendInfo.Add(pair.Key, pair.Value);
					}
				}
			}
		}

		public bool SetLoginInfo(string userInfoJson)
        {
			// A null or empty input clears the parsed parts, keeps ExtendInfo and still returns
			// true.
			if (string.IsNullOrEmpty(userInfoJson))
            {
				ClearLoginInfoWithoutExtendInfo();
				return true;				
            }
			bool result = false;
            //2014-05-04新平台Json格式解析
            try
            {
                ResultBean resultJson = JsonConvert.DeserializeObject<ResultBean>(userInfoJson);
                // A reply with no userInfo object, or one that fails to parse, clears the parsed
                // parts and returns false.
                if (resultJson != null && resultJson.userInfo != null)//判断登录是否成功
                {
                    // Fresh objects are created, so any field missing from the JSON stays null
                    // instead of keeping an old value. StaffGroup and ExpandInfo are left as they
                    // were.
                    this.mLoginInfo.UserInfo = new UserInfo();
                    this.mLoginInfo.StaffInfo = new StaffInfo();

                    #region 解析user节点的信息
                    ResultBean.UserInfo.User o_User = resultJson.userInfo.user;
                    if (o_User != null)
                    {
                        mLoginInfo.UserInfo.channelid = o_User.channelId;
                        mLoginInfo.UserInfo.levChannelid = o_User.levChannelId;
                        mLoginInfo.UserInfo.operuserid = o_User.fOperUserId;
                        mLoginInfo.UserInfo.PhoneNumber = o_User.mobile;
                        mLoginInfo.UserInfo.Email = o_User.email;
                        mLoginInfo.UserInfo.permission4S = o_User.permission4S;
                        mLoginInfo.UserInfo.regionid = o_User.regionId;
                        mLoginInfo.UserInfo.staffcode = o_User.staffCode;
                        mLoginInfo.UserInfo.username = o_User.userName;
                        mLoginInfo.UserInfo.userType = o_User.userType;
                        // channelname is set only when the user has a channel object; the other
                        // channel fields are not copied.
                        if (o_User.channel != null)
                        {
                            //包含子节点
                            mLoginInfo.UserInfo.channelname = o_User.channel.channelName;
                        }
                    }
                    #endregion
                    #region 解析staffinfo
                    ResultBean.UserInfo.CpStaff o_Staff = resultJson.userInfo.cpStaff;
                    if (o_Staff != null)
                    {
                        mLoginInfo.StaffInfo.staffId = o_Staff.id;
                        mLoginInfo.StaffInfo.staffName = o_Staff.staffName;
                        mLoginInfo.StaffInfo.userName = o_Staff.userName;
                    }
                    #endregion

                    result = true;
                }
                else
                {
					ClearLoginInfoWithoutExtendInfo();
                    Logger.Logger.GetLogger(this).Info("登录标识没返回");
                }
            }
            catch (Exception ex)
            {
				ClearLoginInfoWithoutExtendInfo();
                Logger.Logger.GetLogger(this).Error("解析登录返回的Json字符串出错", ex);
            }
            return result;
        }

		/// <summary>
		/// IsLoginSuccess, Message and ExtendInfo are kept; only the four parsed parts are set to
		/// null.
		/// </summary>
		public void ClearLoginInfoWithoutExtendInfo()
        {
			if(mLoginInfo != null){
				mLoginInfo.UserInfo = null;
				mLoginInfo.StaffInfo = null;
				mLoginInfo.StaffGroup = null;
				mLoginInfo.ExpandInfo = null;
			}
        }
		
		/// <summary>
		/// Leaves the parsed parts in place. Calling this together with
		/// ClearLoginInfoWithoutExtendInfo clears both kinds of data.
		/// </summary>
		public void ClearExtendInfo()
        {
			if(mLoginInfo != null){
				mLoginInfo.ExtendInfo.Clear();
			}
        }
	}
}
