using System;
using System.IO;
using Logger;
using Tools;

namespace UiResource
{
	public class ThemePackInstaller
	{
		private const string ThemeInfoFileName = "theme.velrinix";

		private string zipFilePath;

		private string unzipDir;

		public event Action<int, int, string, string> InstallProgress;

		public ThemePackInstaller(string zipFilePath)
		{
			this.zipFilePath = zipFilePath;
			unzipDir = this.zipFilePath.Substring(0, this.zipFilePath.Length - 4);
		}

		public bool InstallThemePack()
		{
			try
			{
				ExtractThemePack();
				return true;
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("执行主题解压时出现异常", e);
				return false;
			}
		}

		private void ExtractThemePack()
		{
			try
			{
				if (InstallProgress != null)
				{
					InstallProgress(100, 3, "正在准备主题数据", string.Empty);
				}
				string message = string.Empty;
				if (Directory.Exists(unzipDir))
				{
					Directory.Delete(unzipDir, true);
				}
				if (!UnzipThemePack(zipFilePath, unzipDir, out message))
				{
					if (InstallProgress != null)
					{
						InstallProgress(100, 4, "安装主题包出错", message);
					}
				}
				else
				{
					ReportInstallSucceeded();
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error(e);
				InstallProgress(0, 7, "安装主题包失败", "请重新安装或联系客服");
			}
		}

		private bool UnzipThemePack(string zipFile, string targetDir, out string message)
		{
			if (!File.Exists(zipFile))
			{
				message = "压缩文件不存在";
				throw new FileNotFoundException(message);
			}
			try
			{
				message = string.Empty;
				CommonHelper.unzipAsDir(zipFile, targetDir);
				return true;
			}
			catch (Exception)
			{
				message = "解压主题设置时出错!";
			}
			return false;
		}

		private void ReportInstallSucceeded()
		{
			if (InstallProgress != null)
			{
				InstallProgress(100, 5, "正在查找可用组件", string.Empty);
			}
			if (InstallProgress != null)
			{
				InstallProgress(100, 6, "安装成功！", string.Empty);
			}
		}

		public void SaveThemeInfo(string themeInfo)
		{
			try
			{
				using (StreamWriter streamWriter = new StreamWriter(unzipDir + "theme.velrinix", false))
				{
					streamWriter.Write(themeInfo);
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger(this).Error("写入主题配置文件theme.velrinix,发生错误", e);
			}
		}
	}
}
