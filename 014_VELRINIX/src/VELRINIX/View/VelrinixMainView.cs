/*
 * Bridges the business-logic base class to a browser host: it runs JavaScript in the browser
 * context, passes webkit HTTP-get requests from HttpAjaxAgent to the handler given at
 * construction, and sets taskbar and tray icons when UiResourceManager raises theme events. The
 * constructor sets BrowserContext before it subscribes to theme events and calls SwitchTheme, so
 * icons raised during construction can already be applied. Destroy shuts down in a fixed order and
 * clears BrowserContext last, after which script calls only log or fail inside their own try
 * blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using VELRINIX.BLL;
using ClientUtils;
using Logger;
using Newtonsoft.Json;
using UiResource;

namespace VELRINIX.View
{
    [ComVisibleAttribute(true)]
    public class VelrinixMainView : VelrinixMainBLL
    {
        /// <summary>
        /// Host handler that MainViewWebkitHttpGetMsg forwards to; while it is null, forwarded
        /// requests are dropped.
        /// </summary>
        private BeginHttpGetHandler mbeginGetHttp = null;
        object mLockObject;

        public VelrinixMainView(IBrowserContext browserContext, BeginHttpGetHandler beginGetHttp)
            : base()
        {
            mLockObject = new object();

            BrowserContext = browserContext;
            // Autorun is switched off for every client mode except velsatecBlueKeyboard, and also
            // when no version info is available; Destroy turns it back on.
            if (mVersionInfo == null || mVersionInfo.ClientTypeMode != Tools.ClientTypeMode.velsatecBlueKeyboard)
                CommonApi.DisableAutoRun();
            mbeginGetHttp = beginGetHttp;
            mDirinfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The handler is stored on the line above before the agent callback is registered, so
            // any request reaching MainViewWebkitHttpGetMsg can see it.
            HttpAjaxAgent.GetInstance().SetWebkitHttpGetMsg(new HttpAjaxAgent.BeginHttpGetMsg(MainViewWebkitHttpGetMsg));

            // Subscribing before SwitchTheme lets the switch call TaskbarThemeChanged and
            // TrayThemeChanged right away.
            UiResourceManager.GetInstance().TaskbarThemeChanged += new EventHandler<ThemeArgs>(TaskbarThemeChanged);
            UiResourceManager.GetInstance().TrayThemeChanged += new EventHandler<ThemeArgs>(TrayThemeChanged);
            UiResourceManager.GetInstance().SwitchTheme();
            Init(beginGetHttp);
        }

        public void Init()
        {
            InvokeWithoutArgs();
        }

        /// <summary>
        /// 任务栏图标变化时: 需放在UI所在的线程,完成SetWindowResource的设置
        /// </summary>
        private void TaskbarThemeChanged(object e, ThemeArgs o)
        {
            try
            {
                // Logging is queued to the thread pool so the calling thread only checks the file
                // and calls SetWindowResource; these log lines may appear in any order.
                ThreadPool.QueueUserWorkItem(
                   new WaitCallback((obj) =>
                   {
                       Logger.Logger.GetLogger(this).Info("TaskbarThemeChanged called! DisplayName:" + o.DisplayName
                            + ",ThemeIconPath:" + o.ThemeIconPath);
                   }));

                string rootPath = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
                string iconPathFileUrl = string.Format(@"{0}{1}{2}", rootPath, @"\uiresource\", o.ThemeIconPath);
                // A missing icon file or a null context skips the update without logging.
                if (File.Exists(iconPathFileUrl) && BrowserContext != null)
                {
                    string displayName = string.IsNullOrEmpty(o.DisplayName) ? "" : o.DisplayName;
                    BrowserContext.SetWindowResource(WindowResourceType.TaskBar, iconPathFileUrl, displayName);
                }
                 ThreadPool.QueueUserWorkItem(
                   new WaitCallback((obj) =>
                   {
                       Logger.Logger.GetLogger(this).Info("TaskbarThemeChanged finish!");
                   }));
            }
            catch (Exception ex)
            {
                // Every exception is swallowed here, so a failed theme change never reaches the
                // raiser of the event.
                ThreadPool.QueueUserWorkItem(
                   new WaitCallback((obj) =>
                   {
                       Logger.Logger.GetLogger(this).Error("TaskbarThemeChanged throw Exception", ex);
                        
                   }));
            }
        }

        /// <summary>
        /// 托盘图标变化时: 需放在UI所在的线程,完成SetWindowResource的设置
        /// </summary>
        private void TrayThemeChanged(object e, ThemeArgs o)
        {
            try
            {
                // Builds the same root path as the taskbar handler but targets the tray resource
                // and writes no info log.
                string rootPath = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
                string iconPathFileUrl = string.Format(@"{0}{1}{2}", rootPath, @"\uiresource\", o.ThemeIconPath);
                if (File.Exists(iconPathFileUrl) && BrowserContext != null)
                {
                    string displayName = string.IsNullOrEmpty(o.DisplayName) ? "" : o.DisplayName;
                    BrowserContext.SetWindowResource(WindowResourceType.Tray, iconPathFileUrl, displayName);
                }

            }
            catch (Exception ex)
            {
                ThreadPool.QueueUserWorkItem(
                  new WaitCallback((obj) =>
                  {
                      Logger.Logger.GetLogger(this).Error("TrayThemeChanged throw exception", ex);
                      
                  }));
            }

        }

        public void Log(String text)
        {
            // Logs at Debug level under a fixed logger name, not the per-instance logger used
            // elsewhere.
            Logger.Logger.GetLogger("VelrinixMainView.Log").Debug(text);
        }

        /// <summary>
        /// 外壳的窗口关闭时
        /// </summary>
        internal void OnWindowClose()
        {
            Destroy();
        }

        /// <summary>
        /// `new` hides the base Destroy, so a call through a base-typed reference runs only the
        /// base teardown and skips these steps.
        /// </summary>
        internal new void Destroy()
        {
            Logger.Logger.GetLogger(this).Info("pppppppppppppppp enter destory");

            // This follows the constructor's autorun check but reads the current version info
            // instead of mVersionInfo.
            if (VersionInfo.GetCurrentVersionInfo().ClientTypeMode != Tools.ClientTypeMode.velsatecBlueKeyboard)
            {
                Tools.DriverPolicy.SettingDriverPolicy(false);
            }

            Logger.Logger.GetLogger(this).Info("pppppppppppppppp end SettingDriverPolicy");

            CountlySDK.Countly.EndSession();

            Logger.Logger.GetLogger(this).Info("pppppppppppppppp end countly.EndSession");

            base.Destroy();

            Logger.Logger.GetLogger(this).Info("pppppppppppppppp end base.Destroy");

            // The state becomes CLOSING only after base teardown has finished.
            VELRINIX.BLL.AppStateManager.GetInstance().State = VELRINIX.BLL.AppStateManager.AppState.CLOSING;

            KillWbanProcess();

            CommonApi.EnableAutoRun();

            // A restart happens only when a forced update is pending and MainParan.RestartApp is
            // false.
            if (mIsForcedUpdates && !MainParan.RestartApp)
            {
                restartApp();
            }

            // Cleared last. After this, InvokeMethod logs "browser is null", and ApplyMethod and
            // DispatchToClient catch and log the null dereference.
            BrowserContext = null;
        }

        private void restartApp()
        {
            try
            {
                string appName = VersionInfo.GetCurrentVersionInfo().Name;
                // For example, with BaseDirectory "C:\app\" and Name "V2", it launches
                // "C:\app\V2\VELRINIX.exe" with the argument "isnormal". If the file is absent,
                // nothing starts.
                ProcessStartInfo paras = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + appName + @"\VELRINIX.exe");
                if (File.Exists(paras.FileName))
                {
                    paras.Arguments = "isnormal";
                    Process.Start(paras);
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error(e);
            }
        }

        /// <summary>
        /// 执行js代码
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        override internal void ApplyMethod(string method, params object[] args)
        {
            // getScript turns every argument into a quoted string, so JavaScript receives strings
            // whatever the argument types were.
            string script = getScript(method, args);
            try
            {
                this.BrowserContext.ExecuteJavaScript(script);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("ApplyMethod:" + ex);
            }
        }

        override internal void DispatchToClient(string target, string func, params object[] args)
        {
            // Unlike getScript, the arguments keep their JSON types here. For example, target "a",
            // func "b" and args [1,"x"] produce
            // raise({'target':"a",'func':"b",'sender':"a",'params':[1,"x"]}).
            string json = JsonConvert.SerializeObject(args);
            // Null target or func become "" so the literal stays valid; the target is also sent as
            // the sender.
            string targetLiteral = JsonConvert.SerializeObject(target ?? string.Empty);
            string funcLiteral = JsonConvert.SerializeObject(func ?? string.Empty);
            string script = string.Format("window.ApplyClient.helper.raise({{'target':{0},'func':{1},'sender':{2},'params':{3}}})", targetLiteral, funcLiteral, targetLiteral, json);

            try
            {
                this.BrowserContext.ExecuteJavaScript(script);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("DispatchMessage:" + ex);
            }
        }

        /// <summary>
        /// 执行脚本
        /// </summary>
        override internal object InvokeMethod(string method, params object[] args)
        {
            string script = getScript(method, args);
            // Always returns null, because the script result is never captured.
            object variable = null;

            if (BrowserContext != null)
            {
                BrowserContext.ExecuteJavaScript(script);
            }
            else
            {
                Logger.Logger.GetLogger(this).Error("browser is null");
            }

            return variable;
        }

        override protected string getMobilePictureUrl()
        {
            return "file://" + getMobilePictureSavePath();
        }

        override protected string getMobilePictureSavePath()
        {
            string file = mDirinfo.FullName + @"temp\MobilePicture.png";
            return file;
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="endAjaxAgentCall"></param>
        private void MainViewWebkitHttpGetMsg(string cmd, HttpAjaxAgent.EndHttpGetMsg endAjaxAgentCall)
        {
            if (mbeginGetHttp != null)
            {
                // Wraps the agent's completion delegate in the host's callback shape. If no
                // handler was given, endAjaxAgentCall is never invoked.
                mbeginGetHttp(cmd, (error, res) => endAjaxAgentCall.Invoke(error, res));
            }
        }

        private void KillWbanProcess()
        {
            try
            {
                // Kills every process named "wban". One failure ends the loop, and the exception
                // details are not logged.
                Process[] wbans = Process.GetProcessesByName("wban");
                foreach (Process ban in wbans)
                {
                    ban.Kill();
                }
            }
            catch (System.Exception)
            {
                Logger.Logger.GetLogger(this).Info("KillWbanProcess catch:");
            }
        }

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        private static string getScript(string method, object[] args)
        {
            string argList = string.Empty;
            if (args != null && args.Length > 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (i != 0)
                        argList += ",";
                    // Convert.ToString turns null into "", and serializing quotes and escapes each
                    // value. For example, args [5, null] give "5","".
                    argList += JsonConvert.SerializeObject(Convert.ToString(args[i]));
                }
            }
            // The method name goes in unescaped. With null or empty args the result is
            // "window.method()".
            string script = string.Format("window.{0}({1})", method, argList);
            return script;
        }
    }
}
