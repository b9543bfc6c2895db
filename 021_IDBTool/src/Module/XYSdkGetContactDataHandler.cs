/*
 * Fetches a device's contact list through the SDK function passed to the base handler and returns
 * it sorted by LName, then FName. GetContactData sends the connect ID as JSON through Handle while
 * holding sHandleLock. HandleCallback parses a JSON reply into mErrorCode and mContactList, which
 * GetContactData reads once Handle returns. Failures are logged, reported through the out error
 * text, and raised as XYSdkGetContactDataFailed on a thread-pool thread.
 */
using System;

using Logger;
using Newtonsoft.Json;
using System.Collections.Generic;
using IDBTool.Module.Base;
using IDBTool.API;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.Module
{
	internal class XYSdkGetContactDataHandler : XYSdkBaseHandlerForContact
	{
		public event EventHandler<XYSdkGetContactDataFailedEventArgs> XYSdkGetContactDataFailed;

		private int mErrorCode;

		/// <summary>
		/// Set only by a reply whose error code is 0; otherwise stays null.
		/// </summary>
		private List<XYSdkContactInfo> mContactList;

		public XYSdkGetContactDataHandler()
			: base(XYSdkApi.SDK_GetContactData, 60)
		{

		}

		/// <summary>
		/// 获取通讯录
		/// </summary>
		/// <param name="deviceConnectId">设备连接ID</param>
		public List<XYSdkContactInfo> GetContactData(String deviceConnectId, out String error)
		{
			lock (sHandleLock)
			{
				try
				{
					// Cleared first so a list left by an earlier call is never returned if this
					// call's reply carries none.
					mContactList = null;
					error = null;
					var reqInfo = JsonConvert.SerializeObject(new Dictionary<string, object>{
	                        { "deviceconnectid", deviceConnectId }
	                    });

					mErrorCode = Handle(reqInfo);

					if (mErrorCode == 0)
					{
						// A zero code with no list returns null with an error text but raises no
						// failure event.
						if (mContactList != null)
						{
							//排序
							List<XYSdkContactInfo> sortedList = new List<XYSdkContactInfo>(mContactList);

							// The sort works on a copy, so mContactList keeps the order the reply
							// gave.
							sortedList.Sort((info1, info2) => 
							{
								// A contact whose LName is null is ordered before a contact that
								// has one, and the same applies to FName when the LNames
								// are equal.
								if (info1.LName == null && info2.LName != null)
								{
									return -1;
								}
								// Example: LNames "Li" and "Li" compare as 0, so FNames "Bo" and
								// "An" decide, and "An" sorts first.
								int result = string.Compare(info1.LName, info2.LName);
								if (result == 0)
								{
									if (info1.FName == null && info2.FName != null)
									{
										result = -1;
									}
									else
									{
										result = string.Compare(info1.FName, info2.FName);
									}
								}

								return result;
							});

							return sortedList;
						}
						else
						{
							error = "没拿到通讯录信息";
							return null;
						}
					}

					// A nonzero code falls through to the final return null after logging and
					// raising the event.
					error = XYSdkApi.ConvertErrCodeToString(mErrorCode);

					Logger.Logger.GetLogger(this).Error("获取苹果通讯录异常:" + error);

					OnXYSdkGetContactDataFailed(new XYSdkGetContactDataFailedEventArgs(deviceConnectId, mErrorCode, error));
				}
				catch (Exception e)
				{
					Logger.Logger.GetLogger(this).Error("获取苹果通讯录异常", e);

					// -2 marks an exception here, the same code HandleCallback uses for an
					// unparsable reply.
					OnXYSdkGetContactDataFailed(new XYSdkGetContactDataFailedEventArgs(deviceConnectId, -2, "获取苹果通讯录异常"));
					
					error = "获取苹果通讯录异常";
				}
			}

			return null;
		}

		protected override int HandleCallback(String value, ref bool isFinished)
		{
			try
			{
				XYSdkGetContactDataCallbackInfo cbInfo = JsonConvert.DeserializeObject<XYSdkGetContactDataCallbackInfo>(value);

				mErrorCode = cbInfo.SdkErrCode;

				if (mErrorCode == 0)
				{
						mContactList = cbInfo.ContactList;
				}
				else
				{
					Logger.Logger.GetLogger(this).Error("获取苹果通讯录的回调异常,error=" + XYSdkApi.ConvertErrCodeToString(cbInfo.SdkErrCode));
				}

			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("获取苹果通讯录的回调异常", e);
				mErrorCode = -2;
			}

			// One reply always ends the operation, whether it succeeded or not.
			isFinished = true;

			return mErrorCode;
		}

		protected void OnXYSdkGetContactDataFailed(XYSdkGetContactDataFailedEventArgs e)
		{
			// Subscribers run on the thread pool, so they never block the caller or run inside
			// sHandleLock.
			System.Threading.ThreadPool.QueueUserWorkItem(_ =>
			{
				// Copied to a local so an unsubscribe between the null check and the call cannot
				// make it null.
				EventHandler<XYSdkGetContactDataFailedEventArgs> handler = XYSdkGetContactDataFailed;
				if (handler != null)
				{
					handler(this, e);
				}
			});
		}
	}

	public class XYSdkGetContactDataFailedEventArgs : EventArgs
	{
		public String DeviceConnectId { get; private set; }
		public int ErrorCode { get; private set; }
		public String ErrorMsg { get; private set; }
		public XYSdkGetContactDataFailedEventArgs(String deviceConnectId, int errorCode, String errorMsg)
		{
			DeviceConnectId = deviceConnectId;
			ErrorCode = errorCode;
			ErrorMsg = errorMsg;
		}
	}
}
