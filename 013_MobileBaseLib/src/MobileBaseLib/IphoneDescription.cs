using System;

namespace MobileBaseLib
{
    /// <summary>
    /// iphone 手机描述信息
    /// </summary>
    public class IphoneDescription : PhoneDescription
    {
        /// <summary>
        /// 容量大小 单位：MB，大约值，直接除1048576(1024*1024)即可
        /// </summary>
        public long SystemTotalCapacity;

        /// <summary>
        /// 可用空间，单位：MB
        /// </summary>
        public long SystemAvailableCapacity;

        /// <summary> 
        /// 颜色
        /// </summary>
        public String Color;

        /// <summary> 
        /// 设备名
        /// </summary>
        public String DeviceName;

        /// <summary> 
        /// 固件版本 如：4.1
        /// </summary>
        public String FirmwareVersion;

        /// <summary>
        /// 型号，如：iPhone4GS
        /// </summary>
        public String ModelType;

        /// <summary>
        /// 手机唯一标识符
        /// </summary>
        public string UUID;

        /// <summary>
        /// 序列号值
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// 是否越狱
        /// </summary>
        public bool IsJailbreak;

        /// <summary>
        /// 已激活
        /// </summary>
        public bool ActivationState;

        /// <summary>
        /// 内存大小
        /// </summary>
        public string Storage;

        /// <summary>
        /// 型号唯一标识
        /// </summary>
        public string ModelNumber;

        /// <summary>
        /// 区域信息
        /// </summary>
        public string RegionInfo;
    }
}
