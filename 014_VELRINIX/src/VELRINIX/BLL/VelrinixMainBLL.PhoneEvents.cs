/*
 * Turns task, uninstall and device-connection events into JSON messages and sends each one out
 * through ApplyMethod. Each handler first checks a flag from AppConfig.AppStrings.AtOazRc7mT and
 * copies event fields into a string-keyed dictionary. It wraps that dictionary, either alone or
 * inside a one-item list, with BuildResultJson(true, ...), and passes the resulting string as the
 * only argument to ApplyMethod under a name taken from gSHgUL6ItL. The connect and disconnect
 * handlers also queue a context object on the thread pool, so their follow-up work runs after the
 * message and off the calling thread. CheckMobileConnected re-reads the current device from
 * velrinixClient and reports it again, logging any failure instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using WelraLix;
using ClientUtils;


namespace VELRINIX.BLL
{
    /// <summary>
    /// BLL基类
    /// </summary>
    public abstract partial class VelrinixMainBLL
    {
        /// <summary>
        /// 任务状态事件,将任务信息以JSON发出
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnPushTaskStatus(object e, Tools.TaskArgs o)
        {
            // When AtOazRc7mT(116) returns false the handler does nothing at all, and nothing is
            // logged or printed.
            if (!AppConfig.AppStrings.AtOazRc7mT(116)) {}
            else
            {
                // o is dereferenced without a check, so callers must pass a non-null TaskArgs;
                // only a null Task inside it is tolerated.
                Tools.NewTask task = o.Task;
                // A TaskArgs without a task produces no message.
                if (task == null) {}
                else
                {
                    // Keys come from gSHgUL6ItL. Dictionary.Add throws ArgumentException if two of
                    // them resolve to the same string, which would end the handler before anything
                    // is sent. Entries with empty values still go out as keys with empty strings.
                    Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11534), AppConfig.AppStrings.gSHgUL6ItL(11562));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11574), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11588), AppConfig.AppStrings.gSHgUL6ItL(11604));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11634), AppConfig.AppStrings.gSHgUL6ItL(11656));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11668), "");
                    // Task values are stored as given. A null property becomes a null value, which
                    // Dictionary accepts.
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11690), task.ID);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11706), task.TemplateId);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11722), task.Name);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11734), task.PhoneType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11756), task.ResourceType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11784), task.Version);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11802), task.Size);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11814), task.IconUrl);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11826), task.FilePath);
                    // BuildResultJson gets a list holding this one dictionary. ReportMobileInfo
                    // and OnMobileDisconnected pass the dictionary itself instead.
                    List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                    dictionaryLists.Add(dictionary);
                    // Every handler in this file passes true here, and the returned string is the
                    // only thing ApplyMethod receives.
                    string json = BuildResultJson(true, dictionaryLists);
                    object[] args = new object[] { json };
                    ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(11846), args);
                    // Written to the console only after the message is sent; a failure in
                    // ApplyMethod skips this line.
                    Console.WriteLine(task.Name + AppConfig.AppStrings.gSHgUL6ItL(11926) + task.PushStatus.ToString());
                }
            }
        }

        /// <summary>
        /// 进度事件,当任务进度发生变化时激发
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnPushProgress(object e, Tools.TaskArgs o)
        {
            if (!AppConfig.AppStrings.AtOazRc7mT(120)) {}
            else
            {
                Tools.NewTask task = o.Task;
                if (task == null) {}
                else
                {
                    Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                    // Unlike the status and report handlers, the first entry carries the task's
                    // PushProgres value instead of a fixed or empty string. Each progress change
                    // therefore sends the full task record along with its current progress.
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11938), task.PushProgres);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11966), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(11980), AppConfig.AppStrings.gSHgUL6ItL(11996));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12014), AppConfig.AppStrings.gSHgUL6ItL(12036));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12048), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12070), task.ID);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12086), task.TemplateId);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12102), task.Name);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12114), task.PhoneType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12136), task.ResourceType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12164), task.Version);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12182), task.Size);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12194), task.IconUrl);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12206), task.FilePath);
                    List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                    dictionaryLists.Add(dictionary);
                    string json = BuildResultJson(true, dictionaryLists);
                    object[] args = new object[] { json };
                    // Unlike the status and report handlers, nothing is written to the console
                    // after sending.
                    ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(12226), args);
                }
            }
        }

        /// <summary>
        /// 状态事件,当任务状态发生变化时激发
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnPushTaskReport(object e, Tools.TaskArgs o)
        {
            // Gated on AtOazRc7mT(124). A false result skips the handler entirely.
            if (!AppConfig.AppStrings.AtOazRc7mT(124)) {}
            else
            {
                Tools.NewTask task = o.Task;
                if (task == null) {}
                else
                {
                    // The record layout matches OnPushTaskStatus, except that the first two values
                    // are empty strings here.
                    Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12306), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12334), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12348), AppConfig.AppStrings.gSHgUL6ItL(12364));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12390), AppConfig.AppStrings.gSHgUL6ItL(12412));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12424), "");
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12446), task.ID);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12462), task.TemplateId);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12478), task.Name);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12490), task.PhoneType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12512), task.ResourceType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12540), task.Version);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12558), task.Size);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12570), task.IconUrl);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12582), task.FilePath);
                    List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                    dictionaryLists.Add(dictionary);
                    string json = BuildResultJson(true, dictionaryLists);
                    object[] args = new object[] { json };
                    ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(12602), args);
                    // This line runs only if ApplyMethod returns normally. PushStatus is printed
                    // through its ToString form.
                    Console.WriteLine(task.Name + AppConfig.AppStrings.gSHgUL6ItL(12682) + task.PushStatus.ToString());
                }
            }
        }

        /// <summary>
        /// 手机卸载软件完成确认后发的具体信息（本插件调用）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnUninstallTaskFinished(object e, UninstallTaskArgs o)
        {
            // This handler is gated on AtOazRc7mT(128). Unlike the task handlers, it reads the
            // event args directly and does no null check.
            if (!AppConfig.AppStrings.AtOazRc7mT(128)) {}
            else
            {
                // The package name is logged at Debug level before the message is built, so it
                // appears in the log even if building or sending fails.
                Logger.Logger.GetLogger(this).Debug(AppConfig.AppStrings.gSHgUL6ItL(12694) + o.PackageName);
                Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12712), o.PackageName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12738), o.AppName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12756), AppConfig.AppStrings.gSHgUL6ItL(12772));
                // IsAllCompleted chooses between two fixed values for this entry:
                // gSHgUL6ItL(12854) when true and gSHgUL6ItL(12840) when false.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12808), o.IsAllCompleted ? AppConfig.AppStrings.gSHgUL6ItL(12854) : AppConfig.AppStrings.gSHgUL6ItL(12840));
                List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                dictionaryLists.Add(dictionary);
                string json = BuildResultJson(true, dictionaryLists);
                object[] args = new object[] { json };
                ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(12866), args);
            }
        }

        /// <summary>
        /// 手机卸载开始前发的具体信息（本插件调用）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnUninstallTaskReported(object e, UninstallTaskArgs o)
        {
            // The test is the reverse of OnUninstallTaskFinished: the message is built and sent
            // only when AtOazRc7mT(132) returns false.
            if (AppConfig.AppStrings.AtOazRc7mT(132)) {}
            else
            {
                Logger.Logger.GetLogger(this).Debug(AppConfig.AppStrings.gSHgUL6ItL(12938) + o.PackageName);
                Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12956), o.PackageName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(12982), o.AppName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13000), AppConfig.AppStrings.gSHgUL6ItL(13016));
                // The same IsAllCompleted choice applies as in OnUninstallTaskFinished, using its
                // own pair of fixed values.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13050), o.IsAllCompleted ? AppConfig.AppStrings.gSHgUL6ItL(13096) : AppConfig.AppStrings.gSHgUL6ItL(13082));
                List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                dictionaryLists.Add(dictionary);
                string json = BuildResultJson(true, dictionaryLists);
                object[] args = new object[] { json };
                ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(13108), args);
            }
        }

        /// <summary>
        /// 手机卸载过程发的具体信息（本插件调用）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnUninstallStatusChanged(object e, UninstallTaskArgs o)
        {
            // The check is positive here and has no else branch. When AtOazRc7mT(136) is false the
            // method does nothing, and no Debug line is logged either way.
            if (AppConfig.AppStrings.AtOazRc7mT(136))
            {
                string packageName = o.PackageName;
                Uninstaller.TaskStatus status = o.TaskStatus;
                Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13180), packageName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13206), o.AppName);
                // The two remaining values are fixed strings. Only the package name and app name
                // come from the event.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13224), AppConfig.AppStrings.gSHgUL6ItL(13240));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13268), AppConfig.AppStrings.gSHgUL6ItL(13300));
                List<Dictionary<string, string>> dictionaryLists = new List<Dictionary<string, string>> {};
                dictionaryLists.Add(dictionary);
                string json = BuildResultJson(true, dictionaryLists);
                object[] args = new object[] { json };
                ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(13314), args);
            }
        }

        /// <summary>
        /// 连接移动设备
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        internal void OnMobileConnected(object e, MobileArgs o)
        {
            // The context object carries this instance and the event args to the pooled thread,
            // which runs context.CheckMobileConnected after this method returns.
            VelrinixMainBLL.MobileConnectContext context = new VelrinixMainBLL.MobileConnectContext();
            context.bll = this;
            context.e = o;
            // phoneNumber is a field of this class. A non-empty value overrides the number in the
            // event's MobileInfo before the device is reported. A null or empty value leaves
            // MobileInfo unchanged.
            string text = phoneNumber;
            if (!string.IsNullOrEmpty(text))
            {
                context.e.MobileInfo.SetPhoneNumber(text);
            }
            // The logger is looked up by a string name here, while the other handlers look it up
            // by this instance.
            Logger.Logger.GetLogger(AppConfig.AppStrings.gSHgUL6ItL(13386)).Debug(AppConfig.AppStrings.gSHgUL6ItL(13394) + context.e.MobileInfo.ModelId);
            // Device info is reported synchronously before the background work is queued, so
            // listeners see the device before anything CheckMobileConnected produces.
            ReportMobileInfo(context.e.MobileInfo);
            ThreadPool.QueueUserWorkItem(new WaitCallback(context.CheckMobileConnected));
        }

        /// <summary>
        /// Builds one flat dictionary describing the device and sends it through ApplyMethod.
        /// OnMobileConnected calls it with the event's info, and CheckMobileConnected calls it with
        /// velrinixClient.CurMobileInfo.
        /// </summary>
        private void ReportMobileInfo(MobileUtil2.VelrinixMobileInfo mobile)
        {
            // The flag is tested before the null check. A null mobile is then silently ignored and
            // nothing is sent.
            if (!AppConfig.AppStrings.AtOazRc7mT(140))
            {
                return;
            }
            if (mobile != null)
            {
                // text stays empty until it receives the JSON just before sending.
                string text = string.Empty;
                Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13444), AppConfig.AppStrings.gSHgUL6ItL(13468));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13480), AppConfig.AppStrings.gSHgUL6ItL(13504));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13518), mobile.ModelId);
                // The OS type and version are joined with a fixed separator into one value. The
                // iPhone branch also adds OsVersion as a separate entry.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13536), mobile.OsType.ToString() + AppConfig.AppStrings.gSHgUL6ItL(13552) + mobile.OsVersion);
                // Only IPHONE and ANDROIDMOBILE receive extra entries. Any other OsTypes value
                // goes straight to the shared entries below.
                if (mobile.OsType == MobileUtil2.VelrinixMobileInfo.OsTypes.IPHONE)
                {
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13558), mobile.ActivationState);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13592), mobile.Color);
                    // formatSize takes the size as a string, so each numeric capacity is converted
                    // with ToString first.
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13606), Tools.CommonHelper.formatSize(mobile.SystemTotalCapacity.ToString()));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13648), Tools.CommonHelper.formatSize(mobile.SystemAvailableCapacity.ToString()));
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13698), mobile.DeviceName);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13722), mobile.FirmwareVersion);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13756), mobile.ModelType);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13778), mobile.UUID);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13790), mobile.SerialNumber);
                    // The boolean is lowercased, so it is sent as true or false rather than True
                    // or False.
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13798), mobile.IsJailbreak.ToString().ToLower());
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13824), mobile.OsVersion);
                    dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13846), mobile.Storage);
                    // When there is no battery object, an entry is still added with an empty value
                    // instead of being left out.
                    if (mobile.IphoneBattery != null)
                    {
                        // The battery level is followed by a fixed suffix string.
                        dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13864), mobile.IphoneBattery.Level.ToString() + AppConfig.AppStrings.gSHgUL6ItL(13878));
                    }
                    else
                    {
                        dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13884), "");
                    }
                }
                else if (mobile.OsType == MobileUtil2.VelrinixMobileInfo.OsTypes.ANDROIDMOBILE)
                {
                    if (mobile.BatteryInfo != null)
                    {
                        // The Android branch adds only a battery entry, built the same way as the
                        // iPhone one: the level plus a fixed suffix, or an empty value when
                        // BatteryInfo is null.
                        dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13898), mobile.BatteryInfo.Level.ToString() + AppConfig.AppStrings.gSHgUL6ItL(13912));
                    }
                    else
                    {
                        dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13918), "");
                    }
                }
                // Available and total memory are formatted and joined with a separator into one
                // value. The same pair is sent again as two separate entries further down. Entries
                // from the OS branch and from this shared part share one dictionary, so a key
                // collision between them would make Add throw and skip the send.
                string memoryAvailableSize = Tools.CommonHelper.formatSize(mobile.MemoryAvailableSize.ToString());
                string memoryTotalSize = Tools.CommonHelper.formatSize(mobile.MemoryTotalSize.ToString());
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13932), memoryAvailableSize + AppConfig.AppStrings.gSHgUL6ItL(13948) + memoryTotalSize);
                // The two locals are reused for the SD card pair, which follows the same pattern:
                // one combined value, then two separate entries.
                memoryAvailableSize = Tools.CommonHelper.formatSize(mobile.SdAvailableSize.ToString());
                memoryTotalSize = Tools.CommonHelper.formatSize(mobile.SdTotalSize.ToString());
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13954), memoryAvailableSize + AppConfig.AppStrings.gSHgUL6ItL(13974) + memoryTotalSize);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(13980), mobile.ModelName);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14006), Tools.CommonHelper.formatSize(mobile.MemoryAvailableSize.ToString()));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14034), Tools.CommonHelper.formatSize(mobile.MemoryTotalSize.ToString()));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14060), Tools.CommonHelper.formatSize(mobile.SdAvailableSize.ToString()));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14092), Tools.CommonHelper.formatSize(mobile.SdTotalSize.ToString()));
                // These keys are always sent with empty values. This method fills nothing in for
                // them.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14122), "");
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14162), "");
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14200), "");
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14224), "");
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14250), "");
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14268), mobile.Imei);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14280), mobile.Imsi);
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14292), "");
                // The dictionary goes to BuildResultJson directly, not inside a list as in the
                // task and uninstall handlers.
                text = BuildResultJson(true, dictionary);
                object[] args = new object[] { text };
                ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(14320), args);
            }
        }

        /// <summary>
        /// 移动设备断开
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        internal void OnMobileDisconnected(object e, MobileArgs o)
        {
            // Inverted gate: the disconnect message is sent only when AtOazRc7mT(144) is false;
            // otherwise disconnect handling, including the queued StopPlayMobilePicture work, is
            // skipped entirely.
            if (AppConfig.AppStrings.AtOazRc7mT(144)) {}
            else
            {
                // The context is filled in now but is used only by the pooled
                // StopPlayMobilePicture call that is queued after sending.
                VelrinixMainBLL.MobileDisconnectContext context = new VelrinixMainBLL.MobileDisconnectContext();
                context.bll = this;
                context.e = o;
                // text starts empty and is replaced by the JSON before sending.
                string text = string.Empty;
                Dictionary<string, string> dictionary = new Dictionary<string, string> {};
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14370), AppConfig.AppStrings.gSHgUL6ItL(14394));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14408), AppConfig.AppStrings.gSHgUL6ItL(14432));
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14450), "");
                // This value is a fixed literal rather than a gSHgUL6ItL lookup, unlike the other
                // values here.
                dictionary.Add(AppConfig.AppStrings.gSHgUL6ItL(14468), "3");
                text = BuildResultJson(true, dictionary);
                object[] args = new object[] { text };
                ApplyMethod(AppConfig.AppStrings.gSHgUL6ItL(14498), args);
                // Cleanup in context.StopPlayMobilePicture runs on the thread pool after the
                // disconnect message has been sent.
                ThreadPool.QueueUserWorkItem(new WaitCallback(context.StopPlayMobilePicture));
            }
        }

        /// <summary>
        /// 检查手机是否连通
        /// </summary>
        public void CheckMobileConnected()
        {
            // Reads the client's current device instead of any event argument, so the result
            // reflects whatever device velrinixClient holds when this runs.
            MobileUtil2.VelrinixMobileInfo mobile = velrinixClient.CurMobileInfo;
            // Nothing happens for a missing device, or for any Connectstatu other than CONNECTED.
            if (mobile != null && mobile.Connectstatu.Equals(MobileUtil2.VelrinixMobileInfo.ConnectStatus.CONNECTED))
            {
                    try
                    {
                        // This is the same ReportMobileInfo path OnMobileConnected uses, so the
                        // AtOazRc7mT(140) check and the null check apply here as well.
                        ReportMobileInfo(mobile);
                        // GetMobileInfo2 runs only after ReportMobileInfo returns normally. If
                        // reporting throws, this call is skipped.
                        GetMobileInfo2(AppConfig.AppStrings.gSHgUL6ItL(14550));
                    }
                    catch (Exception exp)
                    {
                        // Every exception is caught and logged at Error level, so a failure here
                        // does not propagate out of this method to its caller.
                        Logger.Logger.GetLogger(this).Error(AppConfig.AppStrings.gSHgUL6ItL(14602), exp);
                    }
            }
        }

    }
}
