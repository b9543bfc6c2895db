/*
 * Shared declarations for the client. They include callback delegates for version checks and HTTP
 * gets, a channel interface that sends dictionary messages, and an install-location enum. The flag
 * enums mirror the event and flag constants of the Windows shell's SHChangeNotify call.
 */
using System;
using System.Collections.Generic;

namespace ClientUtils
{
    public delegate void GetNewVersionHandler(VersionInfo versionInfo, bool isForceup);

    public delegate void BeginHttpGetHandler(string url, Action<object, string> info);

    public interface IProcChannel
    {
        void SendMessage(Dictionary<String, Object> message);
    }

    /// <summary>
    /// 安装应用到手机内存或SD卡的枚举类型
    /// </summary>
    public enum InstallType
    { 
        /// <summary>
        /// 自动识别
        /// </summary>
        Auto,
        /// <summary>
        /// 安装到手机内存
        /// </summary>
        Memory,
        /// <summary>
        /// 安装到SD卡
        /// </summary>
        SDCard
    }

    /// <summary>
    /// The values are bit masks that can be OR-ed together; SHCNE_ALLEVENTS sets every bit below
    /// the sign bit, so it covers each listed event.
    /// </summary>
    [Flags]
    public enum HChangeNotifyEventID
    {
        SHCNE_ALLEVENTS = 0x7FFFFFFF,
        SHCNE_ASSOCCHANGED = 0x08000000,
        SHCNE_ATTRIBUTES = 0x00000800,
        SHCNE_CREATE = 0x00000002,
        SHCNE_DELETE = 0x00000004,
        SHCNE_DRIVEADD = 0x00000100,
        SHCNE_DRIVEADDGUI = 0x00010000,
        SHCNE_DRIVEREMOVED = 0x00000080,
        SHCNE_EXTENDED_EVENT = 0x04000000,
        SHCNE_FREESPACE = 0x00040000,
        SHCNE_MEDIAINSERTED = 0x00000020,
        SHCNE_MEDIAREMOVED = 0x00000040,
        SHCNE_MKDIR = 0x00000008,
        SHCNE_NETSHARE = 0x00000200,
        SHCNE_NETUNSHARE = 0x00000400,
        SHCNE_RENAMEFOLDER = 0x00020000,
        SHCNE_RENAMEITEM = 0x00000001,
        SHCNE_RMDIR = 0x00000010,
        SHCNE_SERVERDISCONNECT = 0x00004000,
        SHCNE_UPDATEDIR = 0x00001000,
        SHCNE_UPDATEIMAGE = 0x00008000,
    }
    /// <summary>
    /// Values up to 0x0006 are alternative codes for how the item arguments are read rather than
    /// independent bits; SHCNF_FLUSH and SHCNF_FLUSHNOWAIT are bits OR-ed onto one of them.
    /// </summary>
    [Flags]
    public enum HChangeNotifyFlags
    {
        SHCNF_DWORD = 0x0003,
        SHCNF_IDLIST = 0x0000,
        SHCNF_PATHA = 0x0001,
        SHCNF_PATHW = 0x0005,
        SHCNF_PRINTERA = 0x0002,
        SHCNF_PRINTERW = 0x0006,

        SHCNF_FLUSH = 0x1000,
        SHCNF_FLUSHNOWAIT = 0x2000
    }

    //软键盘类型
    enum KeyBoardType
    {
        /// <summary>
        /// None is 0, so TabTip and HotVirtualKeyboard take 1 and 2 by declaration order.
        /// </summary>
        None = 0,
        TabTip,
        HotVirtualKeyboard
    }
}
