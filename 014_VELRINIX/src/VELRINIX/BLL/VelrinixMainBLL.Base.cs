using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AppConfig;
using ClientUtils;
using ClientUtils.CustomAppUtils;
using FileManager;
using Microsoft.Win32;
using Newtonsoft.Json;
using Synchronization;
using Tools;
using Tools.KeyValueDbUtils;
using WelraLix;

namespace VELRINIX.BLL
{
    /// <summary>
    /// 构造、返回页面的JSON、调用页面的方法
    /// </summary>
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// 应用图标的文件夹(在应用保存路径下)
        /// </summary>
        private const string PHONE_PIC = "PhonePic";

        protected VelrinixMainBLL()
        {
            mVersionInfo = VersionInfo.GetCurrentVersionInfo();
            pictureTimer = new System.Windows.Forms.Timer();
            downloadLock = new object();
            installLock = new object();
            itunesLock = new object();
            downloadState = new object();

            // The default folders sit beside the program's folder, where 007's task workers put
            // their "app" folder.
            string root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            defaultAppSavePath = Path.Combine(root, "app");
            defaultFirmwareSavePath = Path.Combine(root, "firmware");
            customAppManager = CustomAppManager.Instance;
            customAppDirectory = defaultAppSavePath;

            // The page's local storage lives beside the web config file.
            keyValueDb = new KeyValueDbManager(Path.Combine(Path.GetDirectoryName(InnerCommon.WebConfigFilePath), "VelrinixLocalStorage.db"), null);

            RegisterGates();
        }

        /// <summary>
        /// The entry points that need the task and silent managers wait on gates named like the
        /// semaphores InitTaskManager and InitSilentManager release once their manager is ready;
        /// InitMobileManager and SetReceiver wait on the view's type name, released by InitTaskManager.
        /// Register blocks its first caller until then, so each gate waits on a background thread
        /// of its own, already waiting when the managers start: with the hidden names empty, the two
        /// managers release one semaphore, and a second release before the wait would overflow it.
        /// </summary>
        private void RegisterGates()
        {
            foreach (string name in new string[] { AppStrings.GetString(3136), AppStrings.GetString(3106), GetType().Name })
            {
                SingleInstanceGate gate = SingleInstanceGate.Get(name);
                new Thread(() => gate.Register(() => Logger.Logger.GetLogger(this).Info("gate open: " + name), name)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Stand-in for the hidden string table the obfuscator left under E(text, key): every lookup
        /// returns string.Empty (the strings are not rebuilt).
        /// </summary>
        private static string E(string text, string key = null)
        {
            return string.Empty;
        }

        /// <summary>
        /// 返回页面的结果，与升级窗口的 ToJsonDataString 同形: [{"success":"true","dataInfo":...}]
        /// </summary>
        private string BuildResultJson(bool isSuccess, object dataInfo)
        {
            List<Dictionary<string, object>> jsonData = new List<Dictionary<string, object>>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("success", isSuccess.ToString().ToLower());
            data.Add("dataInfo", dataInfo);
            jsonData.Add(data);
            return JsonConvert.SerializeObject(jsonData);
        }

        /// <summary>
        /// 页面传来的以|分隔的ID
        /// </summary>
        private List<string> SplitPipeList(string ids)
        {
            return new List<string>((ids ?? string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// 页面存在本地的值(SetLocalStorage)，没有时为defaultValue
        /// </summary>
        private object GetValue(string key, object defaultValue)
        {
            return keyValueDb.GetValue(key) ?? defaultValue;
        }

        #region 调用页面的方法
        // Every call to the page goes out as window.method(args) through ApplyMethod, which the View
        // sends to BrowserContext.ExecuteJavaScript; the names below are the callers' names for it.

        private void InvokeJs(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void CallJsOfSetInfo(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void metro_Action(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void CallBack(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void RunJsMethod(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void GoCefView(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void CallFrontendJs(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void CallJs(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        private void CallJsFunction(string method, params object[] args)
        {
            ApplyMethod(method, args);
        }

        /// <summary>
        /// 连接向导的回调
        /// </summary>
        private void InvokeCallback(string method, object arg)
        {
            ApplyMethod(method, arg);
        }

        /// <summary>
        /// 在线程池中调用页面的方法
        /// </summary>
        private void _AsyncInvoke(string method, params object[] args)
        {
            ThreadPool.QueueUserWorkItem(o => ApplyMethod(method, args));
        }
        #endregion

        /// <summary>
        /// 上传手机端文件的状态和进度
        /// </summary>
        private void UploadFileCallBack(FileUploadTask.TaskStatus status, FileUploadArgs args)
        {
            object data = args;
            if (args != null)
            {
                args.UploadStatus = (int)status;
            }
            else
            {
                data = new Dictionary<string, int> { { "UploadStatus", (int)status } };
            }
            CallJs("upLoadFile", new object[] { BuildResultJson(true, data) });
        }

        /// <summary>
        /// 关闭apk/ipa自动安装的connection(StartListener的端口监听)
        /// </summary>
        private void CloseApkIpaInstaller_send()
        {
            if (tcpListener != null)
            {
                tcpListener.Stop();
            }
        }

        /// <summary>
        /// 截图另存为
        /// </summary>
        private void SaveSrceenShotInThread()
        {
            string path = GetTempImagePath();
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "PNG(*.png)|*.png";
                dialog.FileName = Path.GetFileName(path);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    File.Copy(path, dialog.FileName, true);
                }
            }
        }

        /// <summary>
        /// 旧应用(MD5与服务器的不同)已被任务管理器删除：通知页面
        /// </summary>
        private void ProcessOldApp(CheckOldAppResultEventArgs e)
        {
            List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
            foreach (string id in e.TaskIdList)
            {
                lDics.Add(new Dictionary<string, string> { { "ID", id } });
            }
            metro_Action("SendVelrinixTaskDeleted", new object[] { BuildResultJson(true, lDics) });
        }

        /// <summary>
        /// 订阅屏幕设置变化
        /// </summary>
        private void SubscribeDisplayEvents(object state)
        {
            try
            {
                SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged2;
            }
            catch (ExternalException ex)
            {
                Logger.Logger.GetLogger(this).Error("SubscribeDisplayEvents", ex);
            }
            catch (InvalidOperationException ex)
            {
                Logger.Logger.GetLogger(this).Error("SubscribeDisplayEvents", ex);
            }
        }

        /// <summary>
        /// 页面的XY苹果应用下载请求
        /// </summary>
        private class XYAppBatch
        {
            public List<Dictionary<string, string>> Apps { get; set; }
        }

        /// <summary>
        /// 成功时只有Value，失败时只有Error
        /// </summary>
        private class ResultBag
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public object Value { get; set; }

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string Error { get; set; }
        }

        /// <summary>
        /// 手机连接后在线程池中的工作
        /// </summary>
        private class MobileConnectContext
        {
            public VelrinixMainBLL bll;
            public MobileArgs e;

            /// <summary>
            /// Checks the phone again and sends the page its full info.
            /// </summary>
            public void CheckMobileConnected(object state)
            {
                bll.CheckMobileConnected();
            }
        }

        /// <summary>
        /// 手机断开后在线程池中的清理
        /// </summary>
        private class MobileDisconnectContext
        {
            public VelrinixMainBLL bll;
            public MobileArgs e;

            /// <summary>
            /// Stops the screenshot playback of the phone that went away.
            /// </summary>
            public void StopPlayMobilePicture(object state)
            {
                bll.StopPlayMobilePicture();
            }
        }
    }
}
