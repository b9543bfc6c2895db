/*
 * Answers phone-model lookups from a local mobile database, caching each result, and keeps that
 * database file current in the background. getInstance points MobileDatabase at the file, creates
 * the single instance and resolves a generic Android entry, falling back to a built-in one. init
 * queues a version check on the thread pool; when the server's version differs, the file is
 * downloaded with WebClient, its MD5 is checked, and it is copied over the database under
 * syncLock, after which both caches are cleared. While that copy runs, lookups return null at
 * once. destroy raises an exit flag that the check loop, download retries and timer callback all
 * test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Logger;
using WebDataType;
using System.Diagnostics;
using System.IO;
using Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;


namespace AssistantDataProvider
{
    public class LocalDataProvider
    {

        /// <summary>
        /// Relative to the working directory; the downloaded database is copied onto this path, and
        /// its parent directory is created if missing.
        /// </summary>
        private static readonly string jsonMobileDbPath = Path.Combine(Environment.CurrentDirectory, "data/mobile");
        private static LocalDataProvider sInstance = null;

        /// <summary>
        /// Guards both caches and the database replacement, so no lookup reads a cache while the
        /// file is being swapped.
        /// </summary>
        private object syncLock = new object();

        /// <summary>
        /// Reset to 5 at the start of each download and counted down by the completion handler.
        /// </summary>
        private int downloadDbFileRetryCount = 5;

        /// <summary>
        /// Keyed by usbId + "/" + modelName; a null usbId gives an empty part, so usbId null and
        /// modelName "X" give "/X". Misses are stored as null too, so they are not queried again.
        /// </summary>
        private Dictionary<string, LocalMobileModelRsp> mUsbidModelRspCache = new Dictionary<string, LocalMobileModelRsp>();
        /// <summary>
        /// Keyed by the vague model name alone and filled only by the one-argument
        /// getMobileModelRsp.
        /// </summary>
        private Dictionary<string, LocalMobileModelRsp> mModelnameModelRspCache = new Dictionary<string, LocalMobileModelRsp>();

        private PhoneInfo mCommonAndroidInfo;

        /// <summary>
        /// Created only after every download retry fails; it fires once, 3000000 ms (50 minutes)
        /// later, and restarts the whole version check.
        /// </summary>
        private Timer mTimerDownFile;

        private bool threadExitFlag = false;

        /// <summary>
        /// Read outside the lock so that lookups made during a replacement return null at once
        /// instead of waiting on syncLock.
        /// </summary>
        private volatile bool mDataBaseUpdateFlag = false;

        public PhoneInfo CommonAndroidInfo
        {
            get
            {
                return mCommonAndroidInfo;
            }
            set
            {
                mCommonAndroidInfo = value;
            }
        }

        /// <summary>
        /// The database path must be set before the first lookup, because the constructor is
        /// followed at once by an "ANDROID" model-name query. If that query yields the
        /// NOT_SUPPORTED sentinel, a hard-coded generic Android entry is used instead.
        /// </summary>
        public static LocalDataProvider getInstance()
        {
            if(sInstance == null)
            {
                MobileDatabase.getInstance().setPath(jsonMobileDbPath);
                sInstance = new LocalDataProvider();
                sInstance.CommonAndroidInfo = sInstance.getCommonAndroidPhoneInfo();
                if (sInstance.CommonAndroidInfo == PhoneInfo.NOT_SUPPORTED_PHONEINFO)
                {
                    sInstance.CommonAndroidInfo = new PhoneInfo();
                    sInstance.CommonAndroidInfo.mobileInfo = new MobilePhone {MODEL_NAME="ANDROID",VENDOR_NAME="GENERIC",MODEL_ID="ANDROID/ADB_INTERFACE"};
                }
            }


            return sInstance;
        }

        /// <summary>
        /// Clearing the flag lets a check run again after an earlier destroy; the check runs on a
        /// pool thread, so init returns before any download.
        /// </summary>
        public void init()
        {
            threadExitFlag = false;
            USB.InfMap.readConfigXml();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TimerDownloadLatestDb));
        }

        public void destroy()
        {
            threadExitFlag = true;
            if (mTimerDownFile != null)
            {
                // -1 is Timeout.Infinite for both due time and period, which keeps the pending
                // retry timer from firing.
                mTimerDownFile.Change(-1, -1);
            }
        }

        /// <summary>
        /// Makes up to 10 requests for update info, but repeats only when the reply is empty or
        /// lacks one of the four expected keys. A usable reply ends the loop either way: with no
        /// download when the version is missing or unparsable or equals the local one, and
        /// otherwise after starting one download.
        /// </summary>
        private void TimerDownloadLatestDb(object obj)
        {
            try
            {
                string localVersion = getDataBaseVersion();
                // The post-decrement test passes for 10 down to 1, so the body runs at most 10
                // times.
                int tryTimes = 10;
                while (tryTimes-- > 0 && !threadExitFlag)
                {
                    string updateInfo = DownLatestDataBaseVersion();
                    if (string.IsNullOrEmpty(updateInfo) || updateInfo.IndexOf("predicate") <= 0 || updateInfo.IndexOf("full_path") <= 0 || updateInfo.IndexOf("md5") <= 0 || updateInfo.IndexOf("version") <= 0)
                    {
                        continue;
                    }

                    UpdateInfo updInfo = new UpdateInfo();

                    try
                    {
                        JObject mJO = JObject.Parse(updateInfo);

                        // Takes the first entry of each array; a missing key or empty array lands
                        // in the catch and leaves the field null.
                        updInfo.version = (string)mJO["predicate"][0]["version"];
                        updInfo.url = (string)mJO["full_path"][0]["file_path"];
                        updInfo.md5 = (string)mJO["md5"][0]["md5"];
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error("analysis data base update info got a exception",ex);
                    }
                

                    // Equality only: any different remote version, older or newer, leads to a
                    // download.
                    if (string.IsNullOrEmpty(updInfo.version) || localVersion.CompareTo(updInfo.version) == 0)
                    {
                        break;
                    }
                    DownDataBaseUpdate(updInfo);
                    break;
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("TimerDownloadLatestDb", e);
            }
        }

        public PhoneInfo GetCommonAndroidPhoneInfo()
        {
            return CommonAndroidInfo;
        }

        public PhoneInfo getCommonAndroidPhoneInfo()
        {
            return getPhoneInfo(null, "ANDROID");
        }

        public PhoneInfo find_phone_info_by_hid(string hid)
        {
            return null;
        }

        /// <summary>
        /// Falls back to the instance's generic Android entry when the name matches nothing or the
        /// database is being replaced.
        /// </summary>
        public PhoneInfo getMatchedPhoneInfoOrCommonAndroidInfo(string modelName)
        {
            PhoneInfo pI = getPhoneInfo(null, modelName);
            if (pI == null || pI == PhoneInfo.NOT_SUPPORTED_PHONEINFO)
            {
                pI = GetCommonAndroidPhoneInfo();
            }
            return pI;
        }

        /// <summary>
        /// A non-null usbId decides the query and modelName is then used only in the cache key and
        /// logs. On a miss, and also during a replacement, it returns the shared
        /// NOT_SUPPORTED_PHONEINFO object, which callers test by reference.
        /// </summary>
        public PhoneInfo getPhoneInfo(string usbId, string modelName)
        {
            PhoneInfo phoneInfo = null;
            GetMobileModelRsp mobileInfoRsp = getMobileModelRsp(usbId, modelName);
            if (mobileInfoRsp != null && mobileInfoRsp.MOBILE_PHONE_LIST != null && mobileInfoRsp.MOBILE_PHONE_LIST.Length > 0)
            {
                Logger.Logger.GetLogger(this).InfoFormat("[{0}][{1}] got a mobile matched:{2}", usbId, modelName,mobileInfoRsp.ToString());
                phoneInfo = PhoneInfo.createPhoneInfo(mobileInfoRsp);
            }
            else
            {
                Logger.Logger.GetLogger(this).InfoFormat("[{0}][{1}] is not supported with getPhoneInfo", usbId, modelName);
                phoneInfo = PhoneInfo.NOT_SUPPORTED_PHONEINFO;
            }
            return phoneInfo;
        }

        /// <summary>
        /// Same as getPhoneInfo but uses the vague-name query and its own cache.
        /// </summary>
        public PhoneInfo getPhoneInfoVague(string vagueModelName)
        {
            PhoneInfo phoneInfo = null;
            GetMobileModelRsp mobileInfoRsp = getMobileModelRsp(vagueModelName);
            if (mobileInfoRsp != null && mobileInfoRsp.MOBILE_PHONE_LIST != null && mobileInfoRsp.MOBILE_PHONE_LIST.Length > 0)
            {
                Logger.Logger.GetLogger(this).InfoFormat("[~{0}] got a vage mobile matched:{1}", vagueModelName, mobileInfoRsp.ToString());
                phoneInfo = PhoneInfo.createPhoneInfo(mobileInfoRsp);
            }
            else
            {
                Logger.Logger.GetLogger(this).InfoFormat("[~{0}] is not supported with getPhoneInfoVague", vagueModelName);
                phoneInfo = PhoneInfo.NOT_SUPPORTED_PHONEINFO;
            }
            return phoneInfo;
        }

        public GetMobileModelRsp getMobileModelRsp(string usbId, string modelName)
        {
            if (mDataBaseUpdateFlag)
            {
                Logger.Logger.GetLogger(this).Debug("getMobileModelRsp database is updating,please try later");
                return null;
            }
            lock(syncLock)
            {
                // For example usbId "A" and modelName "B" give "A/B".
                string key = usbId + "/" + modelName;
                if (mUsbidModelRspCache.ContainsKey(key))
                {
                    return mUsbidModelRspCache[key];
                }
                LocalMobileModelRsp mobileModelRsp = null;
                MobilePhone[] mobileList = null;

                if (usbId != null)
                {
                    mobileList = MobileDatabase.getInstance().queryByUsbId(usbId);
                }
                else
                {
                    mobileList = MobileDatabase.getInstance().queryByModelName(modelName);
                }
                if (mobileList != null && mobileList.Length > 0)
                {
                    mobileModelRsp = new LocalMobileModelRsp();
                    mobileModelRsp.MOBILE_PHONE_LIST = mobileList;
                }
                // Stores null on a miss so later calls with the same key return null from the
                // cache until the next database replacement clears it.
                mUsbidModelRspCache[key] = mobileModelRsp;
                return mobileModelRsp;
            }
        }

        public GetMobileModelRsp getMobileModelRsp(string modelName)
        {
            if (mDataBaseUpdateFlag)
            {
                Logger.Logger.GetLogger(this).Debug("getMobileModelRsp database is updating,please try later");
                return null;
            }
            lock (syncLock)
            {
                string key = modelName;
                if (mModelnameModelRspCache.ContainsKey(key))
                {
                    return mModelnameModelRspCache[key];
                }
                LocalMobileModelRsp mobileModelRsp = null;
                MobilePhone[] mobileList = null;

                // No usbId branch here: every call goes through the vague-name query.
                mobileList = MobileDatabase.getInstance().queryByVagueModelName(modelName);
                if (mobileList != null && mobileList.Length > 0)
                {
                    mobileModelRsp = new LocalMobileModelRsp();
                    mobileModelRsp.MOBILE_PHONE_LIST = mobileList;
                }
                mModelnameModelRspCache[key] = mobileModelRsp;
                return mobileModelRsp;
            }
        }

        /// <summary>
        /// 最新机型数据库的信息: getMobileSynData的应答(JSON), 取不到时为null
        /// </summary>
        private string DownLatestDataBaseVersion()
        {
            GetMobileDatasetRsp rsp = WebDataProvider.GetInstance().getMobileSyncData() as GetMobileDatasetRsp;
            return rsp == null ? null : rsp.ToString();
        }

        private string getDataBaseVersion()
        {
            return MobileDatabase.getInstance().getVersion();
        }

        private void DownDataBaseUpdate(UpdateInfo info)
        {
            string localMd5 = "";
            // A file named from "db" plus a timestamp in the working directory; "mm" gives minutes
            // and the trailing "ms" repeats minutes and seconds, so names differ only per second.
            string tempPath = "db" + DateTime.Now.ToString("yyyyMMddHHmmssms");
            this.downloadDbFileRetryCount = 5;
            WebClient wc = new WebClient();

            if (!Directory.Exists(Path.GetDirectoryName(jsonMobileDbPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(jsonMobileDbPath));
            }
            // Runs after each download attempt. A good download whose MD5 matches replaces the
            // database and returns. Any other result retries the same URL into the same temp file,
            // and once retries run out it schedules the 50-minute timer.
            wc.DownloadFileCompleted += (o, e) =>
            {
                try
                {
                    if (e.Error == null && !threadExitFlag)
                    {
                        // Both hashes are upper-cased, so the match ignores letter case.
                        if ((localMd5 = Tools.MD5Helper.GetMd5OfFile(tempPath)).ToUpper().CompareTo(info.md5.ToUpper()) == 0)
                        {
                            lock (syncLock)
                            {
                                // Set inside the lock and cleared before returning;
                                // ReplaceMyDataBase catches its own exceptions, so the flag is not
                                // left set.
                                mDataBaseUpdateFlag = true;
                                ReplaceMyDataBase(info.version, tempPath);
                                mDataBaseUpdateFlag = false;
                                return;
                            }
                        }
                    }

                    // Post-decrement from 5 allows five retries after the first attempt, six
                    // downloads in total.
                    if (downloadDbFileRetryCount-- > 0 && !threadExitFlag)
                    {
                        wc.DownloadFileAsync(new Uri(info.url), tempPath);
                    }
                    else
                    { 
                        mTimerDownFile = new Timer(new TimerCallback(TimerDownloadLatestDbFromReloadBtn), null, 3000000, -1);

                    }
                }
                catch (Exception ex)
                {
                    // The top frame's line number is known only when debug symbols are present;
                    // otherwise GetFileLineNumber gives 0.
                    var line = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    Logger.Logger.GetLogger(this).Error("DownDataBaseUpdate::DownloadFileCompleted got an error at"+line, ex);
                }

            };
            wc.DownloadFileAsync(new Uri(info.url), tempPath);
        }

        /// <summary>
        /// Timer callback: skips the check if destroy has run since the timer was scheduled.
        /// </summary>
        private void TimerDownloadLatestDbFromReloadBtn(object obj)
        {
            if (!threadExitFlag)
            {
                TimerDownloadLatestDb(null);
            }
        }

        /// <summary>
        /// Called while holding syncLock. If the copy throws, the temp file stays and the caches
        /// keep their old entries.
        /// </summary>
        private void ReplaceMyDataBase(string version, string tempPath)
        {
            try
            {
                File.Copy(tempPath, jsonMobileDbPath, true);
                File.Delete(tempPath);
                // Lookups cached from the old database, found or not, are asked again.
                mUsbidModelRspCache.Clear();
                mModelnameModelRspCache.Clear();
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("ReplaceMyDataBase", e);
            }
        }

    }

    
}
