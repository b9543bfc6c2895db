namespace NewAndroidConnection
{
    // 设备类型，插入前还不能确定设备类型

    public struct DeviceInfo
    {
        /// <summary>
        /// This is a struct, so copies share this client reference but not the fields, and a
        /// default value leaves UsbClient null and UsbId null.
        /// </summary>
        public USB.USBClient UsbClient;
        /// <summary>
        /// Identifies the plugged-in USB device before its device type can be known.
        /// </summary>
        public string UsbId;
    }

    /// <summary>
    /// 获取手机信息的各种可能结果
    /// </summary>
    public enum GettingMobileInfoResult
    {
        /// <summary>
        /// 获取手机信息成功
        /// </summary>
        SUCCESSFUL,
        /// <summary>
        /// 手机 ID 获取失败
        /// </summary>
        FAILED,
        /// <summary>
        /// 获取手机信息操作超时
        /// </summary>
        TIMEOUT,
    }

    /// <summary>
    /// 安装 USB 驱动的各种可能结果
    /// </summary>
    public enum InstallingUsbDriverResult
    {
        /// <summary>
        /// 安装 USB 驱动成功
        /// </summary>
        SUCCESSFUL,
        /// <summary>
        /// 安装 USB 驱动失败
        /// </summary>
        FAILED,
        /// <summary>
        /// 安装 USB 驱动操作超时
        /// </summary>
        TIMEOUT,
    }

    /// <summary>
    /// 安装 ADB 驱动的各种结果
    /// </summary>
    public enum InstallingAdbDriverResult
    {
        /// <summary>
        /// 安装 ADB 驱动成功
        /// </summary>
        SUCCESSFUL,
        /// <summary>
        /// 安装 ADB 驱动失败
        /// </summary>
        FAILED,
        /// <summary>
        /// 安装 ADB 驱动操作超时
        /// </summary>
        TIMEOUT,
    }

    /// <summary>
    /// 手机连接器的各种可能结果
    /// </summary>
    public enum MobileConnectorResult
    {
        /// <summary>
        /// 连接手机成功
        /// </summary>
        SUCCESSFUL,
        /// <summary>
        /// 连接手机失败
        /// </summary>
        FAILED,
        /// <summary>
        /// 连接手机超时
        /// </summary>
        TIMEOUT,
    }

    /// <summary>
    /// Unlike the result enums above, this one has no SUCCESSFUL or TIMEOUT value; ONLINE is the
    /// only state in which the device can be used.
    /// </summary>
    public enum AdbDeviceStatusResult
    {
        /// <summary>
        /// Usually means the user has not yet confirmed USB debugging on the phone, which is the
        /// case NotifyUserOpenUsbDebug asks the user to handle.
        /// </summary>
        UNAUTHORIZED,
        OFFLINE,
        ONLINE,
        ERROR
    }
}
