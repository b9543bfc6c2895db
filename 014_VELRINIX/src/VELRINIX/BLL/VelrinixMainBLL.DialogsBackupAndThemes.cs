using ClientUtils;
using WelraLix;
using log4net.Core;
using Logger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Tools;
using UiResource;
using FileManager;

namespace VELRINIX.BLL
{
    /// <summary>
    /// 刷机-主BLL类
    /// </summary>
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// since 2.0.0.0 刷机固件选择本地固件包
        /// </summary>
        /// <param name="callbackStr">前段回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChooseRomPath(string callbackStr)
        {
            var job = new Thread(new ParameterizedThreadStart(
                delegate(object data)
                {
                    OpenFileDialog dlg = new OpenFileDialog();

                    // Set filter for file extension and default file extension 
                    dlg.Filter = "Velrinix File(*.velrinix)|*.velrinix";
                    dlg.DefaultExt = "Firmware Files (*.velrinix)|*.velrinix";
                    dlg.Title = "Select Rom file";
                    dlg.Multiselect = false;
                    dlg.RestoreDirectory = true;

                    // Display OpenFileDialog by calling ShowDialog method 
                    if (dlg.ShowDialog(new WindowWrapper(ClientUtils.ClientSetting.MaximumForm.Handle)) == DialogResult.OK)
                    {
                        ClientSetting.MainForm.WindowState = FormWindowState.Normal;
                        string path = dlg.FileName;

                        string json = BuildResultJson(true, path);
                        CallFrontendJs(callbackStr, new object[] { json });
                    }
                }
            ));

            job.SetApartmentState(ApartmentState.STA);
            job.Start();
        }

        /// <summary>
        /// 首页-定位按钮，一键ROM
        /// </summary>
        /// <param name="path">key2路径</param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KeyFlash(string path, string callbackStr)
        {
            var newKey2Dic = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                Process.Start(path);
                newKey2Dic.Add(@"path", string.Empty);
            }
            else
            {
                newKey2Dic.Add(@"path", @"3.5B_172_28000_64M__PAC_v2  Key 2/3.5B_172_28000_64M__PAC_v2.exe");
            }

            string json = BuildResultJson(true, newKey2Dic);
            CallFrontendJs(callbackStr, new object[] { json });
        }

        /// <summary>
        /// 前端暴露的接口，弹出文件夹，并选中固件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenRomFolder()
        {
            var settings = velrinixClient.GetVelrinixSetting();
            string firmwaresaveFolder = settings.FirmwareSavePath;

            if (Directory.Exists(firmwaresaveFolder))
            {
                Process.Start(firmwaresaveFolder);
            }
        }

        /// <summary>
        /// 更新当前固件的信息:已下载的大小，速度，下载状态
        /// </summary>
        /// <param name="romDownloadInfoList">固件下载信息列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportRomDownloads(List<RomDownloadInfo> romDownloadInfoList)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            foreach (WelraLix.RomDownloadInfo roomDownloadNode in romDownloadInfoList)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(@"ID", roomDownloadNode.ID);

                int persent = 0;
                if (roomDownloadNode.Already != 0)
                {
                    persent = (int)(roomDownloadNode.Already / (roomDownloadNode.Total * 1.0) * 100);
                }
                dic.Add(@"Persent", persent.ToString() + @"%");

                double speedValue = 0.00;
                if (roomDownloadNode.Speed < 100)
                {
                    speedValue = roomDownloadNode.Speed;
                }
                else
                {
                    speedValue = (int)roomDownloadNode.Speed;
                }
                dic.Add(@"Speed", speedValue.ToString() + @"K/S");

                string downloadStauts = string.Empty;
                if (roomDownloadNode.RomDownloadStauts == RomDownloadStauts.WaitingDownload)
                {
                    downloadStauts = @"Waiting";
                }
                else if (roomDownloadNode.RomDownloadStauts == RomDownloadStauts.Downloading)
                {
                    downloadStauts = @"Downloading";
                }
                else if (roomDownloadNode.RomDownloadStauts == RomDownloadStauts.DownloadSuccess)
                {
                    downloadStauts = @"Success";
                }
                dic.Add(@"DownloadStauts", downloadStauts);
                dic.Add(@"Path", roomDownloadNode.Path);

                list.Add(dic);
            }

            string json = BuildResultJson(true, list);
            CallFrontendJs(@"updateFirmwareProgress", new object[] { json });
        }


        /// <summary>
        /// 获取本地备份文件夹，如果不存在就创建
        /// </summary>
        /// <param name="callbackStr"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBackupDefaultFolder(string callbackStr)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"MADE");
            if (!Directory.Exists(path))
            {
                Logger.Logger.GetLogger(this).Info(@"MadeForAndroid.vdi文件不存在，path:" + path);
                Directory.CreateDirectory(path);
            }
            dic.Add("sMadeFolder", path);
            list.Add(dic);
            string json = BuildResultJson(true, list);
            CallFrontendJs(callbackStr, new object[] { json });
        }

        /// <summary>
        /// 路径选择窗体
        /// </summary>
        /// <param name="oldPath">为读取flash.conf中的路径</param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSelectFolderDialog(string oldPath, string callbackStr)
        {
            var job = new Thread(new ParameterizedThreadStart(
                  delegate(object data)
                  {
                      FolderBrowserDialog dialog = new FolderBrowserDialog();
                      dialog.Description = "请选择文件夹";

                      if (Directory.Exists(oldPath))
                      {
                          dialog.SelectedPath = oldPath;
                      }
                      else
                      {
                          dialog.RootFolder = System.Environment.SpecialFolder.Desktop;
                      }

                      if (dialog.ShowDialog() == DialogResult.OK)
                      {
                          string json = BuildResultJson(true, dialog.SelectedPath);
                          CallFrontendJs(callbackStr, new object[] { json });
                      }
                  }
           ));

            job.SetApartmentState(ApartmentState.STA);
            job.Start();
        }

        /// <summary>
        /// 暂时为.apk文件路径
        /// </summary>
        /// <param name="json">{filter="*.apk;*.cab;*.txt;*.xml",title="选择apk文件"}</param>
        /// <param name="callbackStr">callbackStr</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSelectFileDialog(string json, string callbackStr)
        {
            var job = new Thread(new ParameterizedThreadStart(
                delegate(object data)
                {
                    OpenFileDialog dlg = new OpenFileDialog();

                    // Set filter for file extension and default file extension 
                    dlg.Filter = @"*.apk|*.cab|*.txt|*.xml";
                    dlg.DefaultExt = @"*.apk";
                    dlg.Title = @"请选择apk";
                    dlg.Multiselect = false;
                    dlg.RestoreDirectory = true;
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    if (dic.Count > 0)
                    {
                        if (dic.ContainsKey(@"filter"))
                        {
                            dlg.Filter = dic[@"filter"];
                        }
                        if (dic.ContainsKey(@"title"))
                        {
                            dlg.Title = dic[@"title"];
                        }
                    }

                    // Display OpenFileDialog by calling ShowDialog method 
                    if (dlg.ShowDialog(new WindowWrapper(ClientUtils.ClientSetting.MaximumForm.Handle)) == DialogResult.OK)
                    {
                        ClientSetting.MainForm.WindowState = FormWindowState.Normal;
                        string path = dlg.FileName;

                        string newJson = BuildResultJson(true, path);
                        CallFrontendJs(callbackStr, new object[] { newJson });
                    }
                }
            ));

            job.SetApartmentState(ApartmentState.STA);
            job.Start();
        }

        /// <summary>
        /// 选择多个文件
        /// </summary>
        /// <param name="json">{filter="*.apk;*.cab;*.txt;*.xml",title=""}</param>
        /// <param name="callbackStr">callbackStr</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSelectMultiFilesDialog(string json, string callbackStr)
        {
            var job = new Thread(new ParameterizedThreadStart(
                delegate(object data)
                {
                    OpenFileDialog dlg = new OpenFileDialog();

                    // Set filter for file extension and default file extension 
                    dlg.Filter = "All File(*.apk;*.cab;*.txt;*.xml)|*.apk;*.cab;*.txt;*.xml|所有文件(*.*)|*.*";
                    dlg.DefaultExt = "All File (*.apk;*.cab;*.txt;*.xml)|*.apk;*.cab;*.txt;*.xml";
                    dlg.Title = "请选择文件";
                    dlg.Multiselect = true;
                    dlg.RestoreDirectory = true;
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    if (dic.Count > 0)
                    {
                        if (dic.ContainsKey(@"filter"))
                        {
                            dlg.Filter = dic[@"filter"];
                        }
                        if (dic.ContainsKey(@"title"))
                        {
                            dlg.Title = dic[@"title"];
                        }
                    }

                    // Display OpenFileDialog by calling ShowDialog method 
                    if (dlg.ShowDialog(new WindowWrapper(ClientUtils.ClientSetting.MaximumForm.Handle)) == DialogResult.OK)
                    {
                        ClientSetting.MainForm.WindowState = FormWindowState.Normal;

                        string newJson = BuildResultJson(true, dlg.FileNames);
                        CallFrontendJs(callbackStr, new object[] { newJson });
                    }
                }
            ));

            job.SetApartmentState(ApartmentState.STA);
            job.Start();
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="json">{folderPath=File.FullName}</param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFolder(string json, string callbackStr)
        {
            string folder = string.Empty;
            Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

            if (dic.Count > 0 && dic.ContainsKey(@"folderPath"))
            {
                folder = dic[@"folderPath"];
                if (!Directory.Exists(folder) && File.Exists(folder))
                {
                    FileInfo file = new FileInfo(folder);
                    folder = file.DirectoryName;
                }
            }

            string error = string.Empty;
            if (Directory.Exists(folder))
            {
                Process.Start(folder);
            }
            else
            {
                error = @"未和找文件夹";
            }

            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            Dictionary<string, string> dic2 = new Dictionary<string, string>();

            dic2.Add(@"folderPath", folder);
            dic2.Add("error", error);
            list.Add(dic2);
            string res = BuildResultJson(true, list);
            CallFrontendJs(callbackStr, new object[] { res });
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="json">{filePath=file.FullName,arg=@""废弃} </param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFile(string json, string callbackStr)
        {
            string filePath = string.Empty;
            string arg = string.Empty;
            Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

            if (dic.Count > 0)
            {
                if (dic.ContainsKey(@"filePath"))
                {
                    filePath = dic[@"filePath"];
                }
                if (dic.ContainsKey(@"arg"))
                {
                    filePath = dic[@"filePath"];
                }
            }

            string error = string.Empty;
            if (File.Exists(filePath))
            {
                FileInfo file = new FileInfo(filePath);
                Process process = new Process();
                process.StartInfo.FileName = filePath;
                process.StartInfo.WorkingDirectory = file.DirectoryName;
                process.StartInfo.Arguments = arg;
                process.Start();
            }
            else
            {
                error = @"未和找文件夹";
            }

            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            Dictionary<string, string> dic2 = new Dictionary<string, string>();
            dic2.Add(@"filePath", filePath);
            dic2.Add("error", error);
            list.Add(dic2);
            string res = BuildResultJson(true, list);
            CallFrontendJs(callbackStr, new object[] { res });
        }

        /// <summary>
        /// 填写备份资料
        /// </summary>
        /// <param name="section">段</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <returns>成功标识</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PutMobileBackupInfo(string section, string key, string value)
        {
            try
            {
                commonDb.Put(section, key, value);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("PutMobileBackupInfo error", ex);
            }
            return false;
        }

        /// <summary>
        /// 获取备份资料
        /// </summary>
        /// <param name="section">段</param>
        /// <param name="key">键</param>
        /// <returns>值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMobileBackupInfo(string section, string key)
        {
            try
            {
                return mobileRecoverDb.Get(section, key);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("GetMobileBackupInfo error", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// 清除备份资料
        /// </summary>
        /// <param name="section">段</param>
        /// <returns> 成功标识</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ClearMobileBackupInfo(string section)
        {
            try
            {
                return commonDb.Clear(section);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("ClearMobileBackupInfo error", ex);
            }
            return false;
        }

        /// <summary>
        /// since 0.6.2.20130115 创建备份信息文件
        /// </summary>
        /// <param name="filePath">路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MobileInfoBackup(string filePath)
        {
            try
            {
                string str = string.Format(@"{0}_INFO_{1}.vdi", filePath, DateTime.Now.ToString(@"yyyy-MM-dd HH-mm-ss"));
                commonDb = CommonDbFactory.Create(str, CommonDbTypeMode.MadeForDeviceVdi);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(@"MobileInfoBackup error", ex);
            }
        }

        /// <summary>
        /// 获取备份信息 - MadeForAndroid.vdi
        /// </summary>
        /// <param name="filePath">路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MobileInfoRecover(string filePath)
        {
            try
            {
                mobileRecoverDb = CommonDbFactory.Create(filePath, CommonDbTypeMode.MadeForDeviceVdi);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(@"MobileInfoRecover error", ex);
            }
        }

        #region since 6.4.1.0 更改包含百度的皮肤包，主要用于下载新皮肤的时候使用
        /// <summary>
        /// 皮肤包下载
        /// </summary>
        /// <param name="data">皮肤包信息json</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadThemePackage(string data)
        {
            try
            {
                if (!string.IsNullOrEmpty(data))
                {
                    Dictionary<string, object> map = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);

                    if (null == themePackage)
                    {
                        themePackage = new ThemeResourcePackage();
                        themePackage.ResourcePackageProgress += new ResourcePackage.ResourcePackageProgressEventHandler(OnThemePackageProgress);
                        themePackage.ToJsonDataString = BuildResultJson;
                    }

                    string themes = map["packageUrl"].ToString();
                    string uiPath = map["uiPath"].ToString();
                    string version = map["version"].ToString();
                    themePackage.ThemePackageName = map["themeName"].ToString();
                    themePackage.DownloadResourcePackage(version, basePath + uiPath, Path.GetFileName(themes));
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("DownloadThemePackage error", ex);
            }
        }

        /// <summary>
        /// 皮肤包下载进度
        /// </summary>
        /// <param name="name"></param>
        /// <param name="persent"></param>
        /// <param name="total"></param>
        /// <param name="speed"></param>
        /// <param name="rpStauts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnThemePackageProgress(string name, string persent, int total, string speed, string rpStauts)
        {
            try
            {
                List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Name", name.ToString());
                dic.Add("Persent", persent.ToString());
                dic.Add("Total", total.ToString());
                dic.Add("Speed", speed);
                dic.Add("Status", rpStauts);
                list.Add(dic);
                string json = BuildResultJson(true, list);
                CallFrontendJs("downliadthemepackageProgress", new object[] { json });
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("DownloadThemePackageProgress error", ex);
            }
        }

        /// <summary>
        /// 获取当前皮肤名
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCurrentTheme()
        {
            return UiResourceManager.GetInstance().GetCurrentTheme();
        }

        /// <summary>
        /// 获取皮肤包属性值
        /// </summary>
        /// <param name="themeName">皮肤包名</param>
        /// <param name="clientName">客户端名</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetThemeOf(string themeName, string clientName)
        {
            return UiResourceManager.GetInstance().GetThemeOf(clientName, themeName);
        }

        /// <summary>
        /// 设置皮肤包
        /// </summary>
        /// <param name="clientName">客户端名--VELRINIX</param>
        /// <param name="themeName">皮肤名</param>
        /// <param name="deviceType">设备类型--MobileTheme</param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTheme(string clientName, string themeName, string deviceType, string callbackStr)
        {
            try
            {
                VersionInfo ver = VersionInfo.GetCurrentVersionInfo();
                if (ver.ClientTypeMode == ClientTypeMode.HelpToFlashFastbootPlus)
                {
                    UiResourceManager.GetInstance().Guid = "H2O/CustomThemeForC#(CN)/7bdc1300-7676-4b90-9823-8ce5c292b3e3";
                }
                else if (ver.ClientTypeMode == ClientTypeMode.MmiPlus)
                {
                    UiResourceManager.GetInstance().Guid = "H2O/CustomThemeForC#(CN)/20b71538-5b36-4f66-bbb6-409e02245336";
                }
                else
                {
                    UiResourceManager.GetInstance().Guid = "H2O/CustomThemeForC#(CN)/a9201ff7-3cb5-44b5-9a04-f7ae414185aa";
                }

                int result = UiResourceManager.GetInstance().SetTheme(clientName, themeName, deviceType);

                Dictionary<string, int> dic = new Dictionary<string, int>();
                dic.Add("Code", result);
                CallFrontendJs(callbackStr, new object[] { BuildResultJson(true, dic) });
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("SetTheme error", e);
            }
        }
        #endregion

        #region 界面皮肤包和前端/JS汇总
        /// <summary>
        /// 界面使用的皮肤包下载
        /// </summary>
        /// <param name="uiInfo">界面包信息json</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadUiPackage(string uiInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(uiInfo))
                {
                    Dictionary<string, object> uiMap = JsonConvert.DeserializeObject<Dictionary<string, object>>(uiInfo);
                    string downloadPath = uiMap["packageUrl"].ToString();
                    string uiPath = uiMap["uiPath"].ToString();
                    string version = uiMap["version"].ToString();
                    string updatesType = uiMap["updatesType"].ToString();
                    if (updatesType == "Forced")
                    {
                        mIsForcedUpdates = true;
                    }

                    if (null == uiPackage)
                    {
                        uiPackage = new UiResourcePackage();
                        uiPackage.ResourcePackageProgress += new ResourcePackage.ResourcePackageProgressEventHandler(OnUiPackageProgress);
                    }
                    uiPackage.DownloadResourcePackage(version, basePath + uiPath, Path.GetFileName(downloadPath));
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("DownloadUiPackage error", e);
            }
        }

        /// <summary>
        /// 下载界面包的下载进度
        /// </summary>
        /// <param name="name">资源包名称</param>
        /// <param name="persent">已下载到的比例</param>
        /// <param name="total">资源包大小</param>
        /// <param name="speed">下载速度</param>
        /// <param name="rpStauts">下载状态</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUiPackageProgress(String name, String persent, int total, String speed, String rpStauts)
        {
            try
            {
                List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Name", name.ToString());
                dic.Add("Persent", persent.ToString());
                dic.Add("Total", total.ToString());
                dic.Add("Speed", speed);
                dic.Add("Status", rpStauts);
                list.Add(dic);
                string json = BuildResultJson(true, list);
                CallFrontendJs("DownloadUiPackageProgress", new object[] { json });
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("DownloadUiPackageProgress error", e);
            }
        }
        #endregion

        #region since6.4.2.0 WinStart and Start
        /// <summary>
        /// 设置或取消开机启动
        /// </summary>
        /// <param name="isboot">是否设置。true-设置，false-取消</param>
        /// <param name="callbackStr">js回调方法</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWinStart(string isboot, string callbackStr)
        {
            string reseult = string.Empty;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            bool isBoot = false;
            bool.TryParse(isboot, out isBoot);
            VersionInfo ver = VersionInfo.GetCurrentVersionInfo();
            if (null == ver || string.IsNullOrEmpty(ver.Name))
            {
                dic.Add("isSucess", "请先更新客户端版本至PLUS");
                reseult = BuildResultJson(false, dic);
            }
            else
            {
                string errorStr;
                FileInfo info = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);
                if (isBoot)
                {
                    if (CommonApi.SetBootProgram(isBoot, ver.Name, info.Directory.FullName + "\\" + ver.Name + ".exe", out errorStr))
                    {
                        reseult = BuildResultJson(true, null);
                    }
                    else
                    {
                        dic.Add("isSucess", "启用开机启动命令执行失败");
                        reseult = BuildResultJson(false, dic);
                    }
                }
                else
                {
                    if (CommonApi.SetBootProgram(isBoot, ver.Name, info.Directory.FullName + "\\" + ver.Name + ".exe", out errorStr))
                    {
                        reseult = BuildResultJson(true, null);
                    }
                    else
                    {
                        dic.Add("isSucess", @"取消开机启动命令执行失败");
                        reseult = BuildResultJson(false, dic);
                    }
                }
            }

            CallFrontendJs(callbackStr, new object[] { reseult });
        }
        #endregion
    }
}
