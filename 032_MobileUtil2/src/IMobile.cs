using System;
using AssistantDataProvider;
using MobileBaseLib;
using TcpTunnelLibrary;
using Tools;

namespace MobileUtil2
{
    /// <summary>
    /// A connected handset as the client's managers hold it.
    /// </summary>
    public interface IMobile
    {
        String Type { get; }

        PhoneDescription PhoneDes { get; }

        PhoneInfo PhoneInfo { get; }

        Object install(String apkPath, ApkInstallLocationMode apkInstallLocation, Boolean alwaysReinstll);

        Boolean uninstall(String packageName);

        Boolean ListApps(String type, Action<Boolean, Object> onDone);

        Boolean CreateShortCut(String packages);

        double getInstallSpeed(double size);

        void updateInstallSpeed(double size, double speed);
    }

    /// <summary>
    /// An Android handset: its adb function, tunnel, storage and app management.
    /// </summary>
    public interface IAndroidMobile : IMobile
    {
        event EventHandler OnFullPhoneDesGot;

        ITcpTunnel TcpTunnel { get; }

        PhoneDescription FullPhoneDescription { get; }

        IAndroidFunction getFunction();

        object installApkInMobile(String apkPath, long apkSize, ApkInstallLocationMode apkInstallLocation, bool alwaysReinstll);

        bool UninstallSystemApp(String app_name);

        bool IsRoot();

        bool moveApp(String packageName, bool isMovingToInternal = false);

        bool killProcess(String pid);

        bool startFtp();

        bool FetchImage(string path);

        string GetInstalledAppPackage();

        string GetInstalledAppPackageJson();

        void RefreshMemoryInfoWithCmd();

        void RefreshSdInfoWithCmd();
    }

    /// <summary>
    /// An iPhone, as the client reads it.
    /// </summary>
    public interface IIphoneMobile : IMobile
    {
        string UDID { get; }

        bool IsAuth { get; }

        void GetPackagesName(GetAppsInstalledPackageJsonCallback callback);

        BatteryInformation GetBatteryInfo();
    }

    /// <summary>
    /// The adb work of an Android handset, as callers beyond its AndroidMobile use it.
    /// </summary>
    public interface IAndroidFunction
    {
        bool remove(string path);
    }

    public delegate void GetAppsInstalledPackageJsonCallback(string json);

    /// <summary>
    /// Progress of a file sent to the phone, as adb reports it.
    /// </summary>
    public delegate void FileTransCallback(string progress);

    /// <summary>
    /// Which detectors find phones: bit flags, so ANDROID | ADB runs both.
    /// </summary>
    [Flags]
    public enum MOBILE_SENTRY
    {
        sentryNone = 0,
        ANDROID = 1,
        ADB = 2
    }
}
