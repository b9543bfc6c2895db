using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Logger;

namespace UiResource
{
	public class UiResourceBuilder
	{
		public static IUiResource Build(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("路径无效");
			}
			IUiResource result = null;
			try
			{
				if (Directory.Exists(path))
				{
					string indexFileName = string.Empty;
					if (TryGetIndexFileName(path, out indexFileName))
					{
						result = new DbUiResource(path, indexFileName);
					}
					else
					{
						result = new FileUiResource(path);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Logger.GetLogger("UiResourceBuilder").Error("解析Ui资源包(Build)", e);
			}
			return result;
		}

		private static bool TryGetIndexFileName(string zkbDir, out string indexFileName)
		{
			indexFileName = string.Empty;
			if (!Directory.Exists(zkbDir))
			{
				return false;
			}
			string[] zkbFiles = (from file in Directory.GetFiles(zkbDir)
				where Regex.IsMatch(file, ".zkb$")
				select file).ToArray();
			if (zkbFiles.Length == 0)
			{
				return false;
			}
			string candidateName = Path.GetFileNameWithoutExtension(zkbFiles[0]);
			string[] indexFiles = (from file in zkbFiles
				where Path.GetFileNameWithoutExtension(file) == candidateName
				select file).ToArray();
			if (indexFiles.Length == 5)
			{
				indexFileName = candidateName;
				return true;
			}
			return false;
		}
	}
}
