/*
 * Shows a borderless window whose whole surface is a WebBrowser loading ui/detection.html from the
 * application folder, and lets that page's script drive the window. The form registers itself as
 * the page's scripting object, so the page calls its public methods (dragging, closing, reading
 * version info and stored settings, starting or stopping the upgrade). Answers go back through
 * CallJs, which runs a named script function on the loaded document; results are wrapped by
 * ToJsonDataString. The Show* methods report upgrade progress from other threads and marshal onto
 * the UI thread first. mUpgradeManager must be set before the page finishes loading, because
 * DocumentCompleted reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using ClientUtils;

namespace NewAutoUpgrade.FromUI {
    /// <summary>
    /// WebBrowser.ObjectForScripting only accepts a COM-visible object, so this attribute is what
    /// lets page script reach the public methods below.
    /// </summary>
    [ComVisible(true)]
    public class MainForm2 : System.Windows.Forms.Form {
        /// <summary>
        /// Assigned from outside the form; DocumentCompleted and the upgradeStop/upgradeStart calls
        /// from the page dereference it.
        /// </summary>
        public UpgradeManager mUpgradeManager;
        private IContainer components;
        private WebBrowser webBrowser1;
        private NotifyIcon notifyIconMain;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuInstallUpgrade;

        /// <summary>
        /// Environment.Exit(0) ends the process with exit code 0 even if other threads are still
        /// running after the message loop stops.
        /// </summary>
        public void closeWindow() {
            Close();
            Application.Exit();
            Environment.Exit(0);
        }

        /// <summary>
        /// Only hides the form; it stays alive and can still receive Show* progress calls.
        /// </summary>
        public void miniWindow() {
            Hide();
        }

        /// <summary>
        /// Offset of the cursor inside the window at mouse-down, kept so mouseMove can preserve it
        /// while dragging.
        /// </summary>
        private Point formPoint;

        public void mouseDown(string x, string y) {
            int x1;
            // A value that fails to parse leaves the coordinate at 0.
            int.TryParse(x, out x1);
            int y1;
            int.TryParse(y, out y1);
            formPoint = new Point(x1, y1);
        }

        /// <summary>
        /// The arguments are ignored; the screen cursor position is used instead. With a stored
        /// offset of (30,10) and the cursor at (500,300), the window moves to (470,290).
        /// </summary>
        public void mouseMove(string x, string y) {
            Location = new Point(Cursor.Position.X - formPoint.X,
                                 Cursor.Position.Y - formPoint.Y);
        }

        /// <summary>
        /// Only the exact string "true" reads configuration.xml from the UpgradeFile folder two
        /// directory levels above the base directory; any other value reads the one in the base
        /// directory itself.
        /// </summary>
        public void getConfigInfo(string isLatestConfigInfo, string callbackStr) {
            var dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var path = dirInfo.Parent.Parent.FullName + "\\";
            AutoUpgradeUtils.VersionInfo versionInfo = null;
            if(isLatestConfigInfo == "true") {
                versionInfo = AutoUpgradeUtils.VersionInfo.GetCurrentVersionInfo(path + "UpgradeFile\\configuration.xml");
            } else {
                versionInfo = AutoUpgradeUtils.VersionInfo.GetCurrentVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "configuration.xml");
            }

            // When no version info is read, the callback is never invoked, so the page gets no
            // reply.
            if(versionInfo != null) {
                var dataInfo = new Dictionary<string, object>();
                dataInfo.Add("versionCode", versionInfo.VersionCode);
                dataInfo.Add("version", versionInfo.Version);
                dataInfo.Add("clientVersionId", versionInfo.ClientVersionId);
                dataInfo.Add("clientType", versionInfo.ClientType);
                dataInfo.Add("clientName", versionInfo.ClientName);
                // Line breaks in the description become HTML break tags so the page can render
                // them.
                dataInfo.Add("upgradeDescription", versionInfo.UpgradeDescription.Replace("\n", "</br>"));
                var para = ToJsonDataString(true, dataInfo);
                CallJs(callbackStr, para);
            }
        }

        public void upgradeStop() {

            this.mUpgradeManager.StopUpgrading();
        }

        public void upgradeStart() {
            this.mUpgradeManager.RestartUpgrading();
        }

        /// <summary>
        /// Replies with success true and an empty value when the settings file is missing or lacks
        /// the key. If the file exists but LocalConfig returns null, it replies with success false
        /// and a dataInfo that has no "value" entry.
        /// </summary>
        public void getLocalStorage(string key, string callback) {
            bool isSucess = false;
            var fullPath = Path.Combine(GetMyDocumentPathOrCurrentDrivePath(), ResourcesConfig.WebConfigFileName);
            var dataInfo = new Dictionary<string, string>();

            if(File.Exists(fullPath)) {
                var settingsDictionary = LocalConfig.GetLocalConfigInfo(fullPath);
                if(settingsDictionary != null) {
                    if(settingsDictionary.ContainsKey(key)) {
                        dataInfo.Add("value", settingsDictionary[key]);
                    } else {
                        dataInfo.Add("value", "");
                    }
                    isSucess = true;
                } else {
                    isSucess = false;
                }
            } else {
                dataInfo.Add("value", "");
                isSucess = true;
            }
            CallJs(callback, ToJsonDataString(isSucess, dataInfo));
        }

        //网页加载完成时执行
        private void DocumentCompleted() {
            // Tells the page it has loaded before any failure notice is sent.
            CallJs("loadFinish");

            if(mUpgradeManager.mLatestVersionInfo == null) {
                ShowDownloadConfigFailed();
            }
        }

        #region 更新操作接口 显示相关信息在即时更新文字上 调用js实现 
        /// <summary>
        /// arg2 and arg3 are bytes done and total, and arg4 is a name; items whose name contains
        /// "installer" in any case are not reported. For example, 512 of 2048 gives 25.0, sent as
        /// "25%".
        /// </summary>
        public void ShowUpgradeProgress(object arg1, long arg2, long arg3, string arg4) {
            if(!arg4.ToLower().Contains("installer")) {
                var progress = (arg2) * 1.0 / (arg3 * 1.0) * 100;
                var dataInfo = new Dictionary<string, string>();
                dataInfo.Add("progressRate", ((int)progress).ToString() + "%");
                dataInfo.Add("status", "downloading");
                var json = ToJsonDataString(true, dataInfo);
                // Invoke blocks the calling download thread until the UI thread has run the script
                // call.
                Invoke(new MethodInvoker(delegate {
                    CallJs("tasking", json);
                }));
            }
        }

        public void ShowDownloadUpgradeFinished() {
            var dataInfo = new Dictionary<string, string>();
            dataInfo.Add("progressRate", "100%");
            dataInfo.Add("status", "downloadSuccess");
            var json = ToJsonDataString(true, dataInfo);
            // Passing the array as the params argument makes the JSON string the script function's
            // single argument.
            object[] param = { json };
            Invoke(new MethodInvoker(delegate {
                CallJs("tasking", param);
            }));
        }

        public void ShowDownloadUpgradeFailed() {
            var dataInfo = new Dictionary<string, string>();
            dataInfo.Add("progressRate", "0%");
            dataInfo.Add("status", "downloadFailed");
            var json = ToJsonDataString(true, dataInfo);
            object[] param = { json };
            Invoke(new MethodInvoker(delegate {
                CallJs("tasking", param);
            }));
        }

        public void ShowDownloadConfigFailed() {
            Invoke(new MethodInvoker(delegate {
                // A null argument array makes the script function run with no arguments and logs
                // as "fileOfConfig()".
                CallJs("fileOfConfig", null);
            }));
        }

        #endregion

        #region windowsForm相关操作

        public MainForm2() {
            InitializeComponent();
        }

        private void MainForm2_Load(object sender, EventArgs e) {
            // Set before Navigate so script in the page can reach this form from its first load.
            webBrowser1.ObjectForScripting = this;
            webBrowser1.Navigate("file:///" + AppDomain.CurrentDomain.BaseDirectory + "ui/detection.html");
            webBrowser1.DocumentCompleted += this.webBrowser1_DocumentCompleted;
        }

        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            DocumentCompleted();
        }



        #endregion

        //转json格式的字符串
        string ToJsonDataString(bool isSueecss, object dataInfos) {
            List<Dictionary<string, object>> jsonData = new List<Dictionary<string, object>>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("success", isSueecss.ToString().ToLower());
            data.Add("dataInfo", dataInfos);
            jsonData.Add(data);
            return JsonConvert.SerializeObject(jsonData);
        }

        void CallJs(string method, params object[] args) {
            // Calls made before the window handle exists are dropped without logging.
            if(IsHandleCreated) {
                // Each call to the page is logged as method(args).
                Logger.Logger.GetLogger(this).Info(packParams(method, args));
                try {
                    webBrowser1.Document.InvokeScript(method,args);
                } catch(Exception e) {

                    // Script errors are logged and swallowed, so callers never see them.
                    Logger.Logger.GetLogger(this).Error("webBrowser:" + e);
                }
            }
        }

        /// <summary>
        /// Joins the arguments with commas for the log. For example, "tasking" with one JSON string
        /// becomes tasking(&lt;json&gt;).
        /// </summary>
        string packParams(string method, object[] args) {
            string p = string.Empty;
            if(args != null && args.Length > 0) {
                for(int i = 0; i < args.Length; i++) {
                    if(i != 0) p += ",";
                    p += string.Format("{0}", args[i]);
                }
            }
            return string.Format("{0}({1})", method, p);
        }

        /// <summary>
        /// Static, so the resolved folder is shared by every instance and computed once.
        /// </summary>
        static string sDocPath = null;

        public string GetMyDocumentPathOrCurrentDrivePath() {
            if(sDocPath == null) {
                string strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                sDocPath = getSpecialFolderOrCurrentDrivePath(strPath);

            }
            return sDocPath;
        }

        /// <summary>
        /// Tries the existing folder first, then tries to create it. If both fail, or the path is
        /// empty, it returns the root of the base directory's drive, such as "C:\".
        /// </summary>
        private string getSpecialFolderOrCurrentDrivePath(string targetPath) {
            if(!string.IsNullOrEmpty(targetPath)) {
                {
                    bool isExist = Directory.Exists(targetPath);
                    if(isExist)
                        return targetPath;
                }
                {
                    try {
                        Directory.CreateDirectory(targetPath);
                        return targetPath;
                    } catch(Exception e) {
                        Logger.Logger.GetLogger(this).Error("GetMyDocumentPathOrCurrentDrivePath", e);
                    }

                }
            }
            return Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm2));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.notifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuInstallUpgrade = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(512, 332);
            this.webBrowser1.TabIndex = 0;
            // 
            // notifyIconMain
            // 
            this.notifyIconMain.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconMain.Icon")));
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuInstallUpgrade});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(125, 26);
            // 
            // menuInstallUpgrade
            // 
            this.menuInstallUpgrade.Name = "menuInstallUpgrade";
            this.menuInstallUpgrade.Size = new System.Drawing.Size(124, 22);
            this.menuInstallUpgrade.Text = "点击安装";
            // 
            // MainForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 332);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MainForm2";
            this.Load += new System.EventHandler(this.MainForm2_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
