using System;
using System.IO;
using Logger;
using Tools;

namespace UiResource
{
	public class UiResourcePackage : ResourcePackage
	{
		public override void DownloadResourcePackage(string md5, string url, string fileName)
		{
			try
			{
				if (mIsWorking)
				{
					return;
				}
				mIsWorking = true;
				mSavePath = string.Format("{0}\\UI", Settings.UpgradeDir);
				mZipFilePath = string.Format("{0}\\{1}", mSavePath, fileName);
				mMd5 = md5;
				mPackageDownloader = new ResourcePackageDownloader(md5, url, mSavePath, fileName);
				mPackageDownloader.DownloadSucceeded += OnDownloadSucceeded;
				mPackageDownloader.DownloadFailed += OnDownloadFailed;
				mPackageDownloader.StartDownload();
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("DBManager.DownloadResourcePackage 出现异常", e);
			}
		}

		private void OnDownloadSucceeded()
		{
			string savePath = "正在解压配置包...";
			try
			{
				Logger.Logger.GetLogger(this).Info("开始解压Ui资源包.");
				string text = mZipFilePath.Substring(0, mZipFilePath.Length - 4);
				OnResourcePackageProgress(savePath, string.Empty, 3, "开始解压", string.Empty);
				if (CommonHelper.unzipAsDir(mZipFilePath, text))
				{
					Logger.Logger.GetLogger(this).Info("解压Ui资源包完成.");
					SaveUiPath(text);
					OnResourcePackageProgress(savePath, string.Empty, 6, "更新UI资源包成功", string.Empty);
				}
				else
				{
					Logger.Logger.GetLogger(this).Info("解压Ui资源包失败.");
					OnResourcePackageProgress(savePath, string.Empty, 4, "解压UI资源包失败", string.Empty);
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("解压更新包出错", e);
				OnResourcePackageProgress(savePath, string.Empty, 6, "安装成功,请重启客户端", string.Empty);
			}
			mIsWorking = false;
		}

		private void OnDownloadFailed(string reason)
		{
			mIsWorking = false;
			Logger.Logger.GetLogger(this).Info("UpdateManager，下载资源包失败:" + reason);
			OnResourcePackageProgress(string.Empty, string.Empty, 2, "下载资源包失败", reason);
		}

		public void SaveUiPath(string unZipDir)
		{
			try
			{
				string path = string.Format("{0}\\{1}", Settings.SwitchUiSavePath, "SwitchUiPath.velrinix");
				using (StreamWriter streamWriter = new StreamWriter(path, false))
				{
					streamWriter.Write(unZipDir);
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("写入更新路径配置文件SwitchUiPath.velrinix", e);
			}
		}
	}
}
