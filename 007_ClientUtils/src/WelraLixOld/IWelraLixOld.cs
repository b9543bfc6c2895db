using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ClientUtils;
using MobileBaseLib;
using MobileUtil2;
using UserLogin;

namespace WelraLixOld
{
    #region 事件与代理
    /// <summary>
    /// 代理，用于界面连接目标手机执行长时间任务时弹出此窗口
    /// </summary>
    public delegate void ShowConnectionWizard(Form MainForm, bool is_show);
    /// <summary>
    /// 登录结束事件
    /// </summary>
    /// <param name="error">登录失败的错误字符串，为null表示登录成功</param>
    /// <param name="info"></param>
    public delegate void EndLogin(object error, LoginInfo info);
    /// <summary>
    /// 退出登录结束事件
    /// </summary>
    /// <param name="error">退出登录失败的错误字符串，为null表示退出登录</param>
    /// <param name="info"></param>
    public delegate void EndLogout(object error);
    /// <summary>
    /// 手机增加或者丢失的状态改变时触发的事件
    /// </summary>
    /// <param name="sender">触发事件的对象</param>
    /// <param name="velrinixMobileInfo">当前增加或者丢失的手机信息</param>
    public delegate void OnMobileStatusChangeEventHandler(object sender, VelrinixMobileInfo velrinixMobileInfo);
    /// <summary>
    /// 连接手机服务器失败
    /// </summary>
    public delegate void DatabaseConnectFailed();
    /// <summary>
    /// 有数据库管理权限的账户登录时才触发
    /// 今日成功连接手机数量改变,包括移动设备Client连接，手机连接，手机丢失
    /// 重新登录时会触发。所以界面响应该事件要加循环保护
    /// </summary>
    /// <param name="count">今日成功连接手机数量</param>
    public delegate void OnTodayInstalledMobileCountChangedEvenHandler(int count);
    /// <summary>
    /// 开始读取已安装应用列表
    /// </summary>
    /// <param name="error">错误信息</param>
    /// <param name="apps">已安装应用列表</param>
    public delegate void EndGetAppList(object error, List<AppInfo> apps);
    /// <summary>
    /// 备份和恢复的状态通知事件,返回当前状态
    /// </summary>
    /// <param name="status">当前状态，可以是正在创建服务端或者创建完成</param>
    public delegate void OnBackupRestoreChannelStatusChangeEventHandler(BackupRestoreChannelStatus status);
    /// <summary>
    /// 备份和恢复进度通知事件
    /// </summary>
    /// <param name="type">备份或者恢复的功能类型</param>
    /// <param name="Already">已经处理的数量</param>
    /// <param name="Total">总数</param>
    /// <param name="Description">处理说明</param>
    public delegate void OnBackupRestoreProgressEventHandler(BackupRestoreType type, long Already, long Total, string Description);
    /// <summary>
    /// 单项备份和恢复任务完成事件通知
    /// </summary>
    /// <param name="type">备份或者恢复的功能类型</param>
    /// <param name="bkApplist">应用列表</param>
    public delegate void OnBackupRestoreCompletedEventHandler(BackupRestoreType type, List<AppInfo> bkApplist);
    /// <summary>
    /// 应用 下载速度通知事件
    /// </summary>
    /// <param name="DownloadedLength">已经下载的长度</param>
    /// <param name="DownloadSpeed">下载速度</param>
    public delegate void OnAppDownloadSpeedsEventHandler(double DownloadedLength, double DownloadSpeed);
    /// <summary>
    /// 应用 下载方式安装 状态变化通知事件
    /// </summary>
    /// <param name="appList">带有变化状态的App</param>
    public delegate void OnAppDownloadInstallStatusChangedEventHandler(List<AppInfo> appList);
    /// <summary>
    /// 应用 下载方式安装 之后或异常 剩余数量变化通知事件，移动设备client进程会不断调用该函数，接收的机制不一样；客户端需要跨线程；Windows前台进程需要同一个线程获取消息
    /// </summary>
    /// <param name="count">剩余数量</param>
    public delegate void OnAppDownloadInstallCountChangedEventHandler(long count);
    /// <summary>
    /// 安装组件移动设备数据状态产生变化,组件Client执行新连接之后之后失去都会触发。每发生一个变化触发一次，不是最后完成只触发一次
    /// </summary>
    public delegate void OnComponentDownloadProgressEventHandler(ComponentType type, long finished, long total);
    /// <summary>
    /// 安装组件移动设备数据状态产生变化，异常失败触发，失败都会在下载进度事件之前
    /// </summary>
    public delegate void OnComponentDownloadFailEventHandler(ComponentType type);
    /// <summary>
    /// 安装组件移动设备数据状态产生变化，执行PC组件安装程序时触发,该PC组件系统底层支撑，故也存在异常失败。建议：触发1小时后用户还没有得到通知则需要提示异常
    /// </summary>
    public delegate void OnComponentInstallStartEventHandler(ComponentType type);
    /// <summary>
    /// 安装组件移动设备数据状态产生变化，成功下载安装完成触发，Control也肯能失败。要么成功要么得到相应失败事件
    /// </summary>
    public delegate void OnComponentInstallFinishedEventHandler(ComponentType type);
    #endregion

    #region 类型
    /// <summary>
    /// Values are passed as a list to BackupAndRestore. Progress and completion events report which
    /// item they are about. The three RESTORE_CONTACT values differ in how they treat existing
    /// contacts.
    /// </summary>
    public enum BackupRestoreType
    {
        BACK_CONTACT,
        BACK_SMS,
        BACK_CALLLOG,
        RESTORE_CONTACT_CLEAR_COVER,
        RESTORE_CONTACT_APPEND,
        RESTORE_CONTACT_COVER,
        RESTORE_SMS,
        RESTORE_CALLLOG,
        GET_INSTALLED_APPS,
        /// <summary>
        /// Used only to force an exit when something goes wrong. The UI should ignore it.
        /// </summary>
        IAMHAPPY    //异常情况强行退出使用，界面不需要处理
    }
    public enum BackupRestoreChannelStatus
    {
        Creating,
        Created
    }
    //移动设备类型
    public enum ComponentType
    {
        /// <summary>
        /// Only ANDROID is supported. The other values are listed as not supported.
        /// </summary>
        ANDROID,    //android手机
        IPHONE,     //未支持
        SYMBIANM,   //未支持
        WIN         //未支持
    }
    /// <summary>
    /// Chosen per call by the List-based DownloadAndInstallApps overload.
    /// </summary>
    public enum DownloadInstallType
    {
        DeleteDownloadingApps,	//取消正在在下载的应用
        ReDownloadAndInstallApps,	//重新下载应用并安装
        ReDownloadApps,				//只是重新下载
        /// <summary>
        /// Apps that installed successfully are uninstalled first and then reinstalled.
        /// </summary>
        ReInstallApps,				//卸载已经安装成功的应用后重新安装
        CancelDownloadApps			//取消下载
    }
    #endregion



    /// <summary>
    /// Old device-management API. Its Begin* methods report failure synchronously through the out
    /// parameter and then finish through their callback. A null error means success.
    /// </summary>
    public interface IWelraLixOld
    {
        // 登录
        //error: null --success;error: !null -- 失败原因
        void BeginLogin(LoginParam loginParam, out object error, EndLogin endLogin);
        // 注销
        // error: null --success;error: !null -- 失败原因
        void BeginLogout(out object error, EndLogout endLogin);
        #region 移动设备
        /// <summary>
        /// 此按钮触发时记录当前手机基本信息
        /// </summary>
        VelrinixMobileInfo GetCruuentMobileInfo();
        /// <summary>
        /// 手机设备连接时触发
        /// </summary>
        event OnMobileStatusChangeEventHandler OnMobileAdd;
        /// <summary>
        /// 手机设备丢失时触发
        /// </summary>
        event OnMobileStatusChangeEventHandler OnMobileRemove;
        /// <summary>
        /// 获取移动设备当前截图内容，同步调用，存在调用耗时性能问题需要注意
        /// </summary>
        Image GetCurrentMobileScreen();
        /// <summary>
        /// 全屏打开视频，多个表示多个显示器上都显示
        /// 非全屏打开请使用界面画图相关控件
        /// </summary>
        void FullScreenPlayMobileScreen();
        /// <summary>
        /// Types are given as a list. Status, progress and completion are reported through the
        /// three events below, each tagged with the item type.
        /// </summary>
        void BackupAndRestore(List<BackupRestoreType> types);
        /// <summary>
        /// 备份和恢复的状态通知事件
        /// </summary>
        event OnBackupRestoreChannelStatusChangeEventHandler OnBackupRestoreChannelStatusChangeEvent;
        /// <summary>
        /// 备份和恢复之后的完成事件
        /// </summary>
        event OnBackupRestoreCompletedEventHandler OnBackupRestoreCompletedEvent;
        /// <summary>
        /// 备份和恢复的进度事件通知
        /// </summary>
        event OnBackupRestoreProgressEventHandler OnBackupRestoreProgressEvent;

        #region 应用导入
        /// <summary>
        /// 获取应用存储地址
        /// </summary>
        /// <returns>当前应用存储地址</returns>
        String GetAppSavePath();
        /// <summary>
        /// 设置应用存储地址
        /// </summary>
        /// <returns></returns>
        void SetAppSavePath(String path);
        /// <summary>
        /// 异步获取手机上已安装应用列表
        /// </summary>
        /// <param name="error">失败信息</param>
        /// <param name="endGegAppList">成功后响应事件，返回结果集</param>
        /// <returns>是否获取成功</returns>
        bool BeginGetAppListOffline(out object error, EndGetAppList endGegAppList);
        /// <summary>
        /// 批量下载离线应用安装本地每个手机上的所有支持的模板,和DownloadAndInstallApps(List<String> ids,DownloadInstallType type)  是同一个重载函数的区别参数类型
        /// </summary>
        /// <param name="ids">手机 和 对应操作模板 集合 对应关系例如：<"a00000374d19b20",List<"xxxx01">>  </param>
        void DownloadAndInstallApps(Dictionary<String, List<String>> ids);
        /// <summary>
        /// 批量下载离线应用安装本地每个手机上的所有支持的模板，和DownloadAndInstallApps(Dictionary<String, List<String>> ids)  是同一个重载函数的区别参数类型
        /// </summary>
        /// <param name="ids">手机 和 对应操作模板 集合 对应关系例如：<"a00000374d19b20",List<"xxxx01">>  </param>
        void DownloadAndInstallApps(List<String> ids, DownloadInstallType type);
        /// <summary>
        /// 当有下载流量速度时，以1秒为周期触发此事件
        /// </summary>
        event OnAppDownloadSpeedsEventHandler OnAppDownloadSpeedsEvent;
        /// <summary>
        /// 创建离线应用下载任务成功之后，它的安装状态某些值发生变化时触发此事件
        /// </summary>
        event OnAppDownloadInstallStatusChangedEventHandler OnAppDownloadInstallStatusChangedEvent;
        /// <summary>
        /// 创建离线应用下载任务成功之后，凡剩余任务数减少时触发此事件，任务失败时也会触发此事件
        /// </summary>
        event OnAppDownloadInstallCountChangedEventHandler OnAppDownloadInstallCountChangedEvent;
        /// <summary>
        /// 由数据库账户登录时，增加或者减少今日唯一设备连接数时触发,计数逻辑描述详细参考API文档
        /// </summary>
        event OnTodayInstalledMobileCountChangedEvenHandler OnTodayInstalledMobileCountChangedEven;
        #endregion

        #region 组件
        /// <summary>
        /// 获取组件安装包存储路径
        /// </summary>
        /// <returns>当前组件安装包存储路径</returns>
        String GetFirmwareSavePath();
        /// <summary>
        /// 设置组件安装包存储路径
        /// </summary>
        void SetFirmwareSavePath(String path);
        /// <summary>
        /// 指出当前设备中哪些需要下载安装的东西
        /// </summary>
        /// <returns>当前设备上需要下载和安装的东西</returns>
        List<ComponentType> GetSupportComponentList();
        /// <summary>
        /// 正式开始下载和安装，进度等状态通过事件通知，一般错误而退出通过事件通知，程序真正上的异常执行 StopDownloadInstallComponent
        /// </summary>
        void StartDownLoadAndInstallComponent(ComponentType type);
        /// <summary>
        /// 停止下载和安装
        /// </summary>
        void StopDownloadInstallComponent();
        /// <summary>
        /// 安装过程状态变化通知
        /// </summary>
        event OnComponentDownloadProgressEventHandler OnComponentDownloadProgressEvent;
        /// <summary>
        /// 安装过程状态变化通知
        /// </summary>
        event OnComponentDownloadFailEventHandler OnComponentDownloadFailEvent;
        /// <summary>
        /// 安装过程状态变化通知
        /// </summary>
        event OnComponentInstallStartEventHandler OnComponentInstallStartEvent;
        /// <summary>
        /// 安装过程状态变化通知
        /// </summary>
        event OnComponentInstallFinishedEventHandler OnComponentInstallFinishedEvent;
        #endregion
        #endregion
    }

}
