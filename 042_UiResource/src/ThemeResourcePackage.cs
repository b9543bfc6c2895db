using System;
using System.Collections.Generic;
using Logger;
using Tools;

namespace UiResource
{
	public class ThemeResourcePackage : ResourcePackage
	{
		private Func<bool, object, string> toJsonDataString;

		private string themePackageName;

		private ThemePackInstaller themePackInstaller;

		public Func<bool, object, string> ToJsonDataString
		{
			get
			{
				return toJsonDataString;
			}
			set
			{
				toJsonDataString = value;
			}
		}

		public string ThemePackageName
		{
			get
			{
				return themePackageName;
			}
			set
			{
				themePackageName = value;
			}
		}

		public ThemeResourcePackage()
		{
			mSavePath = Settings.UpgradeDir;
			mIsWorking = false;
		}

		public override void DownloadResourcePackage(string md5, string url, string fileName)
		{
			if (mIsWorking)
			{
				return;
			}
			mIsWorking = true;
			mMd5 = md5;
			mFileName = fileName;
			mZipFilePath = mSavePath + mFileName;
			mPackageDownloader = new ResourcePackageDownloader(md5, url, mSavePath, fileName);
			mPackageDownloader.DownloadProgress += OnDownloadProgress;
			mPackageDownloader.DownloadSucceeded += OnDownloadSucceeded;
			mPackageDownloader.DownloadFailed += OnDownloadFailed;
			mPackageDownloader.StartDownload();
		}

		private void OnDownloadProgress(string savePath, string progress)
		{
			OnResourcePackageProgress(savePath, progress, 1, "开始解压", string.Empty);
		}

		private void OnDownloadSucceeded()
		{
			Logger.Logger.GetLogger(this).Info("开始解压主题包");
			themePackInstaller = new ThemePackInstaller(mZipFilePath);
			themePackInstaller.InstallProgress += OnInstallProgress;
			if (themePackInstaller.InstallThemePack())
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("主题名", ThemePackageName);
				dictionary.Add("Md5", mMd5);
				string text = ToJsonDataString(true, dictionary);
				themePackInstaller.SaveThemeInfo(text);
			}
			mIsWorking = false;
		}

		private void OnDownloadFailed(string message)
		{
			mIsWorking = false;
			Logger.Logger.GetLogger(this).Info("UpdateManager，下载资源包失败:" + message);
			OnResourcePackageProgress(string.Empty, string.Empty, 2, "下载资源包失败", message);
		}

		private void OnInstallProgress(int percent, int state, string title, string message)
		{
			string savePath = ((percent == 0) ? string.Empty : percent.ToString());
			OnResourcePackageProgress(savePath, string.Empty, state, title, message);
		}
	}
}
