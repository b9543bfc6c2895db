/*
 * Coordinates installing a phone-support module one job at a time. Initialize creates a single
 * instance, and the _isWork flag blocks a second StartDownLoadAndInstall until a failed download,
 * a finished install or StopDownLoadAndInstall clears it. When an installer arrives through
 * OnInstallDriver, it runs asynchronously with _listener. The private callbacks, whose signatures
 * match the ModuleInstallListener delegates, republish each step as the public events, passing the
 * stored _type in place of the module name.
 */
using System;
using System.Collections.Generic;
using DynaimicInterface;
using MobileManagerUtil;
using Tools;

namespace WelraLix
{
    /// <summary>
    /// 模块管理器
    /// </summary>
    public class ModuleManager
    {
        private static ModuleManager _instance;
        private ModuleType _type;
        private ModuleInstallListener _listener;
        private bool _isWork;
        /// <summary>
        /// Set only when OnInstallDriver runs; StopDownLoadAndInstall skips the cancel while it is null.
        /// </summary>
        private InstallDriverEventArgs _args;

        public OnStartEventHandler OnDownloadStartEvent;//模块开始下载时触发的事件
        public OnStartEventHandler OnInstallStartEvent;//模块开始安装时触发的事件
        public OnFinishEventHandler OnDownloadFinishEvent;//模块下载完成时触发的事件
        public OnFinishEventHandler OnInstallFinishedEvent;//模块安装完成时触发的事件
        public OnDownloadProgressEventHandler OnDownloadProgressEvent;//模块下载过程中触发的事件

        private static IMobileManager _iMobileManager;

        /// <summary>
        /// Creates the singleton on the first call and keeps that call's IMobileManager; on later
        /// calls the argument is ignored and the existing instance is returned.
        /// </summary>
        internal static ModuleManager Initialize(IMobileManager iMobileManager)
        {
            if (_instance == null)
            {
                _iMobileManager = iMobileManager;
                _instance = new ModuleManager();
            }
            return _instance;            
        }

        /// <summary>
        /// 获取支持的模块列表
        /// </summary>
        /// <returns></returns>
        public List<ModuleType> GetMoDuleSupportList()
        {
            // ANDROID is always listed; IPHONE is added only when the iPhone manager's CheckRun
            // returns 0.
            List<ModuleType> typeList = new List<ModuleType>();
            typeList.Add(ModuleType.ANDROID);//安卓模块
            if (DynamicFactory.IphoneManagerObj.CheckRun() == 0)
            {
                typeList.Add(ModuleType.IPHONE);//iPhone模块
            }
            return typeList;
        }

        /// <summary>
        /// 开始下载并安装模块
        /// </summary>
        /// <param name="type"></param>
        public void StartDownLoadAndInstall(ModuleType type)
        {
            // While a job is marked as running, this call does nothing and raises no event.
            if (_isWork)
            {
                return;
            }
            // ANDROID requests return here without starting anything and leave _isWork false. Any
            // other type sets _isWork, but only IPHONE records _type and starts the iPhone
            // install; for the other types the flag stays set until StopDownLoadAndInstall clears
            // it.
            if (type != ModuleType.ANDROID)
            {
                _isWork = true;
                if (type == ModuleType.IPHONE)
                {
                    this._type = ModuleType.IPHONE;
                    DynaimicInterface.DynamicFactory.IphoneManagerObj.install_iphone();                   
                }
            }
        }

        /// <summary>
        /// 停止安装模块
        /// </summary>
        public void StopDownLoadAndInstall()
        {
            if (_isWork)
            {
                // Clearing the flag lets a later StartDownLoadAndInstall proceed; when no job is
                // marked as running this method does nothing.
                _isWork = false;
                if (_args != null)
                {
                    _args.Installer.cancel();
                }
            }
        }

        //实现方法
        private void OnInstallDriver(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException unless e is an InstallDriverEventArgs; keeping
            // the args lets StopDownLoadAndInstall cancel this installer, and installAsyn reports
            // back through _listener.
            _args = (InstallDriverEventArgs)e;
            _args.Installer.installAsyn(_listener);
        }

        #region 回调方法

        /// <summary>
        /// The name argument is ignored; subscribers receive the _type stored by
        /// StartDownLoadAndInstall instead.
        /// </summary>
        private void OnDownloadStart(string name)
        {
            if (OnDownloadStartEvent != null)
            {
                OnDownloadStartEvent(this._type);
            }
        }

        private void OnDownloadFinish(string name, bool isSuccess)
        {
            // Only a failed download ends the job; after a successful download _isWork stays true
            // until OnInstallFinished.
            if (!isSuccess)
            {
                _isWork = false;
            }
            if (OnDownloadFinishEvent != null)
            {
                OnDownloadFinishEvent(this._type, isSuccess);
            }
        }

        private void OnDownloadProgress(string name, long finished, long total)
        {
            if (OnDownloadProgressEvent != null)
            {
                OnDownloadProgressEvent(this._type, finished, total);
            }
        }

        private void OnInstallStart(string name)
        {
            if (OnInstallStartEvent != null)
            {
                OnInstallStartEvent(this._type);
            }
        }

        private void OnInstallFinished(string name, bool isSuccess)
        {
            // Any install result, success or failure, ends the job and allows the next
            // StartDownLoadAndInstall.
            _isWork = false;
            if (OnInstallFinishedEvent != null)
            {
                OnInstallFinishedEvent(this._type, isSuccess);
            }
        }

        #endregion

        ///////////内部类及委托///////////

        /// <summary>
        /// 模块类型
        /// </summary>
        public enum ModuleType
        {
            /// <summary>
            /// Of these values, GetMoDuleSupportList returns only ANDROID and IPHONE, and
            /// StartDownLoadAndInstall starts work only for IPHONE.
            /// </summary>
            ANDROID,
            IPHONE,
            SYMBIANM,
            WIN,
            HigherIPHONE,
            LOWERIPHONE,
        }

        /// <summary>
        /// 开始安装和下载
        /// </summary>
        /// <param name="type"></param>
        public delegate void OnStartEventHandler(ModuleType type);

        /// <summary>
        /// 安装和下载完成
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isSuccess"></param>
        public delegate void OnFinishEventHandler(ModuleType type, bool isSuccess);

        /// <summary>
        /// 下载中的进度事件
        /// </summary>
        /// <param name="type"></param>
        /// <param name="finished"></param>
        /// <param name="total"></param>
        public delegate void OnDownloadProgressEventHandler(ModuleType type, long finished, long total);
    }
}
