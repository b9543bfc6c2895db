using System;

namespace NewAndroidConnection
{
    /// <summary>
    /// Android 手机连接器
    /// 
    /// 功能类似 PhoneInfoOperator,
    /// 作用是自动完成手机的各种连接动作
    /// 一旦手机成功连接到 PC，上层应用程序就可以通过 GetMacId 方法获取 macId
    /// 
    /// ###        ###        ###        ###
    /// 
    /// 使用方法：
    /// 1、首先监听必要的事件
    /// 2、按下手机开机键，开启设备
    /// 3、当检测到 Usb 设备插入时，调用 NotifyUsbDevicePlugIn
    /// 4、NotifyUserOpenUsbDebug 有可能被触发，如果触发了需要用户在手机上进行确认
    /// 
    /// 通过 StateChanged 事件来了解整个过程的状态变化
    /// 
    /// ###        ###        ###        ###
    /// 
    /// 异常处理：
    /// 
    /// 假如插入 USB 线后手机一直没有反应，没有通知確認開啟 USB 除錯，请尝试如下方法：
    /// 1、重新启动手机
    /// 2、重新插拔 USB 线
    /// 3、重新安装 USB 驱动
    /// 4、重新安装 ADB 驱动
    /// </summary>
    public interface IAndroidConnecttion
    {
        //
        // 这些方法需要在你的代码中实现/覆盖，用于做进一步业务处理
        //

        /// <summary>
        /// 通知用户开启 USB 调试
        /// </summary>
        event EventHandler<MobileConnectionArgs> NotifyUserOpenUsbDebug;
        /// <summary>
        /// 通知连接已经运行结束
        /// </summary>
        event EventHandler<ConnectingDoneArgs> ConnectingDone;
        /// <summary>
        /// 状态提示
        /// </summary>
        event EventHandler<AndroidConnectionStateArgs> StateChanged;


        //
        // 这些方法是在业务开始和结束时调用，用于提示给用户
        //

        event EventHandler<InstallingUsbDriverArgs> BeginInstallingUsbDriver;
        /// <summary>
        /// Each Begin event has a matching End event with the same argument type, so a handler can
        /// pair the start and finish of one driver install and show its outcome.
        /// </summary>
        event EventHandler<InstallingUsbDriverArgs> EndInstallingUsbDriver;
        /// <summary>
        /// ADB driver installs are reported apart from USB driver installs, so the user can see
        /// which of the two steps stopped the connection.
        /// </summary>
        event EventHandler<InstallingAdbDriverArgs> BeginInstallingAdbDriver;
        event EventHandler<InstallingAdbDriverArgs> EndInstallingAdbDriver;
        /// <summary>
        /// Getting mobile info is the last step of connecting; its End event carries a
        /// GettingMobileInfoResult that separates a failure from a timeout.
        /// </summary>
        event EventHandler<GettingMobileInfoArgs> BeginGettingMobileInfo;
        event EventHandler<GettingMobileInfoArgs> EndGettingMobileInfo;


        //
        // 这些方法，当出现异常时被调用，用于提示用户如何处理
        //

        /// <summary>
        /// 未发现 Usb 设备插入，无法获取手机连接信息
        /// 
        /// 请检测 USB 线是否连接手机。有时 PC 会闪显示 USB 设备插入消息但有立即中断。
        /// 这是手机应用兼容性问题，可以尝试拔插一次 USB 线。
        /// </summary>
        event EventHandler<MobileConnectionArgs> UsbDeviceNotFound;


        //
        // 这些方法由连接管理器调用，当有事件发生时会调用，并通过调用上面的方法通知到用户/显示给用户
        //
        // 注意，这些方法是公开接口，用于 PC Protal 内部模块调用 AndroidMobileConnection 模块
        // 目前没有有用途，除非以后需要独立更新 AndroidMobileConnection 模块
        //

        /// <summary>
        /// 检测到手机插入
        /// </summary>
        /// <param name="deviceInfo"></param>
        void NotifyUsbDevicePlugIn(DeviceInfo deviceInfo);
        /// <summary>
        /// 通知手机已经开启了 USB 调试功能，请求继续连接
        /// </summary>
        void NotifyUserSureUsbDebugOpen();
        /// <summary>
        /// 重新安装 Usb 驱动
        /// </summary>
        void ReInstallUsbDriver();
        /// <summary>
        /// 重新安装 Adb 驱动
        /// </summary>
        void ReInstallAdbDriver();
        /// <summary>
        /// 重新启动 adb 服务
        /// </summary>
        bool ReStartAdbServer();
        /// <summary>
        /// 清除做过的设置
        /// </summary>
        void Clean();

        /// <summary>
        /// Reports the ADB state of the phone as an AdbDeviceStatusResult, which is separate from
        /// the USB plug-in notice; a phone can be plugged in yet still be UNAUTHORIZED or OFFLINE.
        /// </summary>
        event EventHandler<AdbDeviceStatusArgs> AdbDeviceStatus;
    }
}
