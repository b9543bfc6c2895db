/*
 * Bridges JavaScript calls to local file work: it checks the startup entry, downloads web and
 * phone files, tests whether a file exists, uploads phone files, imports custom apps and runs a
 * small TCP listener. Most public methods parse a JSON argument and hand the work to a helper
 * object: fileDownload, mobileFileDownloader, mUploader or customAppManager. Results go back
 * through CallJs with a payload from BuildResultJson. Both downloaders are created on first use
 * and share one set of handlers, and all of those handlers report to the fixed JS function
 * "downLoadFile". CancelDownloadMobileFile depends on mobileFileDownloader, which is assigned only
 * by a "Pull" request to DownloadMobileFile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

using ClientUtils;
using ClientUtils.CustomAppUtils;

using FileManager;

using Newtonsoft.Json;

using Tools;

namespace VELRINIX.BLL
{
    /// <summary>
    /// 处理Jsebridge调用处理类
    /// </summary>
    public abstract partial class VelrinixMainBLL
    {
        #region --开机启动项管理
        /// <summary>
        /// 开机启动项管理
        /// </summary>
        /// <param name="callbackStr"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetWinStart(string callbackStr)
        {
            // The callback always receives one JSON result whose "state" entry is "success" or
            // "fail", and the success flag of BuildResultJson matches it.
            string resultStr = string.Empty;
            Dictionary<string, string> para = new Dictionary<string, string>();
            VersionInfo info = VersionInfo.GetCurrentVersionInfo();
            // With no version info or an empty Name, the startup check is skipped and the result
            // is reported as failed.
            if (info == null || string.IsNullOrEmpty(info.Name))
            {
                para.Add("state", "fail");
                resultStr = BuildResultJson(false, para);
            }
            else
            {
                // The exe path combines the running process's folder with Name plus ".exe". For
                // example, a process at C:\App\run.exe with Name "Foo" gives C:\App\Foo.exe,
                // whatever the running exe is called.
                FileInfo fileInfo = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);
                // The boolean that GetBootProgram returns for this name and path alone decides
                // whether the result is success or fail.
                if (CommonApi.GetBootProgram(info.Name, fileInfo.Directory.FullName + "\\" + info.Name + ".exe"))
                {
                    para.Add("state", "success");
                    resultStr = BuildResultJson(true, para);
                }
                else
                {
                    para.Add("state", "fail");
                    resultStr = BuildResultJson(false, para);
                }
            }
            CallJs(callbackStr, new object[] { resultStr });
        }
        #endregion

        #region --文件管理

        #region --下载网络文件
        /// <summary>
        /// 下载网络文件
        /// </summary>
        /// <param name="json">{"url"="下载地址","filePath"="保存到本地的路径||相对路径默认保存到应用Web/ImportFiles/文件夹下","fileName"="重命名下载文件名","filetaskId"="下载任务ID"}</param>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadWebFile(string json, string callback)
        {
            // No result is returned directly, and the callback argument is not called here.
            // Progress and outcome reach JS only through the download event handlers, and failures
            // in this method are only logged.
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // All four keys are read with the indexer, so a missing key throws
                    // KeyNotFoundException, which the catch below logs.
                    Dictionary<string, string> para = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    // The "url" value is joined to basePath by plain string concatenation, so it
                    // has to be a path that continues basePath.
                    string Url = basePath + para["url"];//下载地址
                    string filePath = para["filePath"];//保存到本地的文件夹地址
                    string fileName = para["fileName"];//重命名下载文件名
                    string taskId = para["filetaskId"];//下载任务ID
                    // A relative folder is resolved under Web\ImportFiles against the current
                    // working directory. For example, "docs" becomes <cwd>\Web\ImportFiles\docs.
                    // An empty folder is left empty, which gives "\fileName".
                    if (!string.IsNullOrEmpty(filePath) && !System.IO.Path.IsPathRooted(filePath))//相对路径
                    {
                        DirectoryInfo dirInfoNew = new DirectoryInfo(string.Format("Web\\ImportFiles\\{0}", filePath));
                        filePath = dirInfoNew.FullName;
                    }
                    // Gives, for example, C:\Data plus a.zip as C:\Data\a.zip. The folder and the
                    // name are joined with a backslash and nothing else is checked.
                    string saveAllPath = string.Format("{0}\\{1}", filePath, fileName);
                    NewTask task = new NewTask(taskId, string.Empty, Url, saveAllPath, true, NewTask.DownloadTaskType.File);
                    // The downloader is built once and reused, and its handlers are attached only
                    // at creation, so repeated calls never subscribe them twice.
                    if (fileDownload == null)
                    {
                        fileDownload = new FileDownload();
                        fileDownload.DownloadFailed += new EventHandler<TaskArgs>(OnDownloadFailed);
                        fileDownload.DownloadSucceeded += new EventHandler<TaskArgs>(OnDownloadSucceeded);
                        fileDownload.Downloading += new EventHandler<TasksArgs>(OnDownloading);
                    }
                    fileDownload.AddTask(task);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("下载网络文件失败!", ex);
            }
        }
        #endregion

        #region --判断本地文件是否存在
        /// <summary>
        /// 判断本地文件是否存在
        /// </summary>
        /// <param name="json">{"localFilePath"="本地路径","fileName"="本地文件名","IsCheckSize"="是否检查文件大小,0为不检查,大于0的整数为要检查的大小"}</param>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileIsExist(string json, string callback)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // Values are deserialized as object, so a size given as a JSON number or as a
                    // string both reach Convert.ToInt64 through ToString. Text that is not numeric
                    // throws, and then only a log entry is made.
                    Dictionary<string, object> para = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

                    string LocalFilePath = para["localFilePath"].ToString();
                    string fileName = para["fileName"].ToString();
                    string RemoteFileSize = para["IsCheckSize"].ToString();

                    var Exists = FileDownload.FileIsExists(LocalFilePath, fileName, Convert.ToInt64(RemoteFileSize));
                    // The existence result becomes the success flag of the response, and no data
                    // dictionary is sent with it.
                    CallJs(callback, new object[] { BuildResultJson(Exists, null) });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("网站是否存在该文件异常!", ex);
            }
        }
        #endregion

        #region --下载手机端文件
        /// <summary>
        /// 下载手机端文件
        /// </summary>
        /// <param name="json">{"msgPath"="保存文件的文件夹路径","mobilePath"="手机端文件路径","fileName"="重命名下载文件名","IsDownloadOrPush"="是否拉取下载"}</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadMobileFile(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // All four keys must be present. A missing key throws, is caught by the outer
                    // handler, and no JS notification is sent.
                    Dictionary<string, string> para = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    string msgPath = para["msgPath"];//保存文件的文件夹路径
                    string mobilePath = para["mobilePath"];//手机端文件路径
                    string fileName = para["fileName"];//重命名下载文件名
                    string IsDownloadOrPush = para["IsDownloadOrPush"];//是否拉取下载
                    // The target is msgPath and fileName joined by a backslash, and both branches
                    // below use it.
                    string saveAllPath = string.Format("{0}\\{1}", msgPath, fileName);
                    // Only the exact, case-sensitive text "Pull" starts a real download. Any other
                    // value, including "pull", takes the push branch.
                    if (IsDownloadOrPush.Equals("Pull"))//拉取下载
                    {
                        // The caller supplies no task id here, so a new Guid string is used. The
                        // phone-side path is given as the task source.
                        NewTask task = new NewTask(Guid.NewGuid().ToString(), string.Empty, mobilePath, saveAllPath, true,
                            NewTask.DownloadTaskType.File);
                        // This second downloader stays separate from the web one and also
                        // subscribes to DownloadCancel. It is created once, on the first Pull
                        // request.
                        if (mobileFileDownloader == null)
                        {
                            mobileFileDownloader = new FileDownload();
                            mobileFileDownloader.DownloadFailed += new EventHandler<TaskArgs>(OnDownloadFailed);
                            mobileFileDownloader.DownloadSucceeded += new EventHandler<TaskArgs>(OnDownloadSucceeded);
                            mobileFileDownloader.Downloading += new EventHandler<TasksArgs>(OnDownloading);
                            mobileFileDownloader.DownloadCancel += new EventHandler<EventArgs>(OnMobileDownloadCancel);
                        }
                        mobileFileDownloader.AddTask(task);
                    }
                    else//推送
                    {
                        try
                        {
                            //优先下载,则提前创建好文件夹等待拉取
                            Directory.CreateDirectory(saveAllPath);

                            // The push branch starts no transfer. After creating the directory it
                            // tells "downLoadFile" at once that progress is 100% with TaskStates
                            // 4.
                            Dictionary<string, object> paraDict = new Dictionary<string, object>();
                            paraDict.Add("bTaskProceeding", false);
                            paraDict.Add("strDownloadProgress", "100%");
                            paraDict.Add("OverallProgress", 0);
                            paraDict.Add("TaskStates", 4);
                            paraDict.Add("ExtraMessage", "");

                            CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
                        }
                        catch (Exception ex)
                        {
                            // When the first directory creation throws, the error is logged and
                            // creation is tried again. If that second try also throws, the outer
                            // catch logs it and JS gets no notification.
                            Logger.Logger.GetLogger(this).Error("推送手机端文件异常!", ex);

                            Directory.CreateDirectory(saveAllPath);
                            // This failure payload reports 0% with TaskStates 3 and a fixed
                            // message text, yet still sets the success flag to true.
                            Dictionary<string, object> paraDict = new Dictionary<string, object>();
                            paraDict.Add("bTaskProceeding", false);
                            paraDict.Add("strDownloadProgress", "0%");
                            paraDict.Add("iDownloadSpeed", 0);
                            paraDict.Add("TaskStates", 3);
                            paraDict.Add("ExtraMessage", "手机端文件不存在");
                            CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("下载手机端文件异常!", ex);
            }
        }
        /// <summary>
        /// 取消手机下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnMobileDownloadCancel(object sender, EventArgs e)
        {
            // Shares the payload shape of the other download handlers. TaskStates holds the Failed
            // enum value itself instead of an int cast, so its JSON form depends on how
            // BuildResultJson serializes enums.
            Dictionary<string, object> paraDict = new Dictionary<string, object>();
            paraDict.Add("bTaskProceeding", false);
            paraDict.Add("strDownloadProgress", "0%");
            paraDict.Add("iDownloadSpeed", 0);
            paraDict.Add("TaskStates", Tools.NewTask.DownloadTaskStatus.Failed);
            paraDict.Add("ExtraMessage", "");
            CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
        }
        /// <summary>
        /// 后台下载进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="tasks"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDownloading(object sender, TasksArgs tasks)
        {
            // JS is called once per task in the event, so a batch of three tasks gives three
            // "downLoadFile" calls. The payloads carry no task id to tell them apart.
            foreach (var item in tasks.Tasks)
            {
                Dictionary<string, object> paraDict = new Dictionary<string, object>();
                paraDict.Add("bTaskProceeding", false);
                paraDict.Add("strDownloadProgress", item.DownloadProgres + "%");
                paraDict.Add("iDownloadSpeed", item.DownloadSpeed);
                // The status is cast to int so that JS receives a number. The same cast appears in
                // the failed and succeeded handlers.
                paraDict.Add("TaskStates", (int)item.DownloadStatus);
                paraDict.Add("ExtraMessage", item.ExtraMessage);
                CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
            }
        }
        /// <summary>
        /// 后台下载错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="task"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDownloadFailed(object sender, TaskArgs task)
        {
            // Web and phone downloads both end here. The payload is the same as on success, so JS
            // can tell them apart only by TaskStates and ExtraMessage.
            Dictionary<string, object> paraDict = new Dictionary<string, object>();
            paraDict.Add("bTaskProceeding", false);
            paraDict.Add("strDownloadProgress", task.Task.DownloadProgres + "%");
            paraDict.Add("iDownloadSpeed", task.Task.DownloadSpeed);
            paraDict.Add("TaskStates", (int)task.Task.DownloadStatus);
            paraDict.Add("ExtraMessage", task.Task.ExtraMessage);
            CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
        }
        /// <summary>
        /// 后台下载SUCCESS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="task"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDownloadSucceeded(object sender, TaskArgs task)
        {
            // Sends the final progress, speed and status of the finished task. The fixed
            // "bTaskProceeding" false value matches every other handler.
            Dictionary<string, object> paraDict = new Dictionary<string, object>();
            paraDict.Add("bTaskProceeding", false);
            paraDict.Add("strDownloadProgress", task.Task.DownloadProgres + "%");
            paraDict.Add("iDownloadSpeed", task.Task.DownloadSpeed);
            paraDict.Add("TaskStates", (int)task.Task.DownloadStatus);
            paraDict.Add("ExtraMessage", task.Task.ExtraMessage);
            CallJs("downLoadFile", new object[] { BuildResultJson(true, paraDict) });
        }
        /// <summary>
        /// 取消下载手机端文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelDownloadMobileFile()
        {
            // Cancels every task of the phone downloader at once, because no task id is taken.
            mobileFileDownloader.CancelAllTask();
        }
        #endregion

        #region --上传手机端文件
        /// <summary>
        /// 上传手机端文件
        /// </summary>
        /// <param name="json">{"taskId":"任务ID","mobilePath":"本地文件路径","transferPath":"中转站地址","filter":"以|分隔的过滤项","recusion"="是否文件夹"}</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UploadMobileFile(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // The keys taskId, mobilePath, transferPath and recusion are required. Only
                    // "filter" is optional, read through TryGetValue.
                    Dictionary<string, string> para = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    //任务ID
                    string taskId = para["taskId"];
                    //手机端文件路径
                    string mobilePath = para["mobilePath"];
                    //中转站文件路径
                    string transferPath = para["transferPath"];
                    //过滤项
                    string filter = null;
                    para.TryGetValue("filter", out filter);
                    List<string> filterList = new List<string>();
                    FileUploadTask task;
                    if (filter != null)
                    {
                        // Items are split on '|', trimmed and prefixed with "*.", and empty items
                        // are dropped. For example, "jpg| png ||txt" gives "*.jpg", "*.png" and
                        // "*.txt".
                        string[] filterItems = filter.Split(new char[] { '|' });
                        if (filterItems != null)
                        {
                            foreach (string filterItem in filterItems)
                            {
                                string item = filterItem.Trim();
                                if (!string.IsNullOrEmpty(item))
                                {
                                    filterList.Add("*." + item);
                                }
                            }
                        }
                    }
                    // Convert.ToBoolean accepts "true" or "false" in any case. Other text throws
                    // FormatException, which is logged, and no task is added.
                    if (Convert.ToBoolean(para["recusion"]))//上传文件夹
                    {
                        // new Uri needs an absolute URI in mobilePath, and a relative path throws
                        // UriFormatException. Only folder tasks take the filter list.
                        task = new FolderTask(taskId, new Uri(mobilePath), transferPath, filterList);
                    }
                    else//上传文件
                    {
                        task = new FileTask(taskId, new Uri(mobilePath), transferPath);
                    }
                    // The callback is set before the task reaches the uploader, so it is already
                    // in place once the uploader starts working on it.
                    task.CallBack = UploadFileCallBack;
                    mUploader.Add(task);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("上传手机端文件异常!", ex);
            }
        }
        /// <summary>
        /// 继续上传手机端文件
        /// </summary>
        /// <param name="taskId">任务ID</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResumeUploadMobileFile(string taskId)
        {
            // Passes the task id straight to the uploader. An unknown id is left to mUploader to
            // handle.
            mUploader.Resume(taskId);
        }
        /// <summary>
        /// 重试上传手机端文件
        /// </summary>
        /// <param name="taskId">任务ID</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RetryUploadMobileFile(string taskId)
        {
            // Passes the id on to the uploader's retry. What gets restarted is decided inside
            // mUploader.
            mUploader.Retry(taskId);
        }
        /// <summary>
        /// 取消上传手机端文件
        /// </summary>
        /// <param name="taskId">任务ID</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelUploadMobileFile(string taskId)
        {
            // Cancelling an upload means removing its task from the uploader by id.
            mUploader.Remove(taskId);
        }
        /// <summary>
        /// 处理手机端文件冲突
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="operateMode"></param>
        /// <param name="isAllUse"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SolveFileConflict(string taskId, string operateMode, bool isAllUse)
        {
            // A null or empty mode, or "stop" in any case, is only logged as invalid, and the
            // uploader is not called.
            if (!string.IsNullOrEmpty(operateMode) && !operateMode.Equals("stop", StringComparison.OrdinalIgnoreCase))
            {
                FileConflictOperate fileConflictOperate = FileConflictOperate.Ask;
                // The mode is lower-cased first. "mobile" maps to Skip, "transfer" to Overlay and
                // "auto" to Rename. Any other text maps to Ask and is still passed on together
                // with isAllUse.
                switch (operateMode.ToLower())
                {
                    case "mobile":
                        fileConflictOperate = FileConflictOperate.Skip;
                        break;
                    case "transfer":
                        fileConflictOperate = FileConflictOperate.Overlay;
                        break;
                    case "auto":
                        fileConflictOperate = FileConflictOperate.Rename;
                        break;
                    default:
                        fileConflictOperate = FileConflictOperate.Ask;
                        break;
                }
                mUploader.SolveFileConflict(taskId, fileConflictOperate, isAllUse);
            }
            else
            {
                Logger.Logger.GetLogger(this).Error("无效的文件冲突操作方式:" + operateMode);
            }
        }
        #endregion

        #endregion

        #region --云服务
        /// <summary>
        /// js端调用云服务登陆前的回调
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetLoginUrl(string callback)
        {
            // Only the first login argument is used. When there are none, "url" is sent as an
            // empty string with a success flag of true.
            string[] args = MainParan.LoginArgs;
            Dictionary<string, string> para = new Dictionary<string, string>();
            if (args != null && args.Length > 0)
            {
                para.Add("url", args[0]);
            }
            else
            {
                para.Add("url", string.Empty);
            }
            string resultStr = BuildResultJson(true, para);
            // The full response is logged at Info level before it goes to JS.
            Logger.Logger.GetLogger(this).Info("web请求报文：" + resultStr);
            CallJs(callback, new object[] { resultStr });
        }
        #endregion

        #region --导入应用

        /// <summary>
        /// 导入应用
        /// </summary>
        /// <param name="filePathListJson">["filePathList"(导入路径列表集合)]</param>
        /// <param name="isWaitingInstall"></param>
        /// <param name="callback"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportCustomApp(string filePathListJson, string isWaitingInstall, string callback)
        {
            // Expects a JSON array of path strings, such as ["C:\\a.app","C:\\b.app"].
            List<string> filePathList = null;
            try
            {
                filePathList = JsonConvert.DeserializeObject<List<string>>(filePathListJson);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("导入应用反序列化失败!", ex);
                // When parsing fails, the callback still gets a success flag of true with an empty
                // dictionary, and the method returns before importing anything.
                CallJs(callback, new object[] { BuildResultJson(true, new Dictionary<string, List<string>>()) });
                return;
            }
            // The JSON literal null deserializes without error to a null list, so that case is
            // handled separately below.
            if (filePathList != null)
            {
                // AppToTask reports through a callback with either a task list or null plus a
                // message. The JS callback is called only inside it, whenever AppToTask invokes
                // it.
                customAppManager.AppToTask(filePathList, customAppDirectory, (newTasks, outMsg) =>
                {
                    if (newTasks != null)
                    {
                        // Only the exact string "true" queues installation. Any other value
                        // returns the tasks to JS instead.
                        if (isWaitingInstall == "true")
                        {
                            foreach (NewTask tempAppConfig in newTasks)
                            {
                                // Each task is serialized alone as a one-element list and passed
                                // by name to the background static method, together with 0 and
                                // "transfer". JS then gets an empty dictionary.
                                Program.InvokeStaticMethodInBackground("State_AddInstallCustomAppTask", new object[] { JsonConvert.SerializeObject(new List<NewTask> { tempAppConfig }), 0, "transfer" });
                            }
                            CallJs(callback, new object[] { BuildResultJson(true, new Dictionary<string, List<NewTask>>()) });
                        }
                        else
                        {
                            Dictionary<string, List<NewTask>> para = new Dictionary<string, List<NewTask>>();
                            para.Add("tempAppConfigList", newTasks);
                            CallJs(callback, new object[] { BuildResultJson(true, para) });
                        }
                    }
                    else
                    {
                        // A null task list is reported as failure, with AppToTask's message under
                        // "Error".
                        CallJs(callback, new object[] { BuildResultJson(false, new Dictionary<string, object>() { { "Error", outMsg } }) });
                    }
                });
            }
            else
            {
                CallJs(callback, new object[] { BuildResultJson(false, new Dictionary<string, string>() { { "Error", "导入应用失败,文件路径解析异常!" } }) });
            }
        }
        #endregion

        #region --端口监听
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartListener()
        {
            try
            {
                // The port comes from the range 65432 to 65442 and is stored in listenPort. Any
                // failure here, including building the listener, is logged and the listener thread
                // is not started.
                listenPort = Netport.GetFreePortBetween(65432, 65442);
                tcpListener = new TcpListener(IPAddress.Any, listenPort);
                // tcpListener.Start runs on this new thread inside AcceptClients, so a bind error
                // is logged there and not in the catch here. As a background thread it does not
                // keep the process alive.
                listenerThread = new Thread(AcceptClients);
                listenerThread.IsBackground = true;
                listenerThread.Start();
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AcceptClients()
        {
            try
            {
                tcpListener.Start();
                // Accepts clients without end and gives each one its own background thread. An
                // exception from Start or Accept ends the loop for good after logging.
                while (true)
                {
                    TcpClient tcpClient = tcpListener.AcceptTcpClient();
                    // The stream is taken on the accepting thread and then captured by the receive
                    // thread's lambda.
                    NetworkStream clientStream = tcpClient.GetStream();
                    Thread receiveThread = new Thread(() =>
                    {
                        try
                        {
                            while (tcpClient.Connected)
                            {
                                // Incoming bytes are read into a fresh 1024-byte buffer and
                                // discarded. The loop only drains the connection until the peer
                                // closes it.
                                byte[] buffer = new byte[1024];
                                int numberOfBytesRead = clientStream.Read(buffer, 0, buffer.Length);
                                // A read of zero bytes means the peer closed the connection, so
                                // the thread ends.
                                if (numberOfBytesRead == 0)
                                {
                                    return;
                                }
                            }
                        }
                        catch (IOException)
                        {
                            // A client that resets its connection ends only its own thread.
                        }
                    });

                    // Receive threads are background threads, so open connections do not keep the
                    // process running.
                    receiveThread.IsBackground = true;
                    receiveThread.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }
        #endregion
    }
}
