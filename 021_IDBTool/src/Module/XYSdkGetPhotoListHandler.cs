/*
 * Wraps SDK delete calls for photos, videos and music on a connected device, each class passing
 * its SDK function to its base handler. The video and music methods build a JSON request with the
 * connect ID and a one-item media list, call Handle under sHandlerLock, and return true only when
 * the code is 0. Other codes and any exception are logged and give false. The video callback keeps
 * each reply's error code and ends the operation when the reply says it is over or reports an
 * error. DelPhotoData clears mPhotoPath and returns null, and the photo and music callbacks only
 * print the raw reply.
 */
using System;
using System.Collections.Generic;

using Logger;
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;
using IDBTool.API;
using IDBTool.Module.Base;
namespace IDBTool.Module
{


	class XYSdkDelPhotoDataHandler : XYSdkBaseHandlerForPhoto
	{
		private int mErrorCode;
		private String mPhotoPath;
		public XYSdkDelPhotoDataHandler()
			: base(XYSdkApi.SDK_DelPhotoData, 60)
		{

		}

		//删除相片
		//3.x  photoDevicePath 相片的相簿路径
		//4.x  photoDevicePath 相片文件名
		public String DelPhotoData(String deviceConnectId,
		                           String photoDirPath,
		                           long dbId,
		                           String photoDevicePath,
		                           String createDate = "")
		{
			lock (sHandlerLock)
			{
				mPhotoPath = null;
				return null;
			}
		}

		protected override int HandleCallback(String value, ref bool isFinished)
		{
			try
			{
				Console.WriteLine("value =" +value);
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("导出相片的回调异常", e);
				isFinished = true;
				mErrorCode = -2;
			}

			return mErrorCode;
		}
	}


	class XYSdkDelVedioDataHandler : XYSdkBaseHandlerForMedia
	{
		private int mErrorCode;

		public XYSdkDelVedioDataHandler()
			: base(XYSdkApi.SDK_DelVedioData, 60)
		{

		}
		//删除视频
		//3.x  MediaDevicePath 视频的全路径
		//4.x  MediaDevicePath 视频的文件名
		public bool DelVedioData(String deviceConnectId, String mediaPID, String mediaDevicePath)
		{
			lock (sHandlerLock)
			{
				try
				{
					// Example request: {"deviceconnectid": id, "mediavediolist": [{"mediapid":
					// pid, "mediadevicepath": path}]}, one item per call.
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary["deviceconnectid"] = deviceConnectId;
					Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
					dictionary2["mediapid"] = mediaPID;
					dictionary2["mediadevicepath"] = mediaDevicePath;
					dictionary["mediavediolist"] = new List<Dictionary<string, object>>
									{
										dictionary2
									};
					string text = JsonConvert.SerializeObject(dictionary);
					// 0 means success; any other code is turned into text by
					// ConvertErrCodeToString only for the log.
					mErrorCode = Handle(text);
					if (mErrorCode == 0)
					{
						return true;
					}
					
					Logger.Logger.GetLogger(this).Error("删除苹果手机的视频异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
				}
				catch (Exception ex)
				{
					Logger.Logger.GetLogger(this).Error("删除苹果手机的视频异常", ex);
				}
			}

			return false;
		}

		protected override int HandleCallback(String value, ref bool isFinished)
		{
			try
			{
				XYSdkDelVedioDataCallbackInfo cbInfo = JsonConvert.DeserializeObject<XYSdkDelVedioDataCallbackInfo>(value);

				mErrorCode = cbInfo.SdkErrCode;

				if (mErrorCode == 0)
				{
					// A successful reply with IsOver false leaves isFinished unchanged, so later
					// replies are still awaited.
					if (cbInfo.IsOver)
					{
						isFinished = true;
					}
				}
				else
				{
					Logger.Logger.GetLogger(this).Error("删除苹果手机的视频的回调异常,error=" + XYSdkApi.ConvertErrCodeToString(cbInfo.SdkErrCode));
                    
					// A nonzero code ends the operation at once, and the code is returned from the
					// callback.
					isFinished = true;
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("删除苹果手机的视频的回调异常,value=" + value, e);
				isFinished = true;
				// -2 marks a reply that could not be parsed; that reply also ends the operation.
				mErrorCode = -2;
			}

			return mErrorCode;
		}
	}


	class XYSdkDelMusicDataHandler : XYSdkBaseHandlerForMedia
	{
		private int mErrorCode;

		public XYSdkDelMusicDataHandler()
			: base(XYSdkApi.SDK_DelMusicData, 60)
		{

		}
		//删除音乐
		//3.x  MediaDevicePath 音乐的全路径
		//4.x  MediaDevicePath 音乐的文件名
		public bool DelMusicData(String deviceConnectId, String mediaPID, String mediaDevicePath)
		{
			lock (sHandlerLock)
			{
				try
				{
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary["deviceconnectid"] = deviceConnectId;
					Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
					dictionary2["mediapid"] = mediaPID;
					dictionary2["mediadevicepath"] = mediaDevicePath;
					// Same shape as the video request, but the item list goes under
					// "mediamusiclist".
					dictionary["mediamusiclist"] = new List<Dictionary<string, object>>
									{
										dictionary2
									};
					string text = JsonConvert.SerializeObject(dictionary);
					// The result comes back through mErrorCode.
					mErrorCode = Handle(text);
					if (mErrorCode == 0)
					{
						return true;
					}

					Logger.Logger.GetLogger(this).Error("删除苹果手机的音乐异常：" + XYSdkApi.ConvertErrCodeToString(mErrorCode));
				}
				catch (Exception ex)
				{
					Logger.Logger.GetLogger(this).Error("删除苹果手机的音乐异常", ex);
				}
			}

			return false;
		}

		protected override int HandleCallback(String value, ref bool isFinished)
		{
			
               Console.WriteLine("value=" + value);
			return mErrorCode;
		}
	}
	

}
