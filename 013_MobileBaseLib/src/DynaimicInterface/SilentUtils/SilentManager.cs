using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace DynaimicInterface.SilentUtils {
    /// <summary>
    /// 静默任务交给任务管理器的静默队列：下载完成后，非仅下载的任务由它的安装器安装
    /// （安装器随任务管理器的 SetMobile/StartInstaller 取得手机、启动）。
    /// </summary>
    public class SilentManager : ISilentManager {
        static readonly object sInstanceLock = new object();
        static SilentManager sInstance;

        public static SilentManager GetInstance() {
            if (sInstance == null) {
                lock (sInstanceLock) {
                    if (sInstance == null) {
                        sInstance = new SilentManager();
                    }
                }
            }
            return sInstance;
        }

        SilentManager() {
        }

        public void Init(ClientTypeMode clientTypeMode) {
            Logger.Logger.GetLogger(this).Info("静默安装初始化：" + clientTypeMode);
        }

        public void AddSilentTask(List<ISilentTask> tasks) {
            List<NewTask> newTasks = new List<NewTask>();
            foreach (ISilentTask silent in tasks) {
                NewTask task = new NewTask(silent.ID, silent.MD5, silent.URL, silent.FilePath, true, NewTask.DownloadTaskType.Tasking);
                task.Silent = silent;
                newTasks.Add(task);
            }
            DynamicFactory.TaskManager().AddSilentTask(newTasks);
        }

        public void ClearSilentTaskList() {
            DynamicFactory.TaskManager().ClearAllSilentTask();
        }

        /// <summary>
        /// 手机由任务管理器交给安装器，这里无需再设
        /// </summary>
        public void Start(IMobile mobile) {
        }

        public void Stop() {
        }

        public void SetInstalledString(string installedString) {
        }
    }
}
